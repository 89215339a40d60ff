/*
 * Exposes the customBasicAuthentication section to the IIS Manager client as remote service
 * methods. Reads return PropertyBags with integer keys, and writes take them in the same layout.
 * Each setter changes the lazily loaded section object and then calls ManagementUnit.Update to
 * commit it. The base class gets the section path and the name of the enabled attribute from the
 * two overridden properties.
 */
using Microsoft.Web.Management.Server;
using Microsoft.Web.Administration;

namespace ZenroVio.CustomBasicAuthentication.Management
{
    class CustomBasicAuthenticationModuleService : ConfigurationAuthenticationModuleService
    {
        private CustomBasicAuthenticationSection _config;
        private CustomBasicAuthenticationSection Configuration
        {
            get
            {
                // The section is fetched once and reused for the life of this service instance, so
                // reads and writes in one session work on the same object.
                if (_config == null)
                {
                    _config = (CustomBasicAuthenticationSection)this.ManagementUnit.Configuration.GetSection(CustomBasicAuthenticationSection.SectionName, typeof(CustomBasicAuthenticationSection));
                }
                
                return _config;
            }
        }

        protected override string EnabledPropertyName
        {
            get { return "enabled"; }
        }

        protected override string SectionName
        {
            get { return CustomBasicAuthenticationSection.SectionName; }
        }

        [ModuleServiceMethod(PassThrough = true)]
        public PropertyBag GetConfiguration()
        {
            PropertyBag bag = new PropertyBag();
            // Keys 1 to 5 are a positional contract with the client, and SetConfiguration reads
            // them back under the same numbers.
            bag.Add(1, Configuration.Realm);
            bag.Add(2, Configuration.ProviderName);
            bag.Add(3, Configuration.CachingEnabled);
            bag.Add(4, Configuration.CachingDuration);
            bag.Add(5, Configuration.RequireSSL);
         
            return bag;
        }

        [ModuleServiceMethod(PassThrough = true)]
        public PropertyBag GetEnabled()
        {
            PropertyBag bag = new PropertyBag();
            bag.Add(1, Configuration.Enabled);
            // IsLocked lets the client see whether the section can be edited at the current scope.
            bag.Add(2, Configuration.IsLocked);

            return bag;
        }

        [ModuleServiceMethod(PassThrough = true)]
        public void SetConfiguration(PropertyBag bag)
        {
            // A non-string value under key 1 or 2 throws InvalidCastException.
            Configuration.Realm = (string)bag[1];
            Configuration.ProviderName = (string)bag[2];
            // ToString followed by Parse accepts either a boxed value or its text form. For
            // example, "abc" under key 4 makes int.Parse throw FormatException before Update runs.
            Configuration.CachingEnabled = bool.Parse(bag[3].ToString());
            Configuration.CachingDuration = int.Parse(bag[4].ToString());
            Configuration.RequireSSL = bool.Parse(bag[5].ToString());
            
            // Without Update, the setters above only change the in-memory section and nothing is
            // written to configuration.
            ManagementUnit.Update();
        }

        [ModuleServiceMethod(PassThrough = true)]
        public void SetEnabled(bool enabled)
        {
            Configuration.Enabled = enabled;
            ManagementUnit.Update();
        }
    }
}
