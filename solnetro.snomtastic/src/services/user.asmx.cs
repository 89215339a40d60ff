using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Web.Services;

using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;

namespace solnetro.snomtastic.services
{
    /// <summary>
    /// The user web service the tray program calls. Every sid is the user's objectSid string in the directory.
    /// </summary>
    [WebService(Namespace = "http://solnetro.example/")]
    public class user : System.Web.Services.WebService
    {
        #region Web Methods

        [WebMethod]
        public bool NeedPasswordUpdate(string sid)
        {
            UserInfo ui = GetUser(sid);
            PhoneInfo pi = GetPhone(ui);
            adSecurity asecurity = new adSecurity();

            return asecurity.accountlockedOut(ui.UserName, ui.PasswordUpdate) || (pi != null && pi.RegistrationFailed);
        }

        [WebMethod]
        public void SendPhoneCommand(string phoneIp, PhoneCommand.CommandType cmd)
        {
            new PhoneCommand(phoneIp, cmd).SendCommand();
        }

        [WebMethod]
        public bool UpdatePassword(string sid, string password)
        {
            UserInfo ui = GetUser(sid);
            RijndaelEnhanced crypt = new RijndaelEnhanced();
            ui.Password = crypt.Encrypt(password);
            ui.PasswordUpdate = DateTime.UtcNow;
            if (new UserController().UpdateUser(ui) == 0)
            {
                return false;
            }

            PhoneInfo pi = GetPhone(ui);
            if (pi != null)
            {
                new PhoneCommand(pi, PhoneCommand.CommandType.Reboot).SendCommand();
            }
            return true;
        }

        [WebMethod]
        public UserPhoneInfo getUserPhoneInfo(string sid)
        {
            DirectoryEntry adUser;
            UserInfo ui = GetUser(sid, out adUser);
            PhoneInfo pi = GetPhone(ui);
            if (pi == null)
            {
                return null;
            }

            AppConfig ac = new AppConfig();
            RijndaelEnhanced crypt = new RijndaelEnhanced();
            return new UserPhoneInfo
            {
                PhoneIp = pi.IpAddress,
                LoginName = adUser.Properties["sAMAccountName"].Value.ToString(),
                LoginPass = crypt.Decrypt(ui.Password),
                Domain = ac.Items["Domain"],
                OcsServer = ac.Items["OcsServer"],
                Transport = ac.Items["Transport"],
                UriName = "sip:" + ui.UserName,
                Http_User = ac.Items["http_user"],
                Http_Pass = crypt.Decrypt(ac.Items["http_pass"])
            };
        }

        [WebMethod]
        public bool isValidCredentials(string user, string password)
        {
            return new adSecurity().isValidCredentials(user, password);
        }

        #endregion

        #region functions: user data

        private UserInfo GetUser(string sid)
        {
            DirectoryEntry adUser;
            return GetUser(sid, out adUser);
        }

        /// <summary>
        /// The directory's user with this SID and the user record of its UPN; null when either is missing.
        /// </summary>
        private UserInfo GetUser(string sid, out DirectoryEntry adUser)
        {
            adUser = new adSecurity().GetUserBySID(sid);
            if (adUser == null)
            {
                return null;
            }

            string upn = adUser.Properties["userPrincipalName"].Value.ToString();
            foreach (UserInfo ui in new UserController().SelectUsers())
            {
                if (string.Equals(ui.UserName, upn, StringComparison.OrdinalIgnoreCase))
                {
                    return ui;
                }
            }
            return null;
        }

        private PhoneInfo GetPhone(UserInfo ui)
        {
            if (ui == null)
            {
                return null;
            }

            List<PhoneInfo> phones = new PhoneController().SelectPhonesByUser(ui.UserId);
            return phones.Count > 0 ? phones[0] : null;
        }

        #endregion
    }
}
