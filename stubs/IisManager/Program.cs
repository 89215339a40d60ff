// Stand-in for IIS Manager, the host program of module providers. It reads the providers registered in
// administration.config of the configuration folder (IIS_CONFIG_DIR): each modules entry with the
// moduleProviders entry of the same name. It lists each provider's friendly name under every scope the
// provider supports; a double-click creates the provider's service over a management unit for that folder,
// loads the client module that the provider's module definition names, and lets it open its page.
// Provider and client assemblies are found as the runtime finds any assembly (MONO_PATH stands in for the GAC).
using System;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Server;

namespace IisManager
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Configuration administration = new ServerManager().GetAdministrationConfiguration();
            ListBox features = new ListBox { Dock = DockStyle.Fill };
            foreach (ConfigurationElement module in administration.GetSection("modules").GetCollection())
                foreach (ConfigurationElement entry in administration.GetSection("moduleProviders").GetCollection())
                    if ((string)entry["name"] == (string)module["name"])
                    {
                        ConfigurationModuleProvider provider = (ConfigurationModuleProvider)Activator.CreateInstance(Type.GetType((string)entry["type"], true));
                        provider.Name = (string)entry["name"];
                        foreach (ManagementScope scope in Enum.GetValues(typeof(ManagementScope)))
                            if (provider.SupportsScope(scope))
                                features.Items.Add(new Feature { Scope = scope, Provider = provider });
                    }
            features.DoubleClick += delegate
            {
                if (features.SelectedItem != null)
                    CreateModule(((Feature)features.SelectedItem).Provider).OpenPage();
            };
            Form main = new Form { Text = "IIS Manager (stand-in)" };
            main.Controls.Add(features);
            Application.Run(main);
        }

        public static Module CreateModule(ConfigurationModuleProvider provider)
        {
            ModuleService service = (ModuleService)Activator.CreateInstance(provider.ServiceType, true);
            service.ManagementUnit = new ManagementUnit();
            // The definition names the client module's assembly with a public key token that cannot be
            // matched here, so the module is loaded by the assembly's simple name.
            string[] name = provider.GetModuleDefinition(new Context()).ClientModuleTypeName.Split(',');
            Module client = (Module)Activator.CreateInstance(Type.GetType(name[0] + "," + name[1], true));
            client.ServiceProxy = new ModuleServiceProxy(service);
            return client;
        }

        private class Context : IManagementContext { }

        private class Feature
        {
            public ManagementScope Scope;
            public ConfigurationModuleProvider Provider;

            public override string ToString() { return Scope + ": " + Provider.FriendlyName; }
        }
    }
}
