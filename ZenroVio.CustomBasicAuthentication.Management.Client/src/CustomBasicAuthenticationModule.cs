using System.Windows.Forms;
using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Server;

namespace ZenroVio.CustomBasicAuthentication.Management
{
    /// <summary>
    /// Client half of the feature page: shows the stored settings in ConfigurationForm and sends them back
    /// to the service when the form is confirmed.
    /// </summary>
    public class CustomBasicAuthenticationModule : Module
    {
        public override void OpenPage()
        {
            using (ConfigurationForm form = new ConfigurationForm())
            {
                form.Values = (PropertyBag)ServiceProxy.Invoke("GetConfiguration");
                if (form.ShowDialog() == DialogResult.OK)
                    ServiceProxy.Invoke("SetConfiguration", form.Values);
            }
        }
    }
}
