// Stand-in for Microsoft.Web.Management.Server (IIS Manager's server-side extensibility, not served by any
// registry): the base classes a module provider and its service derive from, and the management unit that
// reads and saves the site's configuration through the Microsoft.Web.Administration stand-in.
using System;
using System.Collections.Generic;
using Microsoft.Web.Administration;

namespace Microsoft.Web.Management.Server
{
    public enum ManagementScope { Server, Site, Application }

    public interface IManagementContext { }

    public sealed class ModuleDefinition
    {
        public ModuleDefinition(string name, string clientModuleTypeName)
        {
            Name = name;
            ClientModuleTypeName = clientModuleTypeName;
        }

        public string Name { get; private set; }
        public string ClientModuleTypeName { get; private set; }
    }

    public abstract class ConfigurationModuleProvider
    {
        // The name the provider is registered under; the host sets it.
        public string Name { get; set; }
        protected abstract string ConfigurationSectionName { get; }
        public abstract ModuleDefinition GetModuleDefinition(IManagementContext context);
        public abstract Type ServiceType { get; }
        public abstract string FriendlyName { get; }
        public abstract bool SupportsScope(ManagementScope scope);
    }

    public abstract class ModuleService
    {
        public ManagementUnit ManagementUnit { get; set; }
    }

    public abstract class ConfigurationAuthenticationModuleService : ModuleService
    {
        protected abstract string EnabledPropertyName { get; }
        protected abstract string SectionName { get; }
    }

    // Marks the service methods a client module may invoke.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ModuleServiceMethodAttribute : Attribute
    {
        public bool PassThrough { get; set; }
    }

    public class PropertyBag : Dictionary<int, object> { }

    // The site's configuration (web.config in the configuration folder); Update saves what was changed.
    public sealed class ManagementUnit
    {
        private readonly ServerManager _serverManager = new ServerManager();

        public ManagementConfiguration Configuration
        {
            get { return new ManagementConfiguration { Configuration = _serverManager.GetWebConfiguration() }; }
        }

        public void Update()
        {
            _serverManager.CommitChanges();
        }
    }

    public sealed class ManagementConfiguration
    {
        internal Microsoft.Web.Administration.Configuration Configuration;

        public ConfigurationSection GetSection(string sectionPath, Type type)
        {
            return Configuration.GetSection(sectionPath, type);
        }
    }
}
