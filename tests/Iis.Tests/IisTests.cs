/*
 * Tests for the IIS registration tool and the CustomBasicAuthentication management module, each
 * run against a private configuration folder that IIS_CONFIG_DIR points to. The constructor
 * creates the folder and copies in the section schema before any test code runs, and Dispose
 * deletes it with everything written there. The registration tool runs in-process through its
 * entry point, and the module service is reached through a fresh proxy on each call, so every read
 * shows what was saved rather than cached state. Property bags are keyed by position starting at
 * 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Server;
using Xunit;
using ZenroVio;
using ZenroVio.CustomBasicAuthentication.Management;

namespace Iis.Tests
{
    // Each test works in a configuration folder of its own, holding the section's schema as IIS's schema folder would.
    public class IisTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test object keeps the tests from seeing each other's configuration
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N"));

        public IisTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "schema"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema", "CustomBasicAuthentication_schema.xml"),
                Path.Combine(_folder, "schema", "CustomBasicAuthentication_schema.xml"));
            // The variable is process-wide and is set before any configuration is read, so the
            // tool and the service write into this folder.
            Environment.SetEnvironmentVariable("IIS_CONFIG_DIR", _folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static void RunIisRegMgmt(params string[] args)
        {
            // The executable is loaded as an assembly and its Main is invoked with the argument
            // array wrapped in object[], since Invoke takes the parameter list; running in-process
            // lets it see the environment variable.
            Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IisRegMgmt.exe")).EntryPoint.Invoke(null, new object[] { args });
        }

        // The service as IIS Manager joins it: over a new management unit, i.e. as read after a restart.
        private static ModuleServiceProxy Service()
        {
            // Every call builds a new module, so values come back from the configuration files,
            // not from an earlier service object.
            return IisManager.Program.CreateModule(new CustomBasicAuthenticationModuleProvider()).ServiceProxy;
        }

        private static PropertyBag Bag(params object[] values)
        {
            // Keys run 1, 2, 3 in argument order, the layout the service's GetConfiguration result
            // is compared against.
            PropertyBag bag = new PropertyBag();
            for (int i = 0; i < values.Length; i++)
                bag.Add(i + 1, values[i]);
            return bag;
        }

        [Fact]
        public void IisRegMgmtRegistersProviderAndModule()
        {
            Assembly provider = typeof(CustomBasicAuthenticationModuleProvider).Assembly;
            // Three arguments: the section name, the provider type's full name and the assembly
            // path.
            RunIisRegMgmt("CustomBasicAuthentication", typeof(CustomBasicAuthenticationModuleProvider).FullName, provider.Location);

            XElement config = XDocument.Load(Path.Combine(_folder, "administration.config")).Root;
            XElement entry = config.Element("moduleProviders").Elements("add").Single();
            Assert.Equal("CustomBasicAuthentication", (string)entry.Attribute("name"));
            // The registered type is assembly-qualified although only the full name was passed, so
            // the tool resolves it from the assembly path.
            Assert.Equal(typeof(CustomBasicAuthenticationModuleProvider).AssemblyQualifiedName, (string)entry.Attribute("type"));
            Assert.Equal("CustomBasicAuthentication", (string)config.Element("modules").Elements("add").Single().Attribute("name"));
        }

        [Fact]
        public void IisRegMgmtPrintsUsageAndRegistersNothingForOtherArgumentCounts()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Two arguments instead of three must print usage only; Console.Out is restored in
            // finally so later tests keep writing to the real console.
            try { RunIisRegMgmt("CustomBasicAuthentication", "ZenroVio.Type"); }
            finally { Console.SetOut(console); }

            Assert.StartsWith("Usage: IisRegMgmt", output.ToString());
            Assert.False(File.Exists(Path.Combine(_folder, "administration.config")));
        }

        [Fact]
        public void ServiceStoresSectionInSiteConfiguration()
        {
            // The defaults: empty realm and provider, flag false, 15, and the last flag false.
            Assert.Equal(Bag("", "", false, 15, false), Service().Invoke("GetConfiguration"));

            // The third value is passed as the text "True" and comes back as the bool true below,
            // so text that parses as a bool is accepted.
            Service().Invoke("SetConfiguration", Bag("Intranet", "AspNetSqlMembershipProvider", "True", 30, true));
            Service().Invoke("SetEnabled", true);

            Assert.Equal(Bag("Intranet", "AspNetSqlMembershipProvider", true, 30, true), Service().Invoke("GetConfiguration"));
            Assert.Equal(Bag(true, false), Service().Invoke("GetEnabled"));
            // The realm is written into the site's web.config in the configuration folder.
            Assert.Contains("realm=\"Intranet\"", File.ReadAllText(Path.Combine(_folder, "web.config")));
        }

        [Fact]
        public void ServiceRefusesTextFlagAndSavesNothing()
        {
            Service().Invoke("SetConfiguration", Bag("Intranet", "Provider", false, 30, false));

            // "yes" does not parse as a bool, so the call throws FormatException.
            Assert.Throws<FormatException>(() => Service().Invoke("SetConfiguration", Bag("Other", "Provider", "yes", 45, false)));

            // The earlier values are unchanged, so the failed call saved none of its other values
            // either.
            Assert.Equal(Bag("Intranet", "Provider", false, 30, false), Service().Invoke("GetConfiguration"));
        }

        // Needs a display (xvfb-run).
        [Fact]
        public void ModuleSavesValuesConfirmedInForm()
        {
            // OpenPage shows the form modally and blocks, so the form is driven from a timer that
            // ticks on the same UI thread.
            var module = IisManager.Program.CreateModule(new CustomBasicAuthenticationModuleProvider());
            bool confirmed = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.OfType<ConfigurationForm>().FirstOrDefault();
                if (form == null)
                    return;
                // A second tick that still finds the form closes it, so the test cannot hang if OK
                // leaves the dialog open.
                if (confirmed)
                {
                    form.Close(); // OK did not close the dialog
                    return;
                }
                // The flag is set before the click so the next tick knows the values were already
                // entered.
                confirmed = true;
                form.Controls["_txtRealm"].Text = "Intranet";
                ((CheckBox)form.Controls["_chkEnableCaching"]).Checked = true;
                ((NumericUpDown)form.Controls["_udCacheDuration"]).Value = 45;
                ((Button)form.Controls["_btnOK"]).PerformClick();
            };
            timer.Start();
            module.OpenPage();
            timer.Dispose();

            // Only realm, caching flag and duration were changed; provider stays empty and the
            // last flag false.
            Assert.Equal(Bag("Intranet", "", true, 45, false), Service().Invoke("GetConfiguration"));
        }
    }
}
