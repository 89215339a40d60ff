/*
 * Builds the settings XML a phone downloads, identified by the mac query value. Page_Load loads
 * the phone record and, if a user is assigned, the database user and the matching directory entry.
 * Page_PreRender always writes the global callback and firmware URLs. It then uses PhoneFail to
 * decide whether to add the phone's configured settings, a failure block that deactivates the
 * user, or nothing more. Every outcome goes to the event log with the phone and user ids, which
 * are empty Guids when the phone is unknown.
 */
using System;
using System.Configuration;
using System.Web;
using System.Text;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using System.IO;

using System.Xml;
using System.Xml.XPath;

using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;

namespace solnetro.snomtastic.web
{
    public partial class settings : System.Web.UI.Page
    {
        #region Properties
        public string host { get; set; }
        public string appPath { get; set; }
        public string macAddress { get; set; }
        public string ipAddress {get;set;}
        public string userAgent { get; set; }
        public string userName { get; set; }
        public string userPassword { get; set; }
        public bool isPhone { get; set; }
        /// <summary>
        /// Directory entry for the assigned user, passed with dbUser to the value formatter. It
        /// stays null when there is no user, no user name or no directory match.
        /// </summary>
        public DirectoryEntry adUser { get; set; }
        public UserInfo dbUser { get; set; }
        public PhoneInfo Phone { get; set; }

        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            macAddress = Request.QueryString["mac"];
            host = Request.Url.Authority;
            // At the site root the virtual path is "/", so only the host is used; otherwise the
            // virtual path is appended to the host.
            if (HttpRuntime.AppDomainAppVirtualPath != "/")
            {
                appPath = host + HttpRuntime.AppDomainAppVirtualPath;
            }
            else
            {
                appPath = host;
            }
            // A forwarded client address takes priority over the direct connection's address when
            // the header is present and non-empty.
            ipAddress = Request.Headers.Get("X-Forwarded-For");
            if (string.IsNullOrEmpty(ipAddress))
                ipAddress = Request.UserHostAddress;

            
            Phone = GetPhoneInfo();
            if (Phone != null)
            {
                // An empty UserId leaves dbUser null, which PhoneFail reports as no user assigned.
                if (Phone.UserId != Guid.Empty)
                {
                    SetUserInfo(Phone.UserId);
                }

            }
            userAgent = Request.ServerVariables["HTTP_USER_AGENT"]; 

        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";
            Response.ContentEncoding = Encoding.UTF8;
            // These are logged as empty Guids when no phone matched the MAC.
            Guid phoneId = Guid.Empty;
            Guid phoneUserId = Guid.Empty;
            if (Phone != null)
            {
                phoneId = Phone.PhoneId;
                phoneUserId = Phone.UserId;
            }
            EventLog evLog = new EventLog();
            using (TextWriter tw = new StreamWriter(Response.OutputStream, Encoding.UTF8))
            {
                XmlWriterSettings xwSettings = new XmlWriterSettings()
                {
                    OmitXmlDeclaration = false,
                    CloseOutput = true
                };
                XmlWriter xw = XmlWriter.Create(tw, xwSettings);

                xw.WriteStartElement("phone-settings"); //   Start ROOT OF DOC

                // The global block is written before the fail-mode decision, so even an unknown
                // phone receives the callback and firmware URLs.
                WriteGlobal(ref xw);

                #region Write Settings or Failed

                string phoneFailReason;
                string phoneFailEventType;
                PhoneFailMode phoneFailMode = PhoneFail(out phoneFailReason, out phoneFailEventType);
                
                switch (phoneFailMode)
                {
                    case PhoneFailMode.Success:
                        WriteSettings(ref xw);
                        evLog.LogEvent(phoneId, phoneUserId, macAddress, ipAddress, userAgent, "Phone", "Settings requested by phone.", "Information");
                        break;

                    case PhoneFailMode.ErrorOn:
                        WriteFailed(ref xw);
                        evLog.LogEvent(phoneId, phoneUserId, macAddress, ipAddress, userAgent, "Phone", "Settings Error: (" + phoneFailReason + ")", phoneFailEventType);
                        break;

                    // ErrorOff only logs, so the document carries just the global block.
                    case PhoneFailMode.ErrorOff:
                        evLog.LogEvent(phoneId, phoneUserId, macAddress, ipAddress, userAgent, "Phone", "Settings Error: (" + phoneFailReason + ")", phoneFailEventType);
                        break;
                }
                #endregion
                xw.WriteEndElement();   //   End ROOT OF DOC

                //done writing file
                xw.Close();
            }

        }

        #endregion

        #region function/methods

        public AppConfig ac = new AppConfig();

        #region Write Profile and Settings

        /// <summary>
        /// Points the phone back at this application: the actions page for reg_failed and log_on
        /// events, the firmware page for upgrade checks, and the phone page as its setting server.
        /// The two action URLs use perm "&amp;" and the others an empty perm.
        /// </summary>
        private void WriteGlobal(ref XmlWriter w)
        {
            w.WriteStartElement("action_reg_failed");
            w.WriteAttributeString("perm", "&");
            w.WriteValue(ac.Items["siteRoot"] + "phone/actions.aspx?action=reg_failed&mac=" + macAddress);
            w.WriteEndElement();

            w.WriteStartElement("action_log_on_url");
            w.WriteAttributeString("perm", "&");
            w.WriteValue(ac.Items["siteRoot"] + "phone/actions.aspx?action=log_on&mac=" + macAddress);
            w.WriteEndElement();

            w.WriteStartElement("firmware_status");
            w.WriteAttributeString("perm", "");
            w.WriteValue(ac.Items["siteRoot"] + "phone/firmware.aspx?mac=" + macAddress);
            w.WriteEndElement();

            w.WriteStartElement("firmware_interval");
            w.WriteAttributeString("perm", "");
            w.WriteValue("5");
            w.WriteEndElement();

            w.WriteStartElement("setting_server");
            w.WriteAttributeString("perm", "");
            // Unlike the other URLs, {mac} is written literally here rather than filled from
            // macAddress.
            w.WriteValue(ac.Items["siteRoot"] + "phone/phone.aspx?mac={mac}");
            w.WriteEndElement();

        }

        /// <summary>
        /// Always writes user_active with idx 1 set to on first. It then writes one element per
        /// active configuration setting whose setting record still exists, skipping inactive
        /// entries and missing SettingIds. The element name and the config, source and perm
        /// attributes come from the configuration setting, with null attributes written empty. idx
        /// is added only for a positive index, and common.GetFormattedValue produces the value from
        /// the user, directory entry, MAC, address and the setting's Encrypted flag.
        /// </summary>
        private void WriteSettings(ref XmlWriter w)
        {
            ConfigurationSettingController csc = new ConfigurationSettingController();
            var configSettings = csc.GetConfigurationSettingsForPhone(macAddress);


            SettingController sc = new SettingController();


            w.WriteStartElement("user_active");
            w.WriteAttributeString("perm", "");
            w.WriteAttributeString("idx", "1");
            w.WriteValue("on");
            w.WriteEndElement();


            if (configSettings != null)
            {
                foreach (var cs in configSettings)
                {
                    if (cs.Active == true)
                    {
                        SettingInfo si = sc.SelectSetting(cs.SettingId);
                        if (si != null)
                        {
                            // Runs before the element name and attributes are read from cs.
                            cs.FillDetails();

                            w.WriteStartElement(cs.Setting);
                            w.WriteAttributeString("config", cs.Config == null ? "" : cs.Config);
                            w.WriteAttributeString("source", cs.Source == null ? "" : cs.Source);
                            w.WriteAttributeString("perm", cs.PermissionFlag == null ? "" : cs.PermissionFlag);
                            if (cs.SettingIndex > 0)
                            {
                                w.WriteAttributeString("idx", cs.SettingIndex.ToString());
                            }
                            w.WriteValue(common.GetFormattedValue(cs, dbUser, adUser, macAddress, ipAddress, si.Encrypted, true));
                            w.WriteEndElement();
                        }
                    }
                }
            }

        
        }

        /// <summary>
        /// The idle text is the model's ErrorMessage only when the phone, its user id, its model id
        /// and the model record all exist; otherwise it is "ERROR". user_active is switched off,
        /// and settings_refresh_timer is taken from the failModeDelay config item.
        /// </summary>
        private void WriteFailed(ref XmlWriter w)
        {
            string failedMessage = "ERROR";
            if (Phone != null)
            {
                if (Phone.UserId != Guid.Empty)
                {
                    if (Phone.ModelId != Guid.Empty)
                    {
                        ModelController mc = new ModelController();
                        ModelInfo mi = mc.SelectModel(Phone.ModelId);
                        if (mi != null)
                        {
                            failedMessage = mi.ErrorMessage;
                        }
                    }
                }
            }

            w.WriteStartElement("user_idle_text");
            w.WriteAttributeString("perm", "");
            w.WriteAttributeString("idx", "1");
            w.WriteValue(failedMessage);
            w.WriteEndElement();

            w.WriteStartElement("user_active");
            w.WriteAttributeString("perm", "");
            w.WriteAttributeString("idx", "1");
            w.WriteValue("off");
            w.WriteEndElement();

            w.WriteStartElement("settings_refresh_timer");
            w.WriteAttributeString("perm", "");
            w.WriteValue(ac.Items["failModeDelay"]);
            w.WriteEndElement();
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Checks four conditions in order: no phone, no user, empty password, failed registration.
        /// The first one that matches decides the mode and message. Every case is logged as Error
        /// except a missing user, which is Information. A missing user produces the failure block
        /// only when enableErrorMode is "true" in any letter case; otherwise it returns ErrorOff.
        /// </summary>
        private PhoneFailMode PhoneFail(out string FailMessage, out string EventType)
        {
            EventType = "Error";
            if (Phone == null)
            {
                FailMessage = "Phone not registered.";
                return PhoneFailMode.ErrorOn;
            }
            if (dbUser == null)
            {
                FailMessage = "No user assigned to phone.";
                EventType = "Information";
                if (ac.GetItemValue("enableErrorMode").ToLower() == "true")
                    return PhoneFailMode.ErrorOn;
                else
                    return PhoneFailMode.ErrorOff;
            }
            if (dbUser.Password == string.Empty)
            {
                FailMessage = "Password is not set.";
                return PhoneFailMode.ErrorOn;
            }
            if (Phone != null)
            {
                // The actions page sets RegistrationFailed when the user's account is locked out
                // and clears it again on log_on.
                if (Phone.RegistrationFailed == true)
                {
                    FailMessage = "Registration failed.";
                    return PhoneFailMode.ErrorOn;
                }
                FailMessage = "";
                return PhoneFailMode.Success;
            }
            FailMessage = "UNKNOWN HARD ERROR !!!!!!";
            return PhoneFailMode.ErrorOn;

        }

        #region functions: db phone

        private PhoneInfo GetPhoneInfo()
        {
            PhoneController pc = new PhoneController();
            return pc.SelectPhoneByMacAddress(macAddress);
        }

        #endregion
        #region functions: user data

        /// <summary>
        /// Loads the database user. When the directory entry is found, it converts pwdLastSet with
        /// common.GetDateFromLargeInteger, stores it in PasswordUpdateAD and saves the user. As a
        /// result, each settings request with a matching directory account writes to the database.
        /// </summary>
        private void SetUserInfo(Guid userId)
        {
            if (userId != Guid.Empty)
            {
                UserController uc = new UserController();
                dbUser = uc.SelectUser(userId);
                if (dbUser != null)
                {
                    adUser = GetADUser(dbUser.UserName);
                    if (adUser != null)
                    {
                        dbUser.PasswordUpdateAD = common.GetDateFromLargeInteger(adUser.Properties["pwdLastSet"][0]);
                        uc.UpdateUser(dbUser);
                    }
                }
            }
        }

        /// <summary>
        /// The user's UserName is passed as the UPN; an empty name returns null without a directory
        /// query.
        /// </summary>
        private DirectoryEntry GetADUser(string upn)
        {
            adSecurity asecurity = new adSecurity();
            if (upn != string.Empty)
            {
                return asecurity.GetUserByUPN(upn);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Success writes the settings, ErrorOn writes the failure block, and ErrorOff only logs;
        /// Page_PreRender logs all three.
        /// </summary>
        public enum PhoneFailMode
        {
            Success = 0,
            ErrorOn = 1,
            ErrorOff = 2,
        }

        #endregion

        #endregion //functions
    }
}
