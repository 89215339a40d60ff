// Stores each plain secret given in the environment as SECRET_<AppConfig name> (http_pass, adPassword) into its
// AppConfig row, encrypted through the application's own RijndaelEnhanced with the pass phrase of the phone
// application's web.config. Run from the repository root by scripts/ad.sh and scripts/phone.sh with Mono's csharp.
// Mono ignores SetData("APP_CONFIG_FILE"), so the domain's configuration file is set on its own setup object.
using System.IO;
using System.Reflection;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
PropertyInfo noCopy = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
var setup = (AppDomainSetup)noCopy.GetValue(AppDomain.CurrentDomain);
setup.ConfigurationFile = Path.GetFullPath("solnetro.snomtastic/phone/web.config");
var crypt = new RijndaelEnhanced();
foreach (AppConfigInfo item in new AppConfigController().SelectAppConfigs())
{
    string plain = Environment.GetEnvironmentVariable("SECRET_" + item.Name);
    if (plain != null)
    {
        item.Value = crypt.Encrypt(plain);
        new AppConfigController().UpdateAppConfig(item);
    }
}
