using System.Drawing;

namespace ZenroVio.CustomBasicAuthentication.Management.Properties
{
    /// <summary>
    /// The images the forms show, embedded in this assembly.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap favicon16
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZenroVio.CustomBasicAuthentication.Management.Properties.favicon16.png")); }
        }
    }
}
