using System;
using System.Reflection;

namespace solnetro.snomtastic.systray.components
{
    /// <summary>
    /// The title, product, description and version the tray's assembly carries in its attributes.
    /// </summary>
    public class AssemblyInfo
    {
        private Assembly asm = Assembly.GetExecutingAssembly();

        public string AssemblyTitle
        {
            get { return ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute))).Title; }
        }

        public string AssemblyProduct
        {
            get { return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute))).Product; }
        }

        public string AssemblyDescription
        {
            get { return ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyDescriptionAttribute))).Description; }
        }

        public Version AssemblyVersion
        {
            get { return asm.GetName().Version; }
        }
    }
}
