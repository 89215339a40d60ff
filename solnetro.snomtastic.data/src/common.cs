using System;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;

namespace solnetro.snomtastic.data
{
    /// <summary>
    /// Helpers shared by the phone pages and the admin site.
    /// </summary>
    public static class common
    {
        private const string Hidden = "********";

        /// <summary>
        /// Client handler for a grid's OnRowDblClick: puts the row into edit mode, which raises the
        /// grid's "Edit" command on the server.
        /// </summary>
        public static string DblClickScript
        {
            get { return "function OnRowDblClick(sender, args) { sender.get_masterTableView().editItem(args.get_itemIndexHierarchical()); }"; }
        }

        /// <summary>
        /// Shows a stored UTC date in the server's local time; an unset date shows blank.
        /// </summary>
        public static string LongDateTime(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return string.Empty;
            }
            DateTime local = DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
            return local.ToLongDateString() + " " + local.ToLongTimeString();
        }

        /// <summary>
        /// Text that is not a number gives -1, the value a missing index is read as.
        /// </summary>
        public static int TryToParse(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : -1;
        }

        /// <summary>
        /// Converts an AD large integer (a file time, such as pwdLastSet) to a UTC date; 0 means
        /// never set and gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetDateFromLargeInteger(object largeInteger)
        {
            long fileTime = Convert.ToInt64(largeInteger);
            return fileTime <= 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(fileTime);
        }

        /// <summary>
        /// The value a phone gets for a setting: an encrypted value is decrypted, the placeholders
        /// {mac}, {ip}, {username}, {password} (the user's stored password) and {ad:attribute} (an
        /// attribute of the user's AD account) are filled, then the setting's Pattern, if any, is
        /// replaced by its Replacement (a regular expression). For display (forPhone false) secrets
        /// are shown hidden.
        /// </summary>
        public static string GetFormattedValue(ConfigurationSettingInfo cs, UserInfo user, DirectoryEntry adUser, string mac, string ip, bool encrypted, bool forPhone)
        {
            string value = cs.Value ?? string.Empty;
            if (encrypted && value != string.Empty)
            {
                if (!forPhone)
                {
                    return Hidden;
                }
                value = new RijndaelEnhanced().Decrypt(value);
            }

            value = value.Replace("{mac}", mac).Replace("{ip}", ip);
            if (user != null)
            {
                value = value.Replace("{username}", user.UserName);
                if (value.Contains("{password}"))
                {
                    value = value.Replace("{password}", forPhone ? new RijndaelEnhanced().Decrypt(user.Password) : Hidden);
                }
            }
            if (adUser != null)
            {
                value = Regex.Replace(value, @"\{ad:(\w+)\}", m =>
                {
                    PropertyValueCollection property = adUser.Properties[m.Groups[1].Value];
                    return property.Count > 0 ? Convert.ToString(property[0]) : string.Empty;
                });
            }

            if (!string.IsNullOrEmpty(cs.Pattern))
            {
                value = Regex.Replace(value, cs.Pattern, cs.Replacement ?? string.Empty);
            }
            return value;
        }
    }
}
