/*
 * Edits the value of one setting within one configuration. The setting id and the configuration id
 * come from the base control and are kept in hidden fields, and every later step reads them back
 * through ActiveItemId and ActiveParentId. On init the form is filled from the setting definition
 * and from the stored configuration-setting row, if one exists. Save inserts or updates that pair,
 * Delete removes it, and these and Return all raise a navigation event back to the
 * eConfigurationSettings list for the same configuration.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using solnetro.snomtastic.admin.components;

using solnetro.snomtastic.data.business;

#endregion
 namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eConfigurationSetting : EditBase
    {

        #region Private Declarations
        #endregion

        #region Public Properties
        /// <summary>
        /// SaveItem sets this to true when no row exists for the pair, which makes it insert
        /// instead of update; no other shown code sets it, so it starts false on each request.
        /// </summary>
        public bool IsNewItem { get; set; }

        /// <summary>
        /// An empty hidden field reads as Guid.Empty, which callers treat as "no item", while a
        /// non-empty value that is not a GUID makes the Guid constructor throw a FormatException.
        /// </summary>
        public Guid ActiveItemId
        {
            get
            {
                if (hfItemId.Value != string.Empty)
                {
                    return new Guid(hfItemId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                hfItemId.Value = value.ToString();
            }
        }
        /// <summary>
        /// The same pattern holds the configuration id, which the lookups, the save key and the
        /// navigation back to the list all use.
        /// </summary>
        public Guid ActiveParentId
        {
            get
            {
                if (hfParentId.Value != string.Empty)
                {
                    return new Guid(hfParentId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                hfParentId.Value = value.ToString();
            }
        }
        #endregion

        #region Page Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only non-empty inherited ids are copied into the hidden fields, so an empty ItemId or
        /// ParentId leaves their current contents in place, and the form is bound only when a
        /// setting id is known.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (ItemId != Guid.Empty)
            {
                ActiveItemId = ItemId;
            }
            if (ParentId != Guid.Empty)
            {
                ActiveParentId = ParentId;
            }

            if (ActiveItemId != Guid.Empty)
            {
                bindItem();
            }
        }

        #endregion

        #region Control Event Handlers

        #endregion

        #region Base Method Implementations
        private void bindItem()
        {
            ConfigurationController configurationController = new ConfigurationController();
            // The configuration's name goes in the right-hand header, and a missing configuration
            // just leaves that label as it was.
            ConfigurationInfo cInfo = configurationController.SelectConfiguration(ActiveParentId);

            if(cInfo != null)
            {
                lblHeaderRight.Text = cInfo.Name;
            }

            SettingController settingController = new SettingController();
            SettingInfo sInfo = settingController.SelectSetting(ActiveItemId);

            ConfigurationSettingController configurationSettingController = new ConfigurationSettingController();

            if (sInfo != null)
            {
                lblHeaderLeft.Text = "Configuration Setting - " + sInfo.Name;
                lblSetting.Text = sInfo.Name;

                // Encrypted settings get a password-mode box, and with the skipped assignment
                // below, the stored secret is never written to the page.
                if (sInfo.Encrypted)
                {
                    txtValue.TextMode = TextBoxMode.Password;
                }
                else
                {
                    txtValue.TextMode = TextBoxMode.SingleLine;
                }

                // The row is looked up by configuration id plus setting id, and when there is
                // none, the value, pattern, replacement, active box and permission keep their
                // markup defaults.
                ConfigurationSettingInfo configurationSettingInfo = configurationSettingController.SelectConfigurationSetting(ActiveParentId,sInfo.SettingId);

                if (configurationSettingInfo != null)
                {
                    chkActive.Checked = configurationSettingInfo.Active;

                    if (sInfo.Encrypted == false)
                    {
                        txtValue.Text = configurationSettingInfo.Value;
                    }
                    

                    txtPattern.Text = configurationSettingInfo.Pattern;
                    txtReplacement.Text = configurationSettingInfo.Replacement;

                    // A stored flag that has no matching drop-down item is ignored, so the list's
                    // default choice stays selected.
                    if (ddPermissionFlag.FindItemByValue(configurationSettingInfo.PermissionFlag) != null)
                    {
                        ddPermissionFlag.FindItemByValue(configurationSettingInfo.PermissionFlag).Selected = true;
                    }
                }
            }
        }

        void SaveItem()
        {
            data.security.RijndaelEnhanced re = new data.security.RijndaelEnhanced();

            if (this.Page.IsValid)
            {
                SettingController settingController = new SettingController();
                SettingInfo settingInfo = settingController.SelectSetting(ActiveItemId);

                string val = txtValue.Text;
                bool bEncrypted = false;

                if (settingInfo != null)
                {
                    // An empty box stays an empty string and is not encrypted, and the update
                    // branch below reads that as "keep the stored secret".
                    if (settingInfo.Encrypted && val != string.Empty)
                    {
                        val = re.Encrypt(val);
                    }

                    bEncrypted = settingInfo.Encrypted;
                }

                ConfigurationSettingController configurationSettingController = new ConfigurationSettingController();
                ConfigurationSettingInfo configurationSettingInfo = configurationSettingController.SelectConfigurationSetting(ActiveParentId, ActiveItemId);


                // With no stored row the value is taken as it is, so a new encrypted setting left
                // blank is inserted with an empty value.
                if (configurationSettingInfo == null)
                {
                    configurationSettingInfo = new ConfigurationSettingInfo();
                    configurationSettingInfo.Value = val;

                    IsNewItem = true;
                }
                else
                {
                    // For encrypted settings the stored and new values are compared as plaintext.
                    // For example, with "abc" stored, a blank box keeps "abc"; typing "xyz" gives
                    // an encrypted val that decrypts to "xyz", which differs, so it replaces the
                    // stored value; retyping "abc" changes nothing.
                    if (bEncrypted == true)
                    {
                        string tempVal = configurationSettingInfo.Value;

                        if (tempVal != string.Empty)
                        {
                            tempVal = re.Decrypt(configurationSettingInfo.Value);
                        }

                        if (val != string.Empty && tempVal != re.Decrypt(val))
                        {
                            configurationSettingInfo.Value = val;
                        }
                    }
                    else
                    {
                        // Plain settings are always overwritten, even with an empty string.
                        configurationSettingInfo.Value = val;
                    }
                }

                configurationSettingInfo.ConfigurationId = ActiveParentId;
                configurationSettingInfo.SettingId = ActiveItemId;
                configurationSettingInfo.Active = chkActive.Checked;

                configurationSettingInfo.PermissionFlag = ddPermissionFlag.SelectedValue;
                configurationSettingInfo.Pattern = txtPattern.Text;
                configurationSettingInfo.Replacement = txtReplacement.Text;

                if (IsNewItem)
                {
                    configurationSettingController.InsertConfigurationSetting(configurationSettingInfo);
                }
                else
                {
                    configurationSettingController.UpdateConfigurationSetting(configurationSettingInfo);
                }

                RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", ActiveParentId));

                configurationSettingController = null;
            }
        }

        /// <summary>
        /// Deletes the configuration-setting row for this pair, then returns to the list.
        /// </summary>
        void DeleteItem()
        {
            ConfigurationSettingController configurationSettingController = new ConfigurationSettingController();

            configurationSettingController.DeleteConfigurationSetting(ActiveParentId, ActiveItemId);
            configurationSettingController = null;
            RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", ActiveParentId));
        }
        #endregion

        #region Override Base Event Implementations
        /// <summary>
        /// Dispatches toolbar clicks by name, and names other than these three do nothing.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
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
                    RaiseNavEvent(this, new NavEventArgs("eConfigurationSettings", ActiveParentId));
                    break;
            }
        }
        #endregion

        #region Override Base Properties
        /// <summary>
        /// The list is built fresh on each read, and the Delete entry's last argument is IsNewItem
        /// == false, so it follows IsNewItem at the moment the list is read.
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save Changes", "~/images/icons/save.png", "", true, true));
                actions.Add(new ActionInfo("Delete", "Clear Setting", "~/images/icons/delete.png", "Are you sure you wish to clear this setting?", IsNewItem == false));
                actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }
        #endregion
        #region Control Functions
        #endregion
    }
}
