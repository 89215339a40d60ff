/*
 * Shows the configuration settings in effect for one phone, picked by the ItemId the host sets
 * before adding the control. The phone id is kept in a hidden field; binding loads the phone, its
 * user and the user's directory entry, and lists the phone's active settings with values formatted
 * for that user and phone. Header labels show the MAC address and user name. Refresh reloads this
 * screen; Return and the grid's Edit command go back to ePhone for the same phone.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Web;
using System.Web.UI;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public class eShowConfig : EditBase
    {
        protected System.Web.UI.WebControls.Label lblHeaderLeft;
        protected System.Web.UI.WebControls.Label lblHeaderRight;
        protected RadGrid rgListItems;
        protected System.Web.UI.WebControls.HiddenField hfSelectedItemId;

        public AppConfig ac = new AppConfig();

        /// <summary>
        /// The hidden field is posted back with the form, so the phone id survives postbacks; an
        /// empty field reads as Guid.Empty.
        /// </summary>
        public Guid SelectedItemId
        {
            get
            {
                if (hfSelectedItemId.Value != string.Empty)
                {
                    return new Guid(hfSelectedItemId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                hfSelectedItemId.Value = value.ToString();
            }
        }

        #region Page Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // On postbacks the host's Page_Load reloads this control without an id, so ItemId is
            // Guid.Empty there and the phone id comes back through the hidden field instead.
            if (ItemId != Guid.Empty)
            {
                SelectedItemId = ItemId;
                BindGridItems();
                BuildScript();
            }
            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            // BindGridItems() passes an empty sort, so no comparer is applied on this path.
            if (e.CommandName == RadGrid.SortCommandName || e.CommandName == RadGrid.FilterCommandName)
            {
                BindGridItems();
            }

            if (e.CommandName == RadGrid.EditCommandName)
            {
                // The Edit command opens the phone itself, not the clicked setting.
                RaiseNavEvent(this, new NavEventArgs("ePhone", SelectedItemId));
            }
        }
        #endregion

        #region Private Methods

        private void BuildScript()
        {
            // OnRowDblClick puts the double-clicked row into edit mode on the client, which the
            // handler above turns into opening ePhone.
            string script = "";
            script += "function OnRowDblClick(sender, eventArgs)   ";
            script += "{";
            script += "sender.get_masterTableView().editItem(eventArgs.get_itemIndexHierarchical());";
            script += "}     ";
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "test", script, true);
        }

        public void BindGridItems()
        {
            BindGridItems("");
        }

        public void BindGridItems(string sort)
        {
            PhoneController oPhone = new PhoneController();
            // With no phone found the grid is bound to an empty list and the labels are left
            // unchanged.
            PhoneInfo phone = oPhone.SelectPhone(SelectedItemId);
            List<ConfigurationSettingInfo> settings = new List<ConfigurationSettingInfo>();
            if (phone != null)
            {
                lblHeaderLeft.Text = "Phone - " + phone.MacAddress;
                // "[No User]" stays when the phone's UserId matches no user, and then no settings
                // are listed.
                lblHeaderRight.Text = "[No User]";
                UserController oUser = new UserController();
                UserInfo user = oUser.SelectUser(phone.UserId);
                if (user != null)
                {
                    lblHeaderRight.Text = user.UserName;
                    DirectoryEntry oADUser = GetADUser(user.UserName);
                    ConfigurationSettingController oConfigurationSetting = new ConfigurationSettingController();
                    // Settings are fetched by MAC address, a null result meaning none; only active
                    // ones whose SettingId resolves are shown, each filled in and formatted with
                    // the user, directory entry (possibly null), MAC, IP and the setting's
                    // Encrypted flag.
                    List<ConfigurationSettingInfo> csc = oConfigurationSetting.GetConfigurationSettingsForPhone(phone.MacAddress);
                    SettingController oSetting = new SettingController();
                    if (csc != null)
                    {
                        foreach (ConfigurationSettingInfo item in csc)
                        {
                            if (item.Active)
                            {
                                SettingInfo si = oSetting.SelectSetting(item.SettingId);
                                if (si != null)
                                {
                                    item.FillDetails();
                                    item.Value = common.GetFormattedValue(item, user, oADUser, phone.MacAddress, phone.IpAddress, si.Encrypted, false);
                                    settings.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            // An empty sort keeps the order GetConfigurationSettingsForPhone returned.
            if (sort != string.Empty)
            {
                settings.Sort(new ConfigurationSettingComparerBI(sort));
            }
            rgListItems.DataSource = settings;
            rgListItems.DataBind();
        }
        private DirectoryEntry GetADUser(string upn)
        {
            // The user's UserName serves as the UPN; null comes back for an empty name or when no
            // entry is found.
            adSecurity oAD = new adSecurity();
            if (upn != string.Empty)
            {
                DirectoryEntry oADUser = oAD.GetUserByUPN(upn);
                if (oADUser != null)
                {
                    return oADUser;
                }
            }
            return null;
        }
        #endregion

        #region Action Buttons
        /// <summary>
        /// Main Parent control is relaying Action (button) press to me
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">ActionClickArgs</param>
        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Refresh":
                    // Naming this control again with the same phone makes the host reload it with
                    // ItemId set, so Init rebinds.
                    RaiseNavEvent(this, new NavEventArgs("eShowConfig", SelectedItemId));
                    break;
                case "Return":
                    RaiseNavEvent(this, new NavEventArgs("ePhone", SelectedItemId));
                    break;
            }
        }

        /// <summary>
        /// Indicates actions that may be taken
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> l = new List<ActionInfo>();
                l.Add(new ActionInfo("Refresh", "Refresh Settings", "~/images/icons/refresh.png"));
                l.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return l;
            }
        }
        #endregion
    }
}
