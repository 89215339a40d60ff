/*
 * Edit screen for one phone record. Page_Init picks the phone id, then either bindItem fills the
 * form and header from the stored phone, or bindLists fills the configuration and user pickers for
 * a blank phone. Toolbar actions reach EditBase_ActionEvent, which dispatches to SaveItem,
 * DeleteItem or SendPhoneCommand. Most of these paths end by raising a navigation event back to
 * "ePhones". The hidden field hfItemId is the only state kept across postbacks, and IsNewItem,
 * saving, deleting and phone commands all read it through ActiveItemId.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Security.Cryptography;
using Telerik.Web.UI;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using System.Threading;
using solnetro.snomtastic.data.security;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class ePhone : EditBase
    {
        public AppConfig ac = new AppConfig();

        #region Properties
        public bool IsNewItem
        {
            get { return (this.ActiveItemId == Guid.Empty); }
        }

        /// <summary>
        /// Backed by hfItemId so the id survives postbacks. An empty field means a new phone, and a
        /// value that is not a GUID throws FormatException. Setting Guid.Empty stores
        /// "00000000-0000-0000-0000-000000000000", which is not an empty string but parses back to
        /// Guid.Empty, so IsNewItem stays true.
        /// </summary>
        public Guid ActiveItemId
        {
            get
            {
                if (this.hfItemId.Value != string.Empty)
                {
                    return new Guid(this.hfItemId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set { this.hfItemId.Value = value.ToString(); }
        }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same id precedence as the other edit screens; a new phone gets empty lists bound from a
        /// blank PhoneInfo.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (this.ItemId != Guid.Empty)
            {
                this.ActiveItemId = this.ItemId;
            }
            
            // bindItem calls bindLists only when the phone row is found, so an id with no matching
            // phone leaves both pickers unbound.
            if (this.ActiveItemId != Guid.Empty)
            {
                bindItem();
            }
            else
            {
                bindLists(new PhoneInfo());
            }
        }
        #endregion
        
        #region Implemented Methods

        /// <summary>
        /// Fills the form from the stored phone and sets the header. The right-hand header shows
        /// the owning user's name, or "[No User]" when SelectUser returns null. The MAC, IP, user
        /// agent and last-updated fields show the values stored on the record.
        /// </summary>
        private void bindItem()
        {
            PhoneController pc = new PhoneController();
            PhoneInfo pi = pc.SelectPhone(this.ActiveItemId);

            if (pi != null)
            {
                // Bind the text fields
                this.txtMacAddress.Text = pi.MacAddress;
                // MAC is URL-encoded then JavaScript-encoded because it sits inside a quoted
                // window.open argument.
                this.btnConfig.OnClientClick = "window.open('../phone/settings.aspx?mac=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(pi.MacAddress)) + "', 'ConfigWindow')";
                this.txtUserAgent.Text = pi.UserAgent;
                this.chkRegistrationFailed.Checked = pi.RegistrationFailed;
                this.txtSerialNumber.Text = pi.SerialNumber;
                this.txtIpAddress.Text = pi.IpAddress;
                // Links to the phone's own web interface at its stored IP address over HTTP.
                this.hlManagePhone.NavigateUrl = "http://" + pi.IpAddress;
                this.txtLastUpdated.Text = common.LongDateTime(pi.UpdatedDate);

                // The MAC is HTML-encoded for the header label.
                this.lblHeaderLeft.Text = "Phone - " + HttpUtility.HtmlEncode(pi.MacAddress);
                this.lblHeaderRight.Text = "[No User]";    
                UserController uc = new UserController();
                UserInfo u = uc.SelectUser(pi.UserId);
                if (u != null)
                    this.lblHeaderRight.Text = u.UserName;
                bindLists(pi);
            }
        }

        /// <summary>
        /// Binds both pickers sorted by name, with "&lt;None&gt;" inserted at index 0 and
        /// Guid.Empty as its value, and selects the phone's current entries. SaveItem depends on
        /// "&lt;None&gt;" being at index 0. Model and firmware are shown as text looked up from
        /// their ids. They stay blank when the id is Guid.Empty or the lookup returns null.
        /// </summary>
        private void bindLists(PhoneInfo pi)
        {
            ConfigurationController cc = new ConfigurationController();
            List<ConfigurationInfo> configurationList = cc.SelectConfigurations("Name Asc");
            
            this.ddConfiguration.DataSource = configurationList;
            this.ddConfiguration.DataTextField = "Name";
            this.ddConfiguration.DataValueField = "ConfigurationId";
            this.ddConfiguration.DataBind();

            this.ddConfiguration.Items.Insert(0, new RadComboBoxItem("<None>", (Guid.Empty).ToString()));

            if (pi.ConfigurationId != Guid.Empty && this.ddConfiguration.Items.FindItemByValue(pi.ConfigurationId.ToString()) != null)
            {
                // A configuration deleted since is not in the list, and "<None>" stays selected.
                this.ddConfiguration.Items.FindItemByValue(pi.ConfigurationId.ToString()).Selected = true;
            }

            UserController uc = new UserController();
            List<UserInfo> userList = uc.SelectUsers("UserName Asc");

            this.ddUsers.DataSource = userList;
            this.ddUsers.DataTextField = "UserName";
            this.ddUsers.DataValueField = "UserId";
            this.ddUsers.DataBind();

            this.ddUsers.Items.Insert(0, new RadComboBoxItem("<None>", (Guid.Empty).ToString()));

            if (pi.UserId != Guid.Empty && this.ddUsers.Items.FindItemByValue(pi.UserId.ToString()) != null)
            {
                // A user deleted since is not in the list, and "<None>" stays selected.
                this.ddUsers.Items.FindItemByValue(pi.UserId.ToString()).Selected = true;
            }

            if (pi.ModelId != Guid.Empty)
            {
                ModelController mc = new ModelController();
                ModelInfo m = mc.SelectModel(pi.ModelId);
                if (m != null)
                {
                    this.txtModel.Text = m.Name;
                }
            }

            if (pi.FirmwareId != Guid.Empty)
            {
                FirmwareController fc = new FirmwareController();
                FirmwareInfo f = fc.SelectFirmware(pi.FirmwareId);
                if (f != null)
                {
                    this.txtFirmware.Text = f.Version;
                }

            }
        
        }

        /// <summary>
        /// Does nothing while page validation fails. On edit, the stored row is loaded first, so
        /// fields not on this form, such as IP, model and firmware, keep their values. Only a new
        /// phone takes its MAC from the text box. Example: picking the third user in the list gives
        /// SelectedIndex 3, and that user's GUID is stored; picking "&lt;None&gt;" on an existing
        /// phone stores Guid.Empty.
        /// </summary>
        private void SaveItem()
        {
            if (Page.IsValid)
            {
                PhoneController pc = new PhoneController();
                PhoneInfo pi = new PhoneInfo();

                if (!this.IsNewItem)
                {
                    pi = pc.SelectPhone(this.ActiveItemId);
                }

                pi.SerialNumber = this.txtSerialNumber.Text;
                pi.RegistrationFailed = this.chkRegistrationFailed.Checked;
                
                // Index 0 is "<None>"; for an existing phone it clears the link, for a new one the
                // PhoneInfo default is kept.
                if (this.ddUsers.SelectedIndex > 0)
                    pi.UserId = new Guid(this.ddUsers.SelectedValue);
                else if (!this.IsNewItem)
                    pi.UserId = Guid.Empty;

                if (this.ddConfiguration.SelectedIndex > 0)
                    pi.ConfigurationId = new Guid(this.ddConfiguration.SelectedValue);
                else if (!this.IsNewItem)
                    pi.ConfigurationId = Guid.Empty;

                if (this.IsNewItem)
                {
                    pi.MacAddress = this.txtMacAddress.Text;
                    pi.CreatedDate = DateTime.UtcNow;
                    // A new phone gets empty model, firmware and boot loader strings.
                    pi.Model = "";
                    pi.Firmware = "";
                    pi.BootLoader = "";
                    pc.InsertPhone(pi);
                }
                else
                {
                    pc.UpdatePhone(pi);
                }

                // For a new phone ActiveItemId is still Guid.Empty here, because the inserted
                // row's id is never written back, so the list is opened with Guid.Empty.
                this.RaiseNavEvent(this, new NavEventArgs("ePhones", this.ActiveItemId));

            }
        }

        /// <summary>
        /// Deletes the phone by the current hidden-field id and returns to the list. The
        /// confirmation text comes from the Delete entry in ActionList.
        /// </summary>
        private void DeleteItem()
        {
            PhoneController pc = new PhoneController();
            pc.DeletePhone(this.ActiveItemId);

            this.RaiseNavEvent(this, new NavEventArgs("ePhones", this.ActiveItemId));
        }

        /// <summary>
        /// Plain commands such as reregister and reboot leave the stored HTTP client password
        /// unchanged.
        /// </summary>
        private void SendPhoneCommand(PhoneCommand.CommandType cmd)
        {
            SendPhoneCommand(cmd, false);
        }

        /// <summary>
        /// Reloads the phone by id so the command is built from the stored record, not from the
        /// form. When no phone is found, nothing is sent and the password is left alone. The
        /// calling action still navigates afterwards.
        /// </summary>
        private void SendPhoneCommand(PhoneCommand.CommandType cmd, bool resetPassword)
        {
            PhoneController pc = new PhoneController();
            PhoneInfo pi = pc.SelectPhone(this.ActiveItemId);

            if (pi != null)
            {
                PhoneCommand command = new PhoneCommand(pi, cmd);
                Thread nThread;
                // The command runs on its own thread, so the request returns without waiting and a
                // send error is not seen by the page.
                nThread = new Thread(new ThreadStart(command.SendCommand));
                nThread.Start();

                // Factory reset clears the stored HTTP client password right after the send thread
                // starts, without waiting for it.
                if (resetPassword)
                {
                    pi.HttpClientPass = string.Empty;
                    pc.UpdatePhone(pi);
                }

            }
        }

        #endregion
        
        #region Event Handlers
        /// <summary>
        /// ActionName must equal the first argument of an ActionInfo in ActionList. A name with no
        /// matching case is ignored. Register sends its command and stays on the screen, while
        /// Config only navigates to the settings view for this phone's id.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Save":
                    this.SaveItem();
                    break;
                case "Config":
                    this.RaiseNavEvent(this, new NavEventArgs("eShowConfig", this.ActiveItemId));
                    break;
                case "Delete":
                    this.DeleteItem();
                    break;
                case "Register":
                    SendPhoneCommand(PhoneCommand.CommandType.Reregister);
                    break;
                case "Reboot":
                    SendPhoneCommand(PhoneCommand.CommandType.Reboot);
                    // Reboot and reset leave the screen; Register stays on it.
                    this.RaiseNavEvent(this, new NavEventArgs("ePhones", this.ActiveItemId));
                    break;
                case "Reset":
                    SendPhoneCommand(PhoneCommand.CommandType.Reset, true);
                    this.RaiseNavEvent(this, new NavEventArgs("ePhones", this.ActiveItemId));
                    break;
                case "Return":
                    this.RaiseNavEvent(this, new NavEventArgs("ePhones", this.ActiveItemId));
                    break;
            }    
        }
    
        /// <summary>
        /// Builds a new list on each read. The first argument is the name dispatched in
        /// EditBase_ActionEvent. Reboot, Reset and Delete carry confirmation text as the fourth
        /// argument, while Register and Return carry none.
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                //return a list of actions
                List<ActionInfo> al = new List<ActionInfo>();
                al.Add(new ActionInfo("Save", "Save Changes", "~/images/icons/save.png", "", true, true));
                al.Add(new ActionInfo("Config", "Show Settings", "~/images/icons/settings.png", "", true, true));
                al.Add(new ActionInfo("Register", "Re-Register User", "~/images/icons/user.png"));
                al.Add(new ActionInfo("Reboot", "Reboot Phone", "~/images/icons/reboot.png", "Are you sure you wish to reboot this phone?", true));
                al.Add(new ActionInfo("Reset", "Reset Phone", "~/images/icons/reset.png", "Resetting this phone will remove all settings", true));
                al.Add(new ActionInfo("Delete", "Delete Phone", "~/images/icons/delete.png", "Are you sure you want to delete this phone", true));
                al.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));

                return al;
            }
        }
    
        #endregion

    }
}
