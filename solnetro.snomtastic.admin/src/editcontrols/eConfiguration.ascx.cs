/*
 * Edits one configuration record: its name, description and default flag. The record id arrives as
 * ItemId from EditBase, is held in the hfItemId hidden field as ActiveItemId, and Page_Init fills
 * the form when that id is set. Toolbar clicks reach EditBase_ActionEvent under the names built in
 * ActionList. Each handled action calls ConfigurationController and then RaiseNavEvent to move to
 * another control. Saving with the default box ticked first clears the default flag on the stored
 * configurations.
 */
using System;
using System.Collections.Generic;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols {
    public class eConfiguration : EditBase {
        protected RadFormDecorator RadFormDecorator1;
        protected System.Web.UI.WebControls.Label lblHeaderRight;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.CheckBox chkIsDefault;
        protected RadInputManager rimMain;
        protected System.Web.UI.WebControls.HiddenField hfItemId;

        #region Properties

        public bool IsNewItem {
            get { return ActiveItemId == Guid.Empty; }
        }

        /// <summary>
        /// The id is kept as Guid text in a hidden field so it is posted back with the form. An
        /// empty field reads as Guid.Empty, which makes IsNewItem true, and text that is not a Guid
        /// makes new Guid throw.
        /// </summary>
        public Guid ActiveItemId {
            get {
                return hfItemId.Value != string.Empty ? new Guid(hfItemId.Value) : Guid.Empty;
            }
            set {
                hfItemId.Value = value.ToString();
            }
        }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e) {

        }

        protected void Page_Init(object sender, EventArgs e) {
            // A non-empty ItemId overwrites the stored id; when ItemId is Guid.Empty, the hidden
            // field keeps whatever value it already holds.
            if (ItemId != Guid.Empty) { ActiveItemId = ItemId; }
            if (ActiveItemId != Guid.Empty) { 
                bindItem(); 
            }
        }

        #endregion

        #region Public Methods

        private void bindItem() {
            ConfigurationController configController = new ConfigurationController();
            ConfigurationInfo config = configController.SelectConfiguration(ActiveItemId);
            if (config != null) {
                lblHeaderRight.Text = config.Name;
                txtName.Text = config.Name;
                txtDescription.Text = config.Description;
                chkIsDefault.Checked = config.IsDefault;
            }
        }

        private void SaveItem() {
            if (Page.IsValid) {
                ConfigurationController configController = new ConfigurationController();
                ConfigurationInfo config = new ConfigurationInfo();
                // An existing record is loaded first, so any values this form does not edit keep
                // their loaded values when it is updated.
                if (!IsNewItem) { config = configController.SelectConfiguration(ActiveItemId); }
                config.Name = txtName.Text;
                config.Description = txtDescription.Text;
                config.IsDefault = chkIsDefault.Checked;
                // ResetDefault must run before the insert or update. It clears IsDefault on every
                // stored configuration, this one included, so running it afterwards would also
                // clear the flag just saved.
                if (config.IsDefault) { ResetDefault(); }
                if (IsNewItem) { configController.InsertConfiguration(config); } else { configController.UpdateConfiguration(config); }
                RaiseNavEvent(this, new NavEventArgs("eConfigurations", ActiveItemId));
            }
        }

        private void ResetDefault() {
            ConfigurationController configController = new ConfigurationController();
            List<ConfigurationInfo> configs = configController.SelectConfigurations();
            foreach (ConfigurationInfo config in configs) {
                if (config.IsDefault) {
                    config.IsDefault = false;
                    configController.UpdateConfiguration(config);
                }
            }
        }

        public void CopyItem(Guid id) {
            // Insert a copy of the item with " copy" appended to the name.
            ConfigurationController configController = new ConfigurationController();
            ConfigurationInfo config = configController.SelectConfiguration(id);
            if (config != null) {
                // For example, a configuration named Office is inserted again as Office copy.
                // IsDefault is cleared so the copy never becomes a second default. The id that
                // InsertConfiguration returns identifies the new record.
                config.Name += " copy";
                config.IsDefault = false;
                Guid newConfigId = configController.InsertConfiguration(config);
                // Now copy all of the settings to this new configuration.
                ConfigurationSettingController settingController = new ConfigurationSettingController();
                List<ConfigurationSettingInfo> settings = settingController.SelectConfigurationSettingsByConfiguration(id);
                foreach (ConfigurationSettingInfo setting in settings) {
                    // Each setting read by the source id is pointed at the new id and inserted, so
                    // the copy gets the same set of settings.
                    setting.ConfigurationId = newConfigId;
                    settingController.InsertConfigurationSetting(setting);
                }

                // Opens the settings screen of the copy, passing its id as both ItemId and
                // ParentId.
                RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", newConfigId, newConfigId));
            }
        }
        
        public void DeleteItem(Guid id) {
            // Delete configuration if it is not currently the default configuration.
            ConfigurationController configController = new ConfigurationController();
            ConfigurationInfo config = configController.SelectConfiguration(id);
            // When the record is missing or is the default, nothing is deleted and no navigation
            // happens, so the screen stays as it is.
            if (config != null && !config.IsDefault){
                configController.DeleteConfiguration(id);
                RaiseNavEvent(this, new NavEventArgs("eConfigurations", id));
            }
        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e) {
            // Action names must match those built in ActionList; any other name is ignored.
            switch (e.ActionName) {
                case "Save":
                    SaveItem();
                    break;
                case "Delete":
                    DeleteItem(ActiveItemId);
                    break;
                case ("Copy"):
                    CopyItem(ActiveItemId);
                    break;
                case "Return":
                    RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", ActiveItemId, ActiveItemId));
                    break;
            }
        }

        /// <summary>
        /// Rebuilt on every read, so the Delete entry reflects IsNewItem at that moment.
        /// </summary>
        public override List<ActionInfo> ActionList {
            get {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save Changes", "~/images/icons/save.png", string.Empty, true, true));
                actions.Add(new ActionInfo("Copy", "Copy Configuration", "~/images/icons/copy.png", string.Empty, true, false));
                // Only Delete passes prompt text as the fourth argument. Its last flag is
                // !IsNewItem, so the flag is false until the record has been saved.
                actions.Add(new ActionInfo("Delete", "Delete Configuration", "~/images/icons/delete.png", "Are you sure you wish to delete this configuration?", !IsNewItem));
                actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }

        #endregion
    }
}
