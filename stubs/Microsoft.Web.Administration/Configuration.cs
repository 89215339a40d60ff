// Stand-in for Microsoft.Web.Administration (IIS's configuration library, not served by any registry).
// The configuration is kept in XML files in the folder that the environment variable IIS_CONFIG_DIR names:
// administration.config (moduleProviders and modules), web.config (the site's sections) and schema/*.xml,
// whose <sectionSchema name="..."><attribute name type defaultValue/> give each section attribute's type
// (bool, int, else string) and default, as IIS reads them from its schema folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ServerManager
    {
        private readonly string _folder = Environment.GetEnvironmentVariable("IIS_CONFIG_DIR")
            ?? throw new InvalidOperationException("IIS_CONFIG_DIR must name the configuration folder.");
        private readonly Dictionary<string, Configuration> _loaded = new Dictionary<string, Configuration>();

        public Configuration GetAdministrationConfiguration() { return Load("administration.config"); }

        public Configuration GetWebConfiguration() { return Load("web.config"); }

        private Configuration Load(string file)
        {
            Configuration config;
            if (!_loaded.TryGetValue(file, out config))
                _loaded[file] = config = new Configuration(Path.Combine(_folder, file), Path.Combine(_folder, "schema"));
            return config;
        }

        // Writes every configuration file this manager has opened.
        public void CommitChanges()
        {
            foreach (Configuration config in _loaded.Values)
                config.Save();
        }
    }

    public sealed class Configuration
    {
        private readonly string _path, _schemaFolder;
        private readonly XDocument _document;

        internal Configuration(string path, string schemaFolder)
        {
            _path = path;
            _schemaFolder = schemaFolder;
            _document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            return GetSection(sectionPath, typeof(ConfigurationSection));
        }

        // The section is the element at the path's names under <configuration>, created when missing.
        public ConfigurationSection GetSection(string sectionPath, Type type)
        {
            XElement element = _document.Root;
            foreach (string name in sectionPath.Split('/'))
            {
                XElement child = element.Element(name);
                if (child == null)
                    element.Add(child = new XElement(name));
                element = child;
            }
            ConfigurationSection section = (ConfigurationSection)Activator.CreateInstance(type);
            section.Element = element;
            if (Directory.Exists(_schemaFolder))
                foreach (string file in Directory.GetFiles(_schemaFolder, "*.xml"))
                    foreach (XElement schema in XDocument.Load(file).Root.Elements("sectionSchema"))
                        if ((string)schema.Attribute("name") == sectionPath)
                            foreach (XElement attribute in schema.Elements("attribute"))
                                section.Schema[(string)attribute.Attribute("name")] = attribute;
            return section;
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            _document.Save(_path);
        }
    }

    public class ConfigurationElement
    {
        internal XElement Element;
        internal readonly Dictionary<string, XElement> Schema = new Dictionary<string, XElement>();

        // Read with the schema's type, the schema's default standing in for a missing attribute.
        public object this[string attributeName]
        {
            get
            {
                XElement schema;
                Schema.TryGetValue(attributeName, out schema);
                string type = schema == null ? null : (string)schema.Attribute("type");
                string text = (string)Element.Attribute(attributeName)
                    ?? (schema == null ? null : (string)schema.Attribute("defaultValue"));
                if (type == "bool")
                    return text != null && System.Xml.XmlConvert.ToBoolean(text);
                if (type == "int")
                    return text == null ? 0 : System.Xml.XmlConvert.ToInt32(text);
                return text ?? "";
            }
            set { SetAttributeValue(attributeName, value); }
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value);
        }

        // lockItem="true" on the element locks it, as a parent level locks a section.
        public bool IsLocked
        {
            get { return (bool?)Element.Attribute("lockItem") == true; }
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection { Parent = Element };
        }
    }

    // The section's <add> elements.
    public sealed class ConfigurationElementCollection : IEnumerable<ConfigurationElement>
    {
        internal XElement Parent;

        public ConfigurationElement CreateElement()
        {
            return new ConfigurationElement { Element = new XElement("add") };
        }

        public void Add(ConfigurationElement element)
        {
            Parent.Add(element.Element);
        }

        public IEnumerator<ConfigurationElement> GetEnumerator()
        {
            return Parent.Elements("add").Select(e => new ConfigurationElement { Element = e }).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
