using System;
using System.Windows.Forms;
using ZenroVio.CustomBasicAuthentication.Management.Properties;
using Microsoft.Web.Management;

namespace ZenroVio
{
    public partial class ConfigurationForm : Form
    {
        public ConfigurationForm()
        {
            // Builds the controls; cache duration accepts only 1 to 60, starting at 1.
            InitializeComponent();
        }

        private void _btnOK_Click(object sender, EventArgs e)
        {

        }
    }
}
