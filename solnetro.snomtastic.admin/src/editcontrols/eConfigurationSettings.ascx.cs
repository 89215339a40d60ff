/*
 * Lists every setting known to the system next to the value one configuration holds for it, and
 * lets the user edit or clear that value. The configuration id comes in as ItemId when the screen
 * opens and is kept in hfItemId across postbacks as ActiveItemId. BindGridItems merges the full
 * setting list with the configuration's own rows, adding blank rows for settings it has no stored
 * value for. Button-bar actions arrive through EditBase_ActionEvent and grid edit commands through
 * rgListItems_ItemCommand. Both lead to RaiseNavEvent, passing the configuration id along so the
 * setting editor knows which configuration it belongs to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using Telerik.Web.UI;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.admin.components;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eConfigurationSettings : EditBase
    {
        public RadComboBox ddCategory { get; set; }
        public RadComboBox ddSubCategory { get; set; }

        public Guid ActiveItemId
        {
            // An empty hidden field means no configuration is held, and Guid.Empty is returned.
            get { return hfItemId.Value != string.Empty ? new Guid(hfItemId.Value) : Guid.Empty; }
            set { hfItemId.Value = value.ToString(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            var configController = new ConfigurationController();
            // This runs on every request. If the configuration is not found, the header keeps its
            // markup text.
            var config = configController.SelectConfiguration(ActiveItemId);
            if (config != null)
            {
                lblHeaderLeft.Text = "Configuration - " + config.Name;
            }
        }
        
        protected void Page_Init(object sender, EventArgs e)
        {
            // A non-empty ItemId replaces the held id; otherwise the id saved in hfItemId on an
            // earlier request stays in use.
            if (ItemId != Guid.Empty) ActiveItemId = ItemId;

            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            // Bound only when the screen is opened for a configuration; a postback keeps the rows
            // the user saw, so grid commands reach the setting selected.
            if (ItemId != Guid.Empty) BindGridItems();
            // Registration is keyed by type EditBase and "ClientEvents", so several edit controls
            // on one page add the script only once.
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", solnetro.snomtastic.data.common.DblClickScript, true); 
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling keeps the grid out of inline edit mode. The edit command becomes
                // navigation to the single-setting editor instead.
                e.Canceled = true;
                
                // The row's SettingId data key is passed as the item, and ActiveItemId as the
                // owning configuration.
                Guid settingId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("SettingId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eConfigurationSetting", settingId, ActiveItemId));
            }
        }

        public void BindGridItems()
        {
            SettingController sctrl = new SettingController();
            List<SettingInfo> CoreItemList = sctrl.SelectSettings("Name Asc");

            ConfigurationSettingController cctrl = new ConfigurationSettingController();
            List<ConfigurationSettingInfo> ItemList = new List<ConfigurationSettingInfo>();
            
            // Each setting costs one FillDetails call and one lookup of the configuration's row;
            // for example, 40 settings make 40 of each.
            foreach(SettingInfo si in CoreItemList)
            {
                si.FillDetails();

                ConfigurationSettingInfo csi = cctrl.SelectConfigurationSetting(ActiveItemId, si.SettingId);
                if (csi == null)
                {
                    // This placeholder row is shown with false and empty values and is not stored
                    // by this method.
                    csi = new ConfigurationSettingInfo(ActiveItemId, si.SettingId, false, "", "","","");
                }
                // Category, subcategory and name always come from the setting itself, including
                // for rows that were found in storage.
                csi.Category = si.Category;
                csi.Subcategory = si.Subcategory;
                csi.Setting = si.Name;

                ItemList.Add(csi);
            }

            rgListItems.DataSource = ItemList;
            rgListItems.DataBind();

            sctrl = null;
            cctrl = null;
        }

        private void DeleteItem(Guid id)
        {

            ConfigurationSettingController ctrl = new ConfigurationSettingController();
            // Clearing deletes the configuration's row for that setting. Navigating back to this
            // screen then rebinds it, so the row shows as a blank placeholder again.
            ctrl.DeleteConfigurationSetting(ActiveItemId, id);
            ctrl = null;
            RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", ActiveItemId));

        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Edit":
                    // The selected row's key is taken as the setting id. With no row selected,
                    // nothing happens.
                    if (rgListItems.SelectedValue != null) RaiseNavEvent(this, new NavEventArgs("eConfigurationSetting", new Guid(rgListItems.SelectedValue.ToString()), ActiveItemId));
					break;
                case "Clear":
                    if (rgListItems.SelectedValue != null) DeleteItem(new Guid(rgListItems.SelectedValue.ToString()));
                    break;
				// Returns to the configuration list, passing the current configuration id.
				case "Return":
					RaiseNavEvent( this, new NavEventArgs("eConfigurations", ActiveItemId));
					break;
            }
        }

        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Edit", "Edit Setting", "~/images/icons/edit.png"));
                actions.Add(new ActionInfo("Clear", "Clear Setting", "~/images/icons/delete.png", "Are you sure you wish to clear this setting?", true));
				actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }
    }
}
