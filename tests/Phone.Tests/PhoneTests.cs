/*
 * Tests that call the site's phone pages with a phone's user agent and check both the XML replies
 * and the changes they make in the database. The constructor builds the fixtures each test needs:
 * three settings on the default configuration, a model configuration overriding one of them, two
 * firmware rows where the current one points at the target, a one-address subnet, a user with an
 * encrypted password and a phone knowing only its MAC, user and IP. Dispose removes the logged
 * events and the rows in dependency order. Actions the site sends to the phone are read from a
 * request log: tests count its lines before a call and check only the lines added after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using Xunit;

namespace Phone.Tests
{
    /// <summary>
    /// A phone's own requests to the site that scripts/start.sh starts (127.0.0.1:8080, Samba AD, the phone stand-in).
    /// Each test sets up a phone of user alice@example.test with its model, firmware, subnet and settings, and removes them.
    /// </summary>
    public class PhoneTests : IDisposable
    {
        private const string Site = "http://127.0.0.1:8080/";
        /// <summary>
        /// The phone pages take the model, firmware version and bootloader from this header, as the
        /// first test checks.
        /// </summary>
        private const string Agent = "Mozilla/4.0 (compatible; snom370-SIP 8.7.3.25 1.1.5-u)";
        private const string Reregister = "/line_login.htm?REREGISTER:1=Re-Register";
        /// <summary>
        /// The run folder lies four levels above the test binaries; the request log and firmware
        /// files live there.
        /// </summary>
        private static readonly string RunDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.run");

        /// <summary>
        /// An uppercase random suffix gives each test object its own 12-character MAC.
        /// </summary>
        private readonly string mac = "000413" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        private readonly PhoneController pc = new PhoneController();
        private readonly UserController uc = new UserController();
        private readonly ModelController mc = new ModelController();
        private readonly FirmwareController fc = new FirmwareController();
        private readonly SubnetController snc = new SubnetController();
        private readonly ConfigurationController cc = new ConfigurationController();
        private readonly SettingController sc = new SettingController();
        private readonly ConfigurationSettingController csc = new ConfigurationSettingController();
        private readonly Guid defaults, modelConfig, userSetting, secretSetting, hostSetting, model, target, current, subnet, user, phone;

        public PhoneTests()
        {
            var re = new RijndaelEnhanced();
            // The existing default configuration is used rather than a new one; its test settings
            // are removed again in Dispose.
            defaults = cc.SelectConfigurations().First(c => c.IsDefault && c.Name == "Default").ConfigurationId;
            modelConfig = cc.InsertConfiguration(new ConfigurationInfo("phone test model", "", false));
            // The value 1 comes back as the idx attribute of this setting in the settings XML.
            userSetting = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "phonetest_user", 1, false));
            // The true flag marks the value as secret; it is stored encrypted below and must come
            // back decrypted.
            secretSetting = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "phonetest_secret", 0, true));
            hostSetting = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "phonetest_host", 0, false));
            // The pattern removes the domain from {username}, leaving only the name before it.
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(defaults, userSetting, true, "!", "{username}", "@example\\.test$", ""));
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(defaults, secretSetting, true, "", re.Encrypt("s3cret"), "", ""));
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(defaults, hostSetting, true, "", "default.test", "", ""));
            // The model layer overrides the default host, so the effective value is
            // sip.example.test with source Model.
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(modelConfig, hostSetting, true, "", "sip.example.test", "", ""));
            model = mc.InsertModel(new ModelInfo { Name = "snom370-SIP", ErrorMessage = "Call the help desk", ConfigurationId = modelConfig });
            // The target firmware names a file based on this test's MAC, which the firmware test
            // writes into the run folder.
            target = fc.InsertFirmware(new FirmwareInfo(model, Guid.Empty, "8.7.5", "", "", Guid.Empty, true, mac + ".bin"));
            // Version and bootloader match the user agent, so this row is identified as current,
            // and it points at target as its upgrade.
            current = fc.InsertFirmware(new FirmwareInfo(model, Guid.Empty, "8.7.3.25", "", "1.1.5-u", target, true, ""));
            // Start and end are equal, so the subnet holds one address, the phone's own IP.
            subnet = snc.InsertSubnet(new SubnetInfo { IP = "127.0.0.1", Mask = "255.255.255.255", StartInt = 2130706433, EndInt = 2130706433 });
            user = uc.InsertUser(new UserInfo(Guid.Empty, "alice@example.test", re.Encrypt("Alice-Passw0rd"), DateTime.UtcNow, DateTime.MinValue, DateTime.UtcNow, DateTime.UtcNow, DateTime.MinValue));
            // The phone starts with empty ids and old created and updated dates, so the tests can
            // tell which fields a request fills in.
            phone = pc.InsertPhone(new PhoneInfo(mac, user, Guid.Empty, "127.0.0.1", Guid.Empty, "", "", Guid.Empty, "", Guid.Empty, "", "", "", DateTime.MinValue, false, 0, "", new DateTime(2000, 1, 1), new DateTime(2000, 1, 1)));
        }

        public void Dispose()
        {
            var ec = new EventLogController();
            // Events are matched by MAC suffix and null MACs are skipped to avoid a
            // NullReferenceException.
            foreach (EventLogInfo e in ec.SelectEventLogs().Where(e => e.MacAddress != null && e.MacAddress.EndsWith(mac)))
                ec.DeleteEventLog(e.EventLogId);
            pc.DeletePhone(phone);
            uc.DeleteUser(user);
            snc.DeleteSubnet(subnet);
            // The current firmware points at target, so it is deleted first.
            fc.DeleteFirmware(current);
            fc.DeleteFirmware(target);
            mc.DeleteModel(model);
            foreach (Guid s in new[] { userSetting, secretSetting, hostSetting })
            {
                csc.DeleteConfigurationSetting(defaults, s);
                csc.DeleteConfigurationSetting(modelConfig, s);
                sc.DeleteSetting(s);
            }
            cc.DeleteConfiguration(modelConfig);
        }

        private static byte[] Get(string url)
        {
            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.UserAgent] = Agent;
                return wc.DownloadData(Site + url);
            }
        }

        private static XElement Xml(string url)
        {
            // The body is parsed from memory, so a page reply that is not XML makes the test fail
            // here.
            return XDocument.Load(new MemoryStream(Get(url))).Root;
        }

        private static string[] PhoneRequests()
        {
            string log = Path.Combine(RunDir, "phone-requests.log");
            // A missing log counts as no requests, so counts taken before the first request start
            // at 0.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>
        /// Reads the phone, applies the optional change and writes it back; the returned object
        /// holds the changed values.
        /// </summary>
        private PhoneInfo Phone(Action<PhoneInfo> change = null)
        {
            PhoneInfo p = pc.SelectPhone(phone);
            if (change != null)
            {
                change(p);
                pc.UpdatePhone(p);
            }
            return p;
        }

        /// <summary>
        /// The site root is shared app configuration, so a caller that changes it must restore it,
        /// as the firmware test does in finally.
        /// </summary>
        private static void SetSiteRoot(string value)
        {
            var ac = new AppConfigController();
            AppConfigInfo root = ac.SelectAppConfigs().Single(a => a.Name == "siteRoot");
            root.Value = value;
            ac.UpdateAppConfig(root);
        }

        private string[] Events()
        {
            // Event dates are stored to the second, so the messages are sorted by text.
            return new EventLogController().SelectEventLogsByUser(user).Select(e => e.EventMessage).OrderBy(m => m).ToArray();
        }

        [Fact]
        public void PhoneRequestUpdatesAKnownPhoneAndPointsItAtItsSettings()
        {
            XElement files = Xml("phone/phone.aspx?mac=" + mac);
            // The file element points the phone at its settings page under the same site root.
            Assert.Equal(Site + "phone/settings.aspx?mac=" + mac, files.Element("file").Attribute("url").Value);
            PhoneInfo p = Phone();
            Assert.Equal(Agent, p.UserAgent);
            Assert.Equal(new[] { "snom370-SIP", "8.7.3.25", "1.1.5-u" }, new[] { p.Model, p.Firmware, p.BootLoader });
            Assert.Equal(new[] { model, current, subnet }, new[] { p.ModelId, p.FirmwareId, p.SubnetId });
            // UpdatedDate must have moved past the old date it was inserted with.
            Assert.True(p.UpdatedDate > new DateTime(2000, 1, 1));

            // A MAC no phone has gives an empty reply.
            Assert.Empty(Get("phone/phone.aspx?mac=FF" + mac));
        }

        [Fact]
        public void SettingsGiveTheEffectiveValuesLogTheRequestAndCopyPwdLastSet()
        {
            // Linking the model brings the model layer into play for the host setting.
            Phone(p => p.ModelId = model);
            XElement settings = Xml("phone/settings.aspx?mac=" + mac);
            // The settings carry the URL the phone must call when registration fails.
            Assert.Equal(Site + "phone/actions.aspx?action=reg_failed&mac=" + mac, (string)settings.Element("action_reg_failed"));
            Assert.Equal("on", (string)settings.Element("user_active"));
            Assert.Equal("alice", (string)settings.Element("phonetest_user"));
            Assert.Equal("1", (string)settings.Element("phonetest_user").Attribute("idx"));
            Assert.Equal("s3cret", (string)settings.Element("phonetest_secret"));
            Assert.Equal("sip.example.test", (string)settings.Element("phonetest_host"));
            Assert.Equal("Model", (string)settings.Element("phonetest_host").Attribute("source"));

            Assert.Equal(new[] { "Settings requested by phone." }, Events());
            object pwdLastSet = new adSecurity().GetUserByUPN("alice@example.test").Properties["pwdLastSet"][0];
            // The directory's pwdLastSet value is converted to a date and must match the stored
            // PasswordUpdateAD to within a second.
            Assert.InRange(common.GetDateFromLargeInteger(pwdLastSet) - uc.SelectUser(user).PasswordUpdateAD, TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void SettingsFailForAnUnknownPhoneAMissingPasswordOrAFailedRegistration()
        {
            // A failed settings request turns the user off, shows the given idle text, sets a
            // 60-second refresh, leaves out the test settings and logs the reason.
            Action<string, string> fails = (idleText, reason) =>
            {
                XElement settings = Xml("phone/settings.aspx?mac=" + mac);
                Assert.Equal("off", (string)settings.Element("user_active"));
                Assert.Equal(idleText, (string)settings.Element("user_idle_text"));
                Assert.Equal("60", (string)settings.Element("settings_refresh_timer"));
                Assert.Null(settings.Element("phonetest_user"));
                Assert.Contains("Settings Error: (" + reason + ")", Events());
            };
            Phone(p => p.ModelId = model);
            UserInfo u = uc.SelectUser(user);
            u.Password = "";
            uc.UpdateUser(u);
            // With no password the phone shows the model's error message.
            fails("Call the help desk", "Password is not set.");
            u.Password = new RijndaelEnhanced().Encrypt("Alice-Passw0rd");
            uc.UpdateUser(u);
            Phone(p => p.RegistrationFailed = true);
            // The password is restored first, so registration failure is the only reason left.
            fails("Call the help desk", "Registration failed.");
            Phone(p => p.UserId = Guid.Empty);
            XElement noUser = Xml("phone/settings.aspx?mac=" + mac);
            // Without a user the idle text is "ERROR" instead of the model's message.
            Assert.Equal("ERROR", (string)noUser.Element("user_idle_text"));

            Assert.Equal("off", (string)Xml("phone/settings.aspx?mac=FF" + mac).Element("user_active"));
        }

        [Fact]
        public void FirmwareGivesTheUpgradeTargetsFileWhichDownloads()
        {
            Phone(p => p.FirmwareId = current);
            // The file is written where the site serves firmware from, under the run folder.
            string file = Path.Combine(RunDir, "firmware", mac + ".bin");
            File.WriteAllText(file, "firmware " + mac);
            try
            {
                string url = (string)Xml("phone/firmware.aspx?mac=" + mac).Element("firmware");
                // The URL is built from the site root and the target firmware's file name.
                Assert.Equal(Site + "firmware/" + mac + ".bin", url);
                using (var wc = new WebClient())
                    Assert.Equal("firmware " + mac, wc.DownloadString(url));

                // A secure site root keeps the download secure.
                SetSiteRoot("https://127.0.0.1:8080/");
                // With an https site root the firmware URL uses https as well.
                Assert.Equal("https://127.0.0.1:8080/firmware/" + mac + ".bin", (string)Xml("phone/firmware.aspx?mac=" + mac).Element("firmware"));
            }
            finally
            {
                // The site root is restored even if an assertion fails, since other tests depend
                // on it.
                SetSiteRoot(Site);
                File.Delete(file);
            }
        }

        [Fact]
        public void ActionsLogOnClearsFailureRegFailedReregistersOthersAreLogged()
        {
            Phone(p => { p.RegistrationFailed = true; p.ReRegisterCount = 3; });
            Get("phone/actions.aspx?action=log_on&mac=" + mac);
            // log_on clears the failure flag and resets the re-register count to 0.
            Assert.Equal(new object[] { false, 0 }, new object[] { Phone().RegistrationFailed, Phone().ReRegisterCount });

            int seen = PhoneRequests().Length;
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            // reg_failed makes the site send the re-register request to the phone and raises the
            // count to 1.
            Assert.Contains("200 " + Reregister, PhoneRequests().Skip(seen));
            Assert.Equal(new object[] { false, 1 }, new object[] { Phone().RegistrationFailed, Phone().ReRegisterCount });

            Get("phone/actions.aspx?action=hook_off&mac=" + mac);
            // Events come back sorted by text, which gives this order, not the order they happened
            // in.
            Assert.Equal(new[] { "Action Event (hook_off)", "Action: Phone Log In", "Action: Registration Failed (First)" }, Events());
        }

        [Fact]
        public void RegFailedMarksALockedOutOrStaleAccountAndSendsNothing()
        {
            UserInfo u = uc.SelectUser(user);
            int seen = PhoneRequests().Length;
            // An old PasswordUpdate makes the account count as stale, so the failure is marked
            // without re-registering.
            u.PasswordUpdate = new DateTime(2000, 1, 1);
            uc.UpdateUser(u);
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            Assert.True(Phone().RegistrationFailed);
            Phone(p => p.RegistrationFailed = false);

            u.UserName = "carol@example.test";
            // A different account name with a fresh PasswordUpdate must also be marked and logged
            // as locked.
            u.PasswordUpdate = DateTime.UtcNow;
            uc.UpdateUser(u);
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            Assert.True(Phone().RegistrationFailed);
            Assert.Equal(2, Events().Count(e => e == "Action: Registration Failed (Account Locked)"));
            // Neither failure may have sent a re-register request to the phone.
            Assert.DoesNotContain(PhoneRequests().Skip(seen), l => l.Contains(Reregister));
        }

        [Fact]
        public void RegFailedRebootsAtMaxAttemptsAndWaitsOnceTheDelayHasPassed()
        {
            int seen = PhoneRequests().Length;
            // A count of 5 is the maximum per the test name, so this failure reboots the phone and
            // restarts the count at 1.
            Phone(p => { p.ReRegisterCount = 5; p.FirstFailedDate = DateTime.Now; });
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            Assert.Contains("200 /advanced.htm?reboot=reboot", PhoneRequests().Skip(seen));
            Assert.Equal(1, Phone().ReRegisterCount);

            // The first failure is just over 300 seconds old, so the delay has passed: the count
            // drops to 0 and a waiting event is logged.
            Phone(p => { p.ReRegisterCount = 2; p.FirstFailedDate = DateTime.Now.AddSeconds(-301); });
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            Assert.Equal(0, Phone().ReRegisterCount);
            Assert.Contains("Action: Registration Failed (waiting for delay period)", Events());

            // The next failure starts again.
            seen = PhoneRequests().Length;
            // After the wait the next failure re-registers again and counts 1.
            Get("phone/actions.aspx?action=reg_failed&mac=" + mac);
            Assert.Contains("200 " + Reregister, PhoneRequests().Skip(seen));
            Assert.Equal(1, Phone().ReRegisterCount);
        }
    }
}
