using System;
using System.Text;
using System.DirectoryServices;

using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.data.security
{
  /// <summary>
    /// Active Directory account lookups and checks.
    /// </summary>
    public class adSecurity
    {

        #region Flags

        /// <summary>
        ///  The ADS_USER_FLAG_ENUM enumeration 
        ///  contains values that specify properties of a user object.
        /// </summary>
        [Flags]
        enum ADS_USER_FLAG_ENUM
        {         
            /// <summary>
            ///  Logon script will be run.
            /// </summary>
            ADS_UF_SCRIPT = 0x0001,

            /// <summary>
            /// User's account is disabled.
            /// </summary>
            ADS_UF_ACCOUNTDISABLE = 0x0002,

            /// <summary>
            /// The home directory is required.
            /// </summary>
            ADS_UF_HOMEDIR_REQUIRED = 0x0008,

            /// <summary>
            /// The account is currently locked out.
            /// </summary>
            ADS_UF_LOCKOUT = 0x0010,

            /// <summary>
            /// No password is required.
            /// </summary>
            ADS_UF_PASSWD_NOTREQD = 0x0020,

            /// <summary>
            /// The user cannot change the password. 
            /// </summary>
            ADS_UF_PASSWD_CANT_CHANGE = 0x0040,

            /// <summary>
            /// The user can send an encrypted password.
            /// </summary>
            ADS_UF_ENCRYPTED_TEXT_PASSWORD_ALLOWED = 0x0080,

            /// <summary>
            /// This is an account for users whose primary account is 
            /// in another domain. This account provides user access to 
            /// this domain, but not to any domain that trusts this domain. 
            /// Also known as a local user account.
            /// </summary>
            ADS_UF_TEMP_DUPLICATE_ACCOUNT = 0x0100,

            /// <summary>
            /// This is a default account type that 
            /// represents a typical user.
            /// </summary>
            ADS_UF_NORMAL_ACCOUNT = 0x0200,
            
            /// <summary>
            /// This is a permit to trust account for a domain 
            /// that trusts other domains. Also known as 
            /// a domain trust account.
            /// </summary>
            ADS_UF_INTERDOMAIN_TRUST_ACCOUNT = 0x0800,

            /// <summary>
            /// This is a computer account for a computer running Windows 
            /// NT Workstation, Windows NT Server, Windows 2000 Professional, 
            /// or Windows 2000 Server that is a member of this domain.
            /// Also known as a workstation trust account.
            /// </summary>
            ADS_UF_WORKSTATION_TRUST_ACCOUNT = 0x1000,

            /// <summary>
            /// This is a computer account for a backup Active Directory 
            /// domain controller that is a member of this domain.
            /// </summary>
            ADS_UF_SERVER_TRUST_ACCOUNT = 0x2000,

            /// <summary>
            /// Represents the password, which should never expire  
            /// on the account.
            /// </summary>
            ADS_UF_DONT_EXPIRE_PASSWD = 0x10000,

            /// <summary>
            /// This is an MNS logon account.
            /// </summary>
            ADS_UF_MNS_LOGON_ACCOUNT = 0x20000,

            /// <summary>
            ///  When this flag is set, it forces the user to log 
            /// on by using a smart card.
            /// </summary>
            ADS_UF_SMARTCARD_REQUIRED = 0x40000,

            /// <summary>
            ///  When this flag is set, the service account 
            /// (the user or computer account) under which a service runs 
            /// is trusted for Kerberos delegation. Any such service can use 
            /// the TGT of the service account to impersonate a client 
            /// and request services from other servers. 
            /// </summary>
            ADS_UF_TRUSTED_FOR_DELEGATION = 0x80000,

            /// <summary>
            /// When this flag is set, the security context of the user 
            /// is not delegated to a service even if the service account 
            /// is set as trusted for Kerberos delegation. 
            /// </summary>
            ADS_UF_NOT_DELEGATED = 0x100000,

            /// <summary>
            /// (Windows 2000/Windows Server 2003) Restrict this principal 
            /// to use only Data Encryption Standard (DES) encryption types 
            /// for keys. 
            /// </summary>
            ADS_UF_USE_DES_KEY_ONLY = 0x200000,

            /// <summary>
            /// (Windows 2000/Windows Server 2003) This account does not 
            /// require Kerberos preauthentication for logon.
            /// </summary>
            ADS_UF_DONT_REQUIRE_PREAUTH = 0x400000,

           /// <summary>
            /// (Windows 2000/Windows Server 2003) The user password has expired.
          /// This flag is created by the system using data from the 
          /// Pwd-Last-Set attribute and  the domain policy. 
            /// </summary>
            ADS_UF_PASSWORD_EXPIRED = 0x800000,
            
            /// <summary>
          ///(Windows 2000/Windows Server 2003) The account is enabled for 
            /// delegation. This is a security-sensitive setting;  accounts 
            /// with this option enabled should be strictly controlled. 
            /// This setting enables a service running under the account
            /// to assume a client identity and authenticate as that user to other 
            /// remote servers on the network.
           /// </summary>
            ADS_UF_TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION = 0x1000000
        }
        #endregion

        #region Properties
        /// <summary>
        /// The app settings from web config.
        /// </summary>
        /// <value>The app settings.</value>
        public data.business.AppConfig ac { get; set; }

        #endregion

        #region Constructor(s)
        public adSecurity()
        {
            ac = new AppConfig();
        }
        #endregion

        #region Authenticate Credentials

        /// <summary>
        /// Logins the specified username.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="passWord">The password.</param>
        /// <returns></returns>
        public bool isValidCredentials(string userName, string passWord)
        {
            // A bind without a password is anonymous, whatever the user name: it proves nothing.
            if (string.IsNullOrEmpty(passWord))
            {
                return false;
            }

            var de = new DirectoryEntry(ac.Items["adRoot"], userName, passWord);

            try
            {
                de.RefreshCache();

                return true;
            }
            catch
            {
                return false;
            }
        }

        
        /// <summary>
        /// Gets the failed attempt count from AD.
        /// </summary>
        /// <param name="upn">The upn.</param>
        /// <returns></returns>
        public int badPasswordCount(string upn)
        {
            try
            {                                
                DirectoryEntry de = GetUserByUPN(upn);

                if (de != null)
                {
                    var iBadPwd = 0;
                    int.TryParse(de.Properties["badPwdCount"].Value.ToString(), out iBadPwd);

                    return iBadPwd;
                }
            }
            catch
            {
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Checks to see if the account has been lockedout.
        /// </summary>
        /// <param name="upn">The upn.</param>
        /// <param name="passwordUpdate">The password update.</param>
        /// <returns></returns>
        public bool accountlockedOut(string upn, DateTime passwordUpdate)
        {
            try
            {
                DirectoryEntry de = GetUserByUPN(upn);
                
                if (de != null)
                {
                    var flags = (ADS_USER_FLAG_ENUM)Convert.ToInt32(de.Properties["userAccountControl"].Value);

                    if ((flags & ADS_USER_FLAG_ENUM.ADS_UF_LOCKOUT) == ADS_USER_FLAG_ENUM.ADS_UF_LOCKOUT)
                    {
                        return true;
                    }

                    if ((flags & ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE) == ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE)
                    {
                        return true;
                    }

                    if ((flags & ADS_USER_FLAG_ENUM.ADS_UF_PASSWD_NOTREQD) == ADS_USER_FLAG_ENUM.ADS_UF_PASSWD_NOTREQD)
                    {
                        return false;
                    }																				

                    if ((flags & ADS_USER_FLAG_ENUM.ADS_UF_PASSWORD_EXPIRED) == ADS_USER_FLAG_ENUM.ADS_UF_PASSWORD_EXPIRED)
                    {
                        if ((flags & ADS_USER_FLAG_ENUM.ADS_UF_PASSWD_CANT_CHANGE) == ADS_USER_FLAG_ENUM.ADS_UF_PASSWD_CANT_CHANGE)
                        {
                            return false;
                        }

                        return true;
                    }

                    var ll  = de.Properties["pwdLastSet"][0];
                    var thisdate = common.GetDateFromLargeInteger(ll);

                    if (thisdate > passwordUpdate)
                    {
                        return true;
                    }

                    var iBadPwd = 0;
                    int.TryParse(de.Properties["badPwdCount"].Value.ToString(), out iBadPwd);

                    if (iBadPwd > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        } 

        #endregion

        #region Get User

        /// <summary>
        /// Gets the user by SID.
        /// </summary>
        /// <param name="userSID">The user SID.</param>
        /// <returns></returns>
        public DirectoryEntry GetUserBySID(string userSID)
        {

            DirectoryEntry root = GetRootDE();

             DirectorySearcher SearchADUNameWithPath = new DirectorySearcher(root) { Filter = "(&(objectClass=user)(objectSID=" + EscapeLdapFilter(userSID) + "))" };
             SearchResult result = SearchADUNameWithPath.FindOne();

            if (result != null)
            {
                return result.GetDirectoryEntry();
            }

            return null;
        }

        /// <summary>
        /// Gets the user by UPN.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns></returns>
        public DirectoryEntry GetUserByUPN(string userName)
        {
            DirectoryEntry root = GetRootDE();

            try
            {
                DirectorySearcher SearchADUNameWithPath = new DirectorySearcher(root) { Filter = "(&(objectClass=user)(userPrincipalName=" + EscapeLdapFilter(userName) + "))" };
                SearchResult result = SearchADUNameWithPath.FindOne();
    
                if (result != null)
                {
                    return result.GetDirectoryEntry();
                }
            }
            catch {
                return null;
            }

            return null;
        }

        public DirectoryEntry GetUserBySamAccount(string samAccount)
        {
            DirectoryEntry root = GetRootDE();
          
            try
            {
                DirectorySearcher SearchADUNameWithPath = new DirectorySearcher(root) { Filter = "(&(objectClass=user)(sAMAccountName=" + EscapeLdapFilter(samAccount) + "))" };
                SearchResult result = SearchADUNameWithPath.FindOne();

                if (result != null)
                {
                    return result.GetDirectoryEntry();
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Escapes the characters that have a meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns></returns>
        private static string EscapeLdapFilter(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var sb = new StringBuilder();

            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append(@"\5c"); break;
                    case '*': sb.Append(@"\2a"); break;
                    case '(': sb.Append(@"\28"); break;
                    case ')': sb.Append(@"\29"); break;
                    case '\0': sb.Append(@"\00"); break;
                    default: sb.Append(c); break;
                }
            }

            return sb.ToString();
        }
        #endregion

        #region Root DE

        public DirectoryEntry GetRootDE()
        {
            var crypt = new RijndaelEnhanced();

            try
            {
                var de = new DirectoryEntry();

                de.Path = ac.Items["adRoot"];
                de.Username = ac.Items["adLogin"]; 
                de.Password = crypt.Decrypt(ac.Items["adPassword"]);
                
                return de;
            }
            catch
            {
                return new DirectoryEntry();
            }
        } 
        #endregion

    }
}
