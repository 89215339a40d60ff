/*
 * Edits one firmware record of a phone model: version, description, boot loader, send-XML flag, an
 * optional configuration, an optional firmware to upgrade to, and a file picked from the firmware
 * folder. The record id and model id live in hidden fields across postbacks; Page_Init fills them
 * from ItemId and ParentId, then either loads the record through FirmwareController or binds the
 * lists for a new one. A client function takes a closing window's argument, writes its file name
 * into a hidden field and clicks a hidden button, whose handler rebinds the file list and selects
 * that file. Save, Delete and Return all navigate back to eModel for the same model.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;


using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using System.IO;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eFirmware : solnetro.snomtastic.admin.components.EditBase
    {
        public string FilePath
        {
            // Uploaded firmware files are listed from the application's firmware folder, a link to
            // the site's /firmware/ folder.
            get { return Server.MapPath("~/firmware"); }
        }
        /// <summary>
        /// True when hfItemId holds no id; decides between insert and update in SaveItem and hides
        /// Delete in ActionList.
        /// </summary>
        public bool IsNewItem 
        {
            get { return ActiveItemId == Guid.Empty; }
        }
        /// <summary>
        /// Backed by a hidden field so the id survives postbacks; an empty field reads as
        /// Guid.Empty, and a non-empty value that is not a Guid makes the Guid constructor throw
        /// FormatException.
        /// </summary>
        public Guid ActiveItemId
        {
            set { hfItemId.Value = value.ToString(); }
            get
            {
                if (hfItemId.Value != string.Empty)
                    return new Guid(hfItemId.Value);
                else
                    return Guid.Empty;
            } 
        }
        /// <summary>
        /// Same hidden-field scheme as ActiveItemId; the model id selects the model name, the
        /// sibling firmware list, and the eModel screen to return to.
        /// </summary>
        public Guid ModelId 
        {
            set { hfModelId.Value = value.ToString(); }
            get
            {
                if (hfModelId.Value != string.Empty)
                    return new Guid(hfModelId.Value);
                else
                    return Guid.Empty;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
 
        }


        protected void Page_Init(object sender, EventArgs e)
        {
            // Attached during Init so the handler is in place before the postback's click event is
            // raised.
            ibUpdateFiles.Click += new ImageClickEventHandler(ibUpdateFiles_Click);
            // Values are copied only when non-empty, so an empty ItemId or ParentId does not
            // overwrite an id already kept in the hidden field. ModelId must be set before either
            // branch below, because bindLists reads it.
            if (ItemId != Guid.Empty)
                ActiveItemId = ItemId;
            if (ParentId != Guid.Empty)
                ModelId = ParentId;
            if (ActiveItemId != Guid.Empty)
            {
                bindItem();
            }
            else
            {
                bindLists(new FirmwareInfo());
            }
            //create Client Event Method
            string script = "function onClientClose(oWnd,args) { var arg = args.get_argument(); if(arg){document.getElementById('" + hfFileUploaded.ClientID + "').value = arg.fileName; document.getElementById('" + ibUpdateFiles.ClientID + "').click();}}";
            // The script embeds the ClientIDs of hfFileUploaded and ibUpdateFiles, so the browser
            // fills in the file name and posts back through ibUpdateFiles_Click; registering under
            // the same type and key "test" adds the block only once.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(solnetro.snomtastic.admin.components.EditBase), "test", script, true);

        }
        protected void ibUpdateFiles_Click(object sender, ImageClickEventArgs e)
        {
            // The list is rebuilt from the folder first so a newly uploaded file is in it;
            // FindItemByValue returns null when the name sent from the client is not listed, and
            // then nothing is selected.
            bindFirmwareFiles();
            //select new item
            if (ddFiles.FindItemByValue(hfFileUploaded.Value) != null)
                ddFiles.FindItemByValue(hfFileUploaded.Value).Selected = true;
        }
        /// <summary>
        /// Fills the form from the stored record; when SelectFirmware returns null the fields and
        /// lists stay unbound.
        /// </summary>
        private void bindItem()
        {
            FirmwareController ctrl = new FirmwareController();
            FirmwareInfo ci = ctrl.SelectFirmware(ActiveItemId);
            if (ci != null)
            {
                lblHeaderLeft.Text = "Firmware - " + ci.Version;
                txtVersion.Text = ci.Version;
                txtDescription.Text = ci.Description;
                txtBootLoader.Text = ci.BootLoader;
                chkSendXml.Checked = ci.SendXML;
                // Taken from the record before bindLists runs, since that method reads ModelId.
                ModelId = ci.ModelId;
                bindLists(ci);
            }
        }
        #region binding lists
        /// <summary>
        /// Binds the three drop-downs, each with a &lt;None&gt; entry inserted at index 0 after
        /// DataBind, and preselects the values stored in fi when they appear in the list.
        /// </summary>
        private void bindLists(FirmwareInfo fi)
        {
            //bind return to model
            if (ModelId != Guid.Empty)
            {
                ModelController mctrl = new ModelController();
                ModelInfo mi = mctrl.SelectModel(ModelId);
                if (mi != null)
                {
                    lblModel.Text = mi.Name;
                    lblHeaderRight.Text = mi.Name;
                }
            }
            //bind configurations
            ConfigurationController cctrl = new ConfigurationController();
            List<ConfigurationInfo> cfgs = cctrl.SelectConfigurations("Name Asc");
            ddConfiguration.DataSource = cfgs;
            ddConfiguration.DataTextField = "Name";
            ddConfiguration.DataValueField = "ConfigurationId";
            ddConfiguration.DataBind();
            // Kept at index 0 so SaveItem can treat SelectedIndex 0 as no configuration.
            ddConfiguration.Items.Insert(0, new RadComboBoxItem("<None>", Guid.Empty.ToString()));
            if(fi.ConfigurationId != Guid.Empty && ddConfiguration.Items.FindItemByValue(fi.ConfigurationId.ToString() ) != null)
                ddConfiguration.Items.FindItemByValue(fi.ConfigurationId.ToString()).Selected = true;
            //bind firmware
            FirmwareController fctrl = new FirmwareController();
            List<FirmwareInfo> fis = fctrl.SelectFirmwaresByModel(ModelId, "Version ASC");
            FirmwareInfo fwi = new FirmwareInfo(); //this is itself, so remove from list
            // Finds the entry with the same FirmwareId as fi so a firmware cannot be offered as
            // its own upgrade target; the removal happens after the loop because changing a list
            // inside its foreach throws.
            foreach (FirmwareInfo f in fis)
            {
                if (f.FirmwareId == fi.FirmwareId) fwi = f;
            }
            if (fwi.FirmwareId != Guid.Empty)
            {
                fis.Remove(fwi);
            }
            ddFirmware.DataSource = fis;
            ddFirmware.DataTextField = "Version";
            ddFirmware.DataValueField = "FirmwareId";
            ddFirmware.DataBind();
            ddFirmware.Items.Insert(0, new RadComboBoxItem("<None>", Guid.Empty.ToString()));
            // When the stored target is not in this model's list, no entry is preselected here.
            if (fi.UpgardeTo != Guid.Empty && ddFirmware.Items.FindItemByValue(fi.UpgardeTo.ToString() ) != null)
                ddFirmware.Items.FindItemByValue(fi.UpgardeTo.ToString()).Selected = true;
            //bind firmware files
            bindFirmwareFiles();
            // Files are matched by bare name, since ddFiles uses Name as both text and value; a
            // stored FileUrl that is no longer in the folder leaves no file preselected.
            if (fi.FileUrl != string.Empty && ddFiles.Items.FindItemByValue(fi.FileUrl) != null)
                ddFiles.Items.FindItemByValue(fi.FileUrl).Selected = true;
        }
        /// <summary>
        /// Lists the files in FilePath and puts &lt;None&gt; with an empty value first, which
        /// SaveItem stores as an empty FileUrl.
        /// </summary>
        public void bindFirmwareFiles()
        {
            //bind firmware files
            ddFiles.DataSource = GetFirmwareFiles();
            ddFiles.DataTextField = "Name";
            ddFiles.DataValueField = "Name";
            ddFiles.DataBind();
            ddFiles.Items.Insert(0, new RadComboBoxItem("<None>", ""));
        }

        /// <summary>
        /// Reads the folder on every call with no filter or sort set here; DirectoryInfo.GetFiles
        /// throws DirectoryNotFoundException if the folder does not exist.
        /// </summary>
        public FileInfo[] GetFirmwareFiles()
        {
            
            DirectoryInfo d = new DirectoryInfo(FilePath);
            return d.GetFiles();

        }

        /// <summary>
        /// Runs only when page validation passes; an existing record is reloaded first so fields
        /// not on this form keep their stored values, then the form values are copied over and the
        /// record is inserted or updated according to IsNewItem.
        /// </summary>
        private void SaveItem()
        {
            if (Page.IsValid)
            {
                FirmwareController fctrl = new FirmwareController();
                FirmwareInfo fi = new FirmwareInfo();
                if (!IsNewItem)
                {
                    fi = fctrl.SelectFirmware(ActiveItemId);
                }
                //construct
                fi.Version = txtVersion.Text;
                fi.Description = txtDescription.Text;
                fi.BootLoader = txtBootLoader.Text;
                fi.SendXML = chkSendXml.Checked;
                fi.ModelId = ModelId;
                // Index 0 is the <None> entry from bindLists, so any higher index holds a
                // ConfigurationId string.
                if (ddConfiguration.SelectedIndex > 0)
                {
                    fi.ConfigurationId = new Guid(ddConfiguration.SelectedValue);
                }
                else
                    fi.ConfigurationId = Guid.Empty;

                if (ddFirmware.SelectedIndex > 0)
                    fi.UpgardeTo = new Guid(ddFirmware.SelectedValue);
                else
                    fi.UpgardeTo = Guid.Empty;
                // The <None> entry of ddFiles has an empty value, so an empty FileUrl means no
                // file was chosen.
                if (ddFiles.SelectedValue != "")
                {
                    fi.FileUrl = ddFiles.SelectedValue;
                }
                else
                {
                    fi.FileUrl = "";
                }

                if (IsNewItem)
                {
                    fctrl.InsertFirmware(fi);
                }
                else
                {
                    fctrl.UpdateFirmware(fi);
                }
                // Navigation happens only after the insert or update; when validation fails the
                // form stays open with the user's input.
                RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModel", ModelId));
            }
        }

        #endregion

        #region Delete
        /// <summary>
        /// Deletes by the id in the hidden field and returns to the model; Delete is hidden for new
        /// items, whose id would be Guid.Empty.
        /// </summary>
        private void DeleteItem()
        {
            FirmwareController ctrl = new FirmwareController();
            //delete firmware
            ctrl.DeleteFirmware(ActiveItemId);
            RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModel", ModelId));
        }
        #endregion

        #region Return
        private void ReturnToModel()
        {
            FirmwareController ctrl = new FirmwareController();
            ctrl.SelectFirmware(ActiveItemId);
            //call event to element identified
            RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModel", ModelId));
        }
        #endregion

        /// <summary>
        /// Names here match those given in ActionList; an unknown name does nothing, and Return
        /// navigates without touching the record.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Save":
                    SaveItem();
                    break;
                case "Delete":
                    DeleteItem();
                    break;
                case "Return":
                    RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModel", ModelId));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Built on every read, so Delete's visibility follows IsNewItem at that moment; Save is
        /// the only action here created with CausesValidation true.
        /// </summary>
        public override List<components.ActionInfo> ActionList
        {
            get
            {
                List<components.ActionInfo> li = new List<components.ActionInfo>();
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Save", "Save Changes", "~/images/icons/save.png", "", true, true));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Delete", "Delete Firmware", "~/images/icons/delete.png", "Are you sure you want to delete this firmware", !IsNewItem));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return li;
            }
        }
    }
}
