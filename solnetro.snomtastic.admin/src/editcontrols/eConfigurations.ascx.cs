/*
 * Lists all configurations in a RadGrid sorted by name and turns toolbar actions and grid edit
 * commands into navigation events. Page_Init attaches the grid's ItemCommand handler and registers
 * common.DblClickScript. Page_Load binds the grid only while it has no rows. Edit, Copy and
 * Settings act on the grid's SelectedValue, parsed as a Guid, and do nothing when no row is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols {
    public class eConfigurations : EditBase {
        protected RadGrid rgListItems;

        protected void Page_Load(object sender, EventArgs e) {
            // Bound when the screen opens; a postback keeps the rows shown, so an action reaches
            // the configuration selected.
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e) {
            // Event handlers do not carry over between requests, so the handler is attached on
            // every Init.
            rgListItems.ItemCommand += rgListItems_ItemCommand;
            // The script is registered under EditBase's type and the key ClientEvents. A second
            // registration with the same type and key on the page is ignored.
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", common.DblClickScript, true);
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e) {
            if (e.CommandName == RadGrid.EditCommandName) {
                // Cancelling stops the grid from entering its own edit mode, so the edit command
                // becomes a move to the settings screen of that row's configuration.
                e.Canceled = true;
                // The row is found by its item index, and its ConfigurationId data key is parsed
                // into a Guid.
                Guid selectedItemId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("ConfigurationId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", selectedItemId));
            }
        }

        public void BindGridItems() {
            ConfigurationController configController = new ConfigurationController();
            // The sort is passed as the text "Name Asc", giving the alphabetical order shown in
            // the grid.
            List<ConfigurationInfo> configs = configController.SelectConfigurations("Name Asc");
            rgListItems.DataSource = configs;
            rgListItems.DataBind();
        }

        public void CopyItem(Guid id) {
            // Insert a copy of the item with " copy" appended to the name.
            ConfigurationController configController = new ConfigurationController();
            ConfigurationInfo config = configController.SelectConfiguration(id);
            if (config != null) {
                // For example, Office is inserted again as Office copy with IsDefault cleared. Its
                // settings are then inserted again under the id that InsertConfiguration returns.
                config.Name += " copy";
                config.IsDefault = false;
                Guid newConfigId = configController.InsertConfiguration(config);
                // Now copy all of the settings to this new configuration.
                ConfigurationSettingController settingController = new ConfigurationSettingController();
                List<ConfigurationSettingInfo> settings = settingController.SelectConfigurationSettingsByConfiguration(id);
                foreach (ConfigurationSettingInfo setting in settings) {
                    setting.ConfigurationId = newConfigId;
                    settingController.InsertConfigurationSetting(setting);
                }

                // This copy returns to the list with the new id instead of opening the copy's
                // settings.
                RaiseNavEvent(this, new NavEventArgs("eConfigurations", newConfigId));
            }
        }

        public void DeleteItem(Guid id) {
            // Delete configuration if it is not currently the default configuration.
            ConfigurationController configController = new ConfigurationController();
            ConfigurationInfo config = configController.SelectConfiguration(id);
            // A missing record or the default configuration is left alone, and no navigation is
            // raised.
            if (config != null && !config.IsDefault) {
                configController.DeleteConfiguration(id);
                RaiseNavEvent(this, new NavEventArgs("eConfigurations", id));
            }
        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e) {
            // Add opens the edit control with Guid.Empty, which that control treats as a new item.
            // The other cases need a selected row.
            switch (e.ActionName) {
                case "Add":
                    RaiseNavEvent(this, new NavEventArgs("eConfiguration", Guid.Empty));
                    break;
                case "Edit":
                    if (rgListItems.SelectedValue != null)
                        RaiseNavEvent(this, new NavEventArgs("eConfiguration", new Guid(rgListItems.SelectedValue.ToString())));
                    break;
                case ("Copy"):
                    if (rgListItems.SelectedValue != null)
                        CopyItem(new Guid(rgListItems.SelectedValue.ToString()));
                    break;
                case ("Settings"):
                    if (rgListItems.SelectedValue != null)
                        RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", new Guid(rgListItems.SelectedValue.ToString())));
                    break;
            }
        }

        /// <summary>
        /// Each name here must match a case in EditBase_ActionEvent for its button to do anything.
        /// </summary>
        public override List<ActionInfo> ActionList {
            get {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Add", "Add Configuration", "~/images/icons/add.png"));
                actions.Add(new ActionInfo("Edit", "Edit Configuration", "~/images/icons/edit.png"));
                actions.Add(new ActionInfo("Copy", "Copy Configuration", "~/images/icons/copy.png"));
                actions.Add(new ActionInfo("Settings", "Change Settings", "~/images/icons/configsetting.png", string.Empty, true, false));
                return actions;
            }
        }
    }
}
