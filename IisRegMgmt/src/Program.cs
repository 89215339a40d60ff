/*
 * Loads the assembly named on the command line to get its full name, then adds the given name and
 * assembly-qualified type to the IIS administration configuration's moduleProviders and modules
 * sections and commits them.
 */
using Microsoft.Web.Administration;
using System;
using System.IO;
using System.Reflection;

namespace IisRegMgmt
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: IisRegMgmt [feature_name] [type_name] [assembly_to_register]");
            }
            else
            {
                Assembly typeAssembly;
                // A path without a backslash is resolved against the current directory, because
                // Assembly.LoadFile needs an absolute path.
                if (args[2].Contains("\\"))
                    typeAssembly = Assembly.LoadFile(args[2]);
                else
                    typeAssembly = Assembly.LoadFile(
                        Path.Combine(Environment.CurrentDirectory, args[2]));

                Console.WriteLine("Registering\n{0}, {1}", args[1], typeAssembly.FullName);
                RegisterAdministration(args[0], args[1], typeAssembly.FullName);
            }
        }

        private static void RegisterAdministration(
            string name,
            string type,
            string assembly)
        {
            var serverManager = new ServerManager();
            var config = serverManager.GetAdministrationConfiguration();

            var moduleProvidersSection = config.GetSection("moduleProviders");
            var moduleProvidersCollection = moduleProvidersSection.GetCollection();
            var providerAddElement = moduleProvidersCollection.CreateElement();
            providerAddElement.SetAttributeValue("name", name);
            providerAddElement.SetAttributeValue("type", type + ", " + assembly);
            moduleProvidersCollection.Add(providerAddElement);

            var modulesSection = config.GetSection("modules");
            var modulesCollection = modulesSection.GetCollection();
            var moduleAddElement = modulesCollection.CreateElement();
            // The modules entry reuses the provider name, tying it to the moduleProviders entry.
            moduleAddElement.SetAttributeValue("name", name);
            modulesCollection.Add(moduleAddElement);

            // Neither addition is saved until this commit writes both together.
            serverManager.CommitChanges();
        }
    }
}
