/*
 * Edits five settings (realm, provider name, caching switch, cache duration and an SSL
 * requirement) through the controls built in InitializeComponent, and converts them to and from a
 * PropertyBag through Values. The caller fills Values before showing the form and reads it back
 * after OK sets the dialog result.
 */
using System;
using System.Windows.Forms;
using ZenroVio.CustomBasicAuthentication.Management.Properties;
using Microsoft.Web.Management;
using Microsoft.Web.Management.Server;

namespace ZenroVio
{
    public partial class ConfigurationForm : Form
    {
        public ConfigurationForm()
        {
            // Builds the controls; cache duration accepts only 1 to 60, starting at 1.
            InitializeComponent();
        }

        /// <summary>
        /// The settings shown, under the keys of the service's property bag.
        /// </summary>
        public PropertyBag Values
        {
            get
            {
                PropertyBag bag = new PropertyBag();
                bag.Add(1, _txtRealm.Text);
                bag.Add(2, _txtProviderName.Text);
                bag.Add(3, _chkEnableCaching.Checked);
                // The control holds a decimal; the cast gives the whole-number duration.
                bag.Add(4, (int)_udCacheDuration.Value);
                bag.Add(5, _chkRequireSSL.Checked);
                return bag;
            }
            set
            {
                // Each key must hold the type cast here, or the cast throws; a duration outside 1
                // to 60 makes the control throw.
                _txtRealm.Text = (string)value[1];
                _txtProviderName.Text = (string)value[2];
                _chkEnableCaching.Checked = (bool)value[3];
                _udCacheDuration.Value = (int)value[4];
                _chkRequireSSL.Checked = (bool)value[5];
            }
        }

        private void _btnOK_Click(object sender, EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes it and returns OK to
            // the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
