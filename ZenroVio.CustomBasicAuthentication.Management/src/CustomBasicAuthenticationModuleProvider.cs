/*
 * Connects the custom basic authentication configuration section to IIS Manager on the server
 * side. It names the service that reads and writes the section, and it gives the client the
 * assembly-qualified type name of its UI module.
 */
using System;
using Microsoft.Web.Management.Server;

namespace ZenroVio.CustomBasicAuthentication.Management
{
    public class CustomBasicAuthenticationModuleProvider : ConfigurationModuleProvider
    {
        protected override string ConfigurationSectionName
        {
            get { return CustomBasicAuthenticationSection.SectionName; }
        }

        public override ModuleDefinition GetModuleDefinition(IManagementContext context)
        {
            // This must match a type in the client assembly exactly, strong name included, or the
            // client cannot resolve and load the module.
            string typeName = "ZenroVio.CustomBasicAuthentication.Management.CustomBasicAuthenticationModule, ZenroVio.CustomBasicAuthentication.Management.Client, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f20dc168dfd54966";
            
            return new ModuleDefinition(this.Name, typeName);
        }

        public override Type ServiceType
        {
            get { return typeof(CustomBasicAuthenticationModuleService); }
        }

        public override string FriendlyName
        {
            get { return "CustomBasicAuthentication"; }
        }

        public override bool SupportsScope(ManagementScope scope)
        {
            // Returning true for every scope makes the feature available at whatever scope the
            // manager asks about.
            return true;
        }
    }
}
