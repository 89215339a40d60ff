/*
 * Gives typed access to the attributes of the customBasicAuthentication configuration section.
 * Each property reads or writes one attribute by name through the base indexer.
 */
using Microsoft.Web.Administration;

namespace ZenroVio.CustomBasicAuthentication.Management
{
    public class CustomBasicAuthenticationSection : ConfigurationSection
    {
        /// <summary>
        /// Both the provider and the service look up the section by this path, so it has to match
        /// the registered schema.
        /// </summary>
        public static string SectionName = "system.webServer/security/authentication/customBasicAuthentication";

        public bool Enabled
        {
            // The getters unbox directly, so the schema must declare each attribute with the
            // matching type. An int stored under "enabled", for example, would throw
            // InvalidCastException.
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        public string Realm
        {
            get { return (string)this["realm"]; }
            set { this["realm"] = value; }
        }

        public string ProviderName
        {
            get { return (string)this["providerName"]; }
            set { this["providerName"] = value; }
        }

        public bool CachingEnabled
        {
            get { return (bool)this["cachingEnabled"]; }
            set { this["cachingEnabled"] = value; }
        }

        /// <summary>
        /// The value is read and written as an int, with no range check in this class.
        /// </summary>
        public int CachingDuration
        {
            get { return (int)this["cachingDuration"]; }
            set { this["cachingDuration"] = value; }
        }

        public bool RequireSSL
        {
            get { return (bool)this["requireSSL"]; }
            set { this["requireSSL"] = value; }
        }
    }
}
