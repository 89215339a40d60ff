/*
 * Edits the application-wide settings on a single form. Each load fills the text boxes and the
 * checkbox from AppConfig by setting name. The host's Save action reaches SaveSettings through
 * EditBase_ActionEvent. SaveSettings walks the rows returned by AppConfigController and copies the
 * matching control value into each row. The two password settings are encrypted with
 * RijndaelEnhanced before they are stored, and the site root gets a trailing slash. ActionList
 * tells the host that Save is the only action this editor offers.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Web.UI;
using solnetro.snomtastic.admin.components;

using Telerik.Web.UI;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;

#endregion
namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eAppConfig : EditBase
    {
        #region Private Declarations
        #endregion

        #region Page Event Handlers
        /// <summary>
        /// Binding on every load, postbacks included, keeps the typed values: the shell loads this
        /// control in its own Page_Load, so the posted text is applied after this, before Save runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            bindControls();
        }
        #endregion

        #region Control Event Handlers
        #endregion

        #region Base Method Implementations
        /// <summary>
        /// Reads every value through a new AppConfig, so each call shows what is stored at that
        /// moment; it runs on every load and again at the end of SaveSettings.
        /// </summary>
        private void bindControls()
        {
            AppConfig ac = new AppConfig();

            txtAdRoot.Text = ac.GetItemValue("adRoot");
            txtAdFilter.Text = ac.GetItemValue("adFilter");
            txtAdLogin.Text = ac.GetItemValue("adLogin");
            // The value loaded here is the stored cipher text, not the plain password.
            txtAdPassword.Text = ac.GetItemValue("adPassword");
            // The box is ticked only when the stored text is "true" in any letter case.
            // SaveSettings stores bool.ToString(), which gives "True" or "False", so the lowercase
            // comparison is what makes a saved value read back.
            chkEnableErrorMode.Checked = ac.GetItemValue("enableErrorMode").ToLower() == "true";
            txtFailModeDelay.Text = ac.GetItemValue("failModeDelay");
            txtMaxRegAttempts.Text = ac.GetItemValue("MaxRegAttempts");
            // Like adPassword, this box receives the stored value exactly as it is held.
            txtHttp_Pass.Text = ac.GetItemValue("http_pass");
            txtHttp_User.Text = ac.GetItemValue("http_user");
            txtSiteRoot.Text = ac.GetItemValue("siteRoot");
            txtLogHours.Text = ac.GetItemValue("logHours");
            txtDomain.Text = ac.GetItemValue("Domain");
            txtOcsServer.Text = ac.GetItemValue("OcsServer");
            txtTransport.Text = ac.GetItemValue("Transport");
        }

        /// <summary>
        /// Walks the stored settings and writes each back; names with no case here are saved
        /// unchanged, and names not already stored are never created.
        /// </summary>
        void SaveSettings()
        {
            // A single cipher instance serves both encrypted settings inside the loop.
            RijndaelEnhanced re = new RijndaelEnhanced();
            AppConfigController aCont = new AppConfigController();

            // The stored rows drive the loop, not the form, so a field is saved only if a row with
            // its exact name exists. Names are compared case-sensitively, for example
            // "MaxRegAttempts" and "Domain" with their capitals.
            List<AppConfigInfo> appConfigInfoList = aCont.SelectAppConfigs();

            foreach (AppConfigInfo i in appConfigInfoList)
            {
                switch (i.Name)
                {
                    case "adRoot":
                        i.Value = txtAdRoot.Text;
                        break;
                    case "adFilter":
                        i.Value = txtAdFilter.Text;
                        break;
                    case "adLogin":
                        i.Value = txtAdLogin.Text;
                        break;
                    // An empty password box keeps the stored secret; a typed one is encrypted
                    // before storing.
                    case "adPassword":
                        if (txtAdPassword.Text != string.Empty)
                        {
                            i.Value = re.Encrypt(txtAdPassword.Text);
                        }
                        break;
                    case "siteRoot":
                        if (txtSiteRoot.Text != string.Empty)
                        {
                            // Adds a missing trailing slash, so "site/app" becomes "site/app/".
                            // The emptiness check above keeps this index from running on an empty
                            // string, which is stored as empty.
                            if (txtSiteRoot.Text[txtSiteRoot.Text.Length - 1] != '/')
                            {
                                txtSiteRoot.Text = txtSiteRoot.Text + "/";
                            }
                        }
                        i.Value = txtSiteRoot.Text;
                        break;
                    case "http_user":
                        i.Value = txtHttp_User.Text;
                        break;
                    case "http_pass":
                        // Follows the same rule as adPassword: only a non-empty box is encrypted
                        // and replaces the stored value.
                        if (txtHttp_Pass.Text != string.Empty)
                        {
                            i.Value = re.Encrypt(txtHttp_Pass.Text);
                        }
                        break;
                    case "enableErrorMode":
                        i.Value = chkEnableErrorMode.Checked.ToString();
                        break;
                    case "failModeDelay":
                        i.Value = txtFailModeDelay.Text;
                        break;
                    case "MaxRegAttempts":
                        i.Value = txtMaxRegAttempts.Text;
                        break;
                    case "logHours":
                        i.Value = txtLogHours.Text;
                        break;
                    case "Domain":
                        i.Value = txtDomain.Text;
                        break;
                    case "OcsServer":
                        i.Value = txtOcsServer.Text;
                        break;
                    case "Transport":
                        i.Value = txtTransport.Text;
                        break;
                }

                // Each row is written as soon as it is handled, so if an update throws, the rows
                // earlier in the list stay saved.
                aCont.UpdateAppConfig(i);
            }

            // Rebinds so the page shows what was stored, including the added slash.
            bindControls();
        }
        #endregion

        #region Override Base Event Implementations
        /// <summary>
        /// Only the "Save" action is handled; any other action name does nothing.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Save":
                    SaveSettings();
                    break;
            }
        }
        #endregion

        #region Override Base Properties
        /// <summary>
        /// A new list is built on each read, holding just the Save action that EditBase_ActionEvent
        /// handles.
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save Settings", "~/images/icons/save.png"));
                return actions;
            }
        }
        #endregion
        #region Control Functions
        #endregion
    }
}
