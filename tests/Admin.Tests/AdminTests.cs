/*
 * Drives the admin site through the Site client the way a browser would, then checks the outcome
 * by reading the database directly through the data controllers, and for phone commands through a
 * request log. Each test creates the rows it needs with a per-instance tag, acts through the tree,
 * toolbar and grids, asserts on page text, form fields or stored rows, and deletes its rows in
 * finally blocks. Phone commands run asynchronously, so their checks count the log lines first and
 * then poll for new ones. The configuration named Default is shared by every test and must stay
 * the only default.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using Xunit;

namespace Admin.Tests
{
    /// <summary>
    /// The admin site's jobs, clicked through as a browser does against the hosts scripts/start.sh starts (the site
    /// on 127.0.0.1:8080, MariaDB, Samba AD with bob@example.test, the phone stand-in). Each test makes its own rows,
    /// named with a fresh tag, and removes them.
    /// </summary>
    public class AdminTests
    {
        private const string Reregister = "/line_login.htm?REREGISTER:1=Re-Register", Reboot = "/advanced.htm?reboot=reboot", Reset = "/advanced.htm?reset=reset";
        /// <summary>
        /// Resolved from the test binaries' folder four levels up, so it only works when the tests
        /// run from their usual build output under the repository.
        /// </summary>
        private static readonly string PhoneLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.run/phone-requests.log");

        /// <summary>
        /// Six hex digits from a hyphen-free GUID; xUnit builds a new instance per test, so each
        /// test gets its own tag. A six-character MAC prefix plus this tag gives a twelve-character
        /// address.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// Passwords and encrypted setting values are written and read back through this one
        /// instance, so Encrypt and Decrypt round-trip within a test.
        /// </summary>
        private readonly RijndaelEnhanced re = new RijndaelEnhanced();
        private readonly PhoneController pc = new PhoneController();
        private readonly UserController uc = new UserController();
        private readonly GroupController gc = new GroupController();
        private readonly ConfigurationController cc = new ConfigurationController();
        private readonly ConfigurationSettingController csc = new ConfigurationSettingController();
        private readonly SettingController sc = new SettingController();
        private readonly ModelController mc = new ModelController();
        private readonly FirmwareController fc = new FirmwareController();
        /// <summary>
        /// Filled once per instance; tests compare stored ConfigurationId values against it.
        /// </summary>
        private readonly Guid defaults;

        public AdminTests()
        {
            // First throws if no configuration is both default and named Default, so every test
            // fails at construction when one test leaves the default flag moved.
            defaults = cc.SelectConfigurations().First(c => c.IsDefault && c.Name == "Default").ConfigurationId;
        }

        private Guid NewPhone(string mac, Guid user)
        {
            // The loopback address and the "client" value match what the phone edit test sets by
            // hand on a phone added through the site before it sends commands.
            return pc.InsertPhone(new PhoneInfo(mac, user, Guid.Empty, "127.0.0.1", Guid.Empty, "", "", Guid.Empty, "", Guid.Empty, "", "", "", DateTime.MinValue, false, 0, "client", DateTime.UtcNow, DateTime.UtcNow));
        }

        private Guid NewUser(DateTime passwordUpdate)
        {
            // The passwordUpdate argument lets a test pick how old the password date looks; the
            // password is stored encrypted so the site can decrypt it.
            return uc.InsertUser(new UserInfo(Guid.Empty, "bob@example.test", re.Encrypt("Bob-Passw0rd"), passwordUpdate, DateTime.MinValue, DateTime.UtcNow, DateTime.UtcNow, DateTime.MinValue));
        }

        /// <summary>
        /// Callers take this count before acting, so only lines logged afterwards are searched.
        /// </summary>
        private static int PhoneRequests() { return File.ReadAllLines(PhoneLog).Length; }

        /// <summary>Waits for the phone stand-in to log path after the first seen requests (commands run on threads).</summary>
        private static void AssertPhoneGets(int seen, string path)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, looking for "200 " plus the path
            // among lines past seen.
            for (int i = 0; i < 100 && !File.ReadAllLines(PhoneLog).Skip(seen).Contains("200 " + path); i++) Thread.Sleep(100);
            // Repeats the search once more so a timeout fails with the log contents instead of
            // passing silently.
            Assert.Contains("200 " + path, File.ReadAllLines(PhoneLog).Skip(seen));
        }

        [Fact]
        public void Shell_TreeLoadsScreens_ToolbarRunsTheirActions_RebindAndAppConfig()
        {
            var site = new Site().Get();
            Assert.Contains("Re-Register Selected", site.Text);
            Assert.Contains("images/icons/phone.gif", site.Html);
            var subs = new SubcategoryController();
            // First throws if no category named Identity exists.
            Guid identity = new CategoryController().SelectCategories("Name Asc").First(c => c.Name == "Identity").CategoryId;
            Guid sub = subs.InsertSubcategory(new SubcategoryInfo { CategoryId = identity, Name = "Sub " + tag });
            try
            {
                // The subcategory was inserted after the page loaded, so the tree must not show it
                // until rebuilt.
                Assert.DoesNotContain("Sub " + tag, site.Text);
                // Image buttons post their click point as name.x and name.y; sending both is what
                // makes the rebind button count as clicked.
                site.Post("", "", "ibRebindTree.x", "1", "ibRebindTree.y", "1");
                Assert.Contains("Sub " + tag, site.Text);
                site.Node("Groups");
                Assert.Contains("Add Group", site.Text);
                site.Act("Add");
                Assert.Contains("Save Changes", site.Text);
                site.Post("lbAppConfig", "");
                Assert.Contains("Save Settings", site.Text);
            }
            finally { subs.DeleteSubcategory(sub); }
        }

        [Fact]
        public void Phones_QuickFilter_RebootAndReregisterReachTheSelectedPhones()
        {
            // The two MACs share the tag but differ in prefix, so a filter on one must drop the
            // other.
            string mac = "0004AD" + tag.ToUpper(), other = "0004AE" + tag.ToUpper();
            Guid phone = NewPhone(mac, Guid.Empty), second = NewPhone(other, Guid.Empty), added = Guid.Empty;
            try
            {
                var site = new Site().Get();
                Assert.Contains(other, site.Text);
                site.Post("ePhones$rgListItems", "Filter$MacAddress$" + mac);
                Assert.Contains(mac, site.Text);
                Assert.DoesNotContain(other, site.Text);
                // One count serves both commands: the re-register check also scans past the reboot
                // line, which is harmless because the paths differ.
                int seen = PhoneRequests();
                site.Act("Reboot", "ePhones$rgListItems", site.Row(mac));
                AssertPhoneGets(seen, Reboot);
                site.Act("Register", "ePhones$rgListItems", site.Row(mac));
                AssertPhoneGets(seen, Reregister);

                // a phone added meanwhile, listed before the selected one, at an address no phone answers
                added = NewPhone("0004AC" + tag.ToUpper(), Guid.Empty);
                PhoneInfo p = pc.SelectPhone(added);
                p.IpAddress = "127.0.0.2";
                pc.UpdatePhone(p);
                // Counted again so the earlier reboot line cannot satisfy the next check.
                seen = PhoneRequests();
                site.Act("Reboot", "ePhones$rgListItems", site.Row(mac));
                AssertPhoneGets(seen, Reboot);
            }
            finally { pc.DeletePhone(phone); pc.DeletePhone(second); pc.DeletePhone(added); }
        }

        [Fact]
        public void Phone_AddWithMacUserAndConfiguration_EditCommandsSettingsAndDelete()
        {
            string mac = "0004AF" + tag.ToUpper();
            Guid user = NewUser(DateTime.UtcNow);
            try
            {
                var site = new Site().Get().Act("Add");
                // Option looks up the value of the dropdown entry whose text matches, so the test
                // picks the user and configuration as a browser would.
                site.Act("Save", "ePhone$txtMacAddress", mac, "ePhone$ddUsers", site.Option("ePhone$ddUsers", "bob@example.test"),
                    "ePhone$ddConfiguration", site.Option("ePhone$ddConfiguration", "Default"));
                PhoneInfo p = pc.SelectPhoneByMacAddress(mac);
                Assert.Equal(user, p.UserId);
                Assert.Equal(defaults, p.ConfigurationId);
                // A phone added through the site gets neither address nor client value; these make
                // the later commands reach the request log.
                p.IpAddress = "127.0.0.1";
                p.HttpClientPass = "client";
                pc.UpdatePhone(p);

                site.Post("ePhones$rgListItems", "Edit$" + site.Row(mac));
                // The link sits inside window.open with quotes HTML-encoded as &#39;, so the
                // capture stops at the next ampersand.
                string link = System.Text.RegularExpressions.Regex.Match(site.Html, "window.open\\(&#39;([^&]*)&#39;").Groups[1].Value;
                // Resolving against the page address turns the relative link into the absolute
                // settings page for this MAC.
                Assert.Equal("http://127.0.0.1:8080/phone/settings.aspx?mac=" + mac, new Uri(new Uri(Site.Root + "_default.aspx"), link).ToString());
                site.Act("Save", "ePhone$txtSerialNumber", "SN" + tag);
                Assert.Equal("SN" + tag, pc.SelectPhone(p.PhoneId).SerialNumber);

                // One count covers register, reboot and reset; each check scans every line logged
                // after it.
                int seen = PhoneRequests();
                site.Post("ePhones$rgListItems", "Edit$" + site.Row(mac)).Act("Register");
                AssertPhoneGets(seen, Reregister);
                site.Act("Reboot");
                AssertPhoneGets(seen, Reboot);
                site.Post("ePhones$rgListItems", "Edit$" + site.Row(mac)).Act("Reset");
                AssertPhoneGets(seen, Reset);
                // Besides the reset request, the reset command must blank the stored client value.
                Assert.Equal("", pc.SelectPhone(p.PhoneId).HttpClientPass);

                site.Post("ePhones$rgListItems", "Edit$" + site.Row(mac)).Act("Config");
                // The Config screen heading names the phone and its user in parentheses.
                Assert.Contains("Phone - " + mac + " ( bob@example.test )", site.Text);
                p = pc.SelectPhone(p.PhoneId);
                // The phone is pointed at a fresh configuration that is then deleted, and its user
                // deleted too, so Return and Delete must still work when both references are gone.
                p.ConfigurationId = cc.InsertConfiguration(new ConfigurationInfo("Config " + tag, "", false));
                pc.UpdatePhone(p);
                cc.DeleteConfiguration(p.ConfigurationId);
                uc.DeleteUser(user);
                site.Act("Return").Act("Delete");
                Assert.Null(pc.SelectPhone(p.PhoneId));
            }
            finally
            {
                // Removes any phone left for the user, since the phone id is only known if saving
                // went through.
                foreach (PhoneInfo x in pc.SelectPhones().Where(x => x.UserId == user)) pc.DeletePhone(x.PhoneId);
                uc.DeleteUser(user);
            }
        }

        [Fact]
        public void ShowConfig_MergedSettingsWithSourceLayer_Sorted_RowOpensThatPhone()
        {
            string mac = "0004B0" + tag.ToUpper();
            Guid config = cc.InsertConfiguration(new ConfigurationInfo("Phone " + tag, "", false));
            Guid a = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "a_" + tag, 0, false));
            Guid b = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "b_" + tag, 0, true));
            // Setting a lives in the default layer with a value template; setting b, marked
            // encrypted, lives in the phone's own configuration.
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(defaults, a, true, "", "{username}", "", ""));
            csc.InsertConfigurationSetting(new ConfigurationSettingInfo(config, b, true, "", re.Encrypt("s3cret"), "", ""));
            Guid user = NewUser(DateTime.UtcNow), phone = NewPhone(mac, user);
            try
            {
                PhoneInfo p = pc.SelectPhone(phone);
                p.ConfigurationId = config;
                pc.UpdatePhone(p);
                var site = new Site().Get();
                site.Post("ePhones$rgListItems", "Edit$" + site.Row(mac)).Act("Config");
                // The merged row for a shows the setting name, the template filled with the user's
                // name, then Default as both the source layer and its configuration name.
                Assert.Contains("a_" + tag + " bob@example.test Default Default", site.Text);
                // The encrypted value must show as eight asterisks, never decrypted, and its layer
                // reads Phone with the configuration's name.
                Assert.Contains("b_" + tag + " ******** Phone Phone " + tag, site.Text);
                // Row returns the row index as text; the first sort puts a before b.
                site.Post("eShowConfig$rgListItems", "Sort$Setting");
                Assert.True(int.Parse(site.Row("a_" + tag)) < int.Parse(site.Row("b_" + tag)));
                // Posting the same sort again reverses the order, so a now comes after b.
                site.Post("eShowConfig$rgListItems", "Sort$Setting");
                Assert.True(int.Parse(site.Row("a_" + tag)) > int.Parse(site.Row("b_" + tag)));
                // Row 0 opens the phone behind the merged view; the edit form's hidden id must be
                // that phone.
                site.Post("eShowConfig$rgListItems", "Edit$0");
                Assert.Equal(phone.ToString(), site.Form()["ePhone$hfItemId"]);
            }
            finally
            {
                pc.DeletePhone(phone);
                uc.DeleteUser(user);
                csc.DeleteConfigurationSetting(defaults, a);
                csc.DeleteConfigurationSetting(config, b);
                sc.DeleteSetting(a);
                sc.DeleteSetting(b);
                cc.DeleteConfiguration(config);
            }
        }

        [Fact]
        public void Users_AddFromDirectoryWithGroupAndPassword_EditDelete()
        {
            Guid group = gc.InsertGroup(new GroupInfo(Guid.Empty, "Group " + tag));
            try
            {
                var site = new Site().Get().Node("Users").Act("Add");
                // The user dropdown is filled from the directory, so accounts with no database row
                // are offered too.
                Assert.Contains("alice@example.test", site.Html);
                site.Act("Save", "eUser$ddUser", site.Option("eUser$ddUser", "bob@example.test"), "eUser$ddGroups", site.Option("eUser$ddGroups", "Group " + tag), "eUser$txtPassword", "Bob-Passw0rd");
                // The group is new, so the only user in it is the one just saved.
                UserInfo u = uc.SelectUsers().Single(x => x.GroupId == group);
                Assert.Equal("bob@example.test", u.UserName);
                // The typed password is stored encrypted and decrypts back to the same text.
                Assert.Equal("Bob-Passw0rd", re.Decrypt(u.Password));
                // A second user joins the group after the list loaded, so editing by row must
                // still open the first user, checked through the hidden id.
                uc.InsertUser(new UserInfo(group, "alice@example.test", "", DateTime.MinValue, DateTime.MinValue, DateTime.UtcNow, DateTime.UtcNow, DateTime.MinValue));
                site.Act("Edit", "eUsers$rgListItems", site.Row("bob@example.test"));
                Assert.Equal(u.UserId.ToString(), site.Form()["eUser$hfItemId"]);
                site.Act("Save", "eUser$txtPassword", "New-Passw0rd");
                Assert.Equal("New-Passw0rd", re.Decrypt(uc.SelectUser(u.UserId).Password));
                site.Act("Edit", "eUsers$rgListItems", site.Row("bob@example.test")).Act("Delete");
                Assert.Null(uc.SelectUser(u.UserId));
            }
            finally
            {
                foreach (UserInfo u in uc.SelectUsers().Where(x => x.GroupId == group)) uc.DeleteUser(u.UserId);
                gc.DeleteGroup(group);
            }
        }

        [Fact]
        public void User_ChangedPasswordNoLongerReadsLockedOut_NewUserWithoutPasswordHasNoPasswordDate()
        {
            // An old password date makes the directory check report the account as locked out.
            Guid user = NewUser(new DateTime(2000, 1, 1));
            Guid group = gc.InsertGroup(new GroupInfo(Guid.Empty, "Group " + tag));
            try
            {
                Assert.True(new adSecurity().accountlockedOut("bob@example.test", uc.SelectUser(user).PasswordUpdate));
                var site = new Site().Get().Node("Users");
                site.Act("Edit", "eUsers$rgListItems", site.Row("bob@example.test")).Act("Save", "eUser$txtPassword", "Bob-Passw0rd");
                // Saving a password through the site must refresh the stored date so the same
                // check now passes.
                Assert.False(new adSecurity().accountlockedOut("bob@example.test", uc.SelectUser(user).PasswordUpdate));

                site.Act("Add");
                site.Act("Save", "eUser$ddUser", site.Option("eUser$ddUser", "bob@example.test"), "eUser$ddGroups", site.Option("eUser$ddGroups", "Group " + tag));
                // The original user has no group, so the extra id check only guards the lookup; a
                // user saved without a password keeps the minimum date.
                Assert.Equal(DateTime.MinValue, uc.SelectUsers().Single(x => x.GroupId == group && x.UserId != user).PasswordUpdate);
            }
            finally
            {
                foreach (UserInfo u in uc.SelectUsers().Where(x => x.GroupId == group)) uc.DeleteUser(u.UserId);
                uc.DeleteUser(user);
                gc.DeleteGroup(group);
            }
        }

        [Fact]
        public void Groups_AddNeedsName_EditAndDelete()
        {
            string name = "Group " + tag;
            // Saving with no name must show the required-field message instead of storing a group.
            var site = new Site().Get().Node("Groups").Act("Add").Act("Save");
            Assert.Contains("A name is required", site.Html);
            site.Act("Save", "eGroup$txtName", name, "eGroup$ddConfiguration", site.Option("eGroup$ddConfiguration", "Default"));
            GroupInfo g = gc.SelectGroups().Single(x => x.Name == name);
            try
            {
                Assert.Equal(defaults, g.ConfigurationId);
                // The group is left pointing at a configuration that no longer exists; the edit
                // page must still load.
                g.ConfigurationId = cc.InsertConfiguration(new ConfigurationInfo("Config " + tag, "", false));
                gc.UpdateGroup(g);
                cc.DeleteConfiguration(g.ConfigurationId);
                site.Post("eGroups$rgListItems", "Edit$" + site.Row(name));
                Assert.Contains("delete this group", site.Html);
                // "0" is the dropdown's none entry, which must store an empty configuration.
                site.Act("Save", "eGroup$txtName", name + "x", "eGroup$ddConfiguration", "0");
                Assert.Equal(Guid.Empty, gc.SelectGroup(g.GroupId).ConfigurationId);
                // A group reusing the original name must survive deleting the renamed one.
                Guid added = gc.InsertGroup(new GroupInfo(Guid.Empty, name));
                site.Act("Delete", "eGroups$rgListItems", site.Row(name + "x"));
                Assert.Null(gc.SelectGroup(g.GroupId));
                Assert.NotNull(gc.SelectGroup(added));
            }
            finally { foreach (GroupInfo x in gc.SelectGroups().Where(x => x.Name.StartsWith(name))) gc.DeleteGroup(x.GroupId); }
        }

        [Fact]
        public void Subnets_MaskListFollowsAddressClass_RangeFollowsMask_SaveEditDelete()
        {
            var site = new Site().Get().Node("Subnets").Act("Add");
            site.Post("eSubnet$txtIP", "", "eSubnet$txtIP", "10.1.2.3");
            Assert.Equal("0", site.Option("eSubnet$ddMasks", "255.0.0.0"));
            Assert.Contains("[10.0.0.1] Last address [10.255.255.254]", site.Text);
            site.Post("eSubnet$txtIP", "", "eSubnet$txtIP", "192.168.1.77");
            Assert.Equal("0", site.Option("eSubnet$ddMasks", "255.255.255.0"));
            Assert.Equal("", site.Option("eSubnet$ddMasks", "255.0.0.0"));
            site.Post("eSubnet$ddMasks", "", "eSubnet$ddMasks", site.Option("eSubnet$ddMasks", "255.255.255.224"));
            Assert.Contains("[192.168.1.65] Last address [192.168.1.94]", site.Text);
            site.Act("Save", "eSubnet$ddConfigurations", site.Option("eSubnet$ddConfigurations", "Default"));
            var subnets = new SubnetController();
            SubnetInfo s = subnets.SelectSubnets().Single(x => x.IP == "192.168.1.77");
            // The same mask two blocks lower: 65 minus 64 is 1 and 94 minus 64 is 30, a separate
            // subnet that deleting the first must leave alone.
            Guid added = subnets.InsertSubnet(new SubnetInfo { IP = "192.168.1.1", Mask = s.Mask, StartIP = "192.168.1.1", EndIP = "192.168.1.30", StartInt = s.StartInt - 64, EndInt = s.EndInt - 64 });
            try
            {
                Assert.Equal(new[] { "255.255.255.224", "192.168.1.65", "192.168.1.94" }, new[] { s.Mask, s.StartIP, s.EndIP });
                Assert.Equal(defaults, s.ConfigurationId);
                site.Post("eSubnets$rgListItems", "Edit$" + site.Row("192.168.1.77")).Act("Delete");
                Assert.Null(subnets.SelectSubnet(s.SubnetId));
                Assert.NotNull(subnets.SelectSubnet(added));
            }
            finally { subnets.DeleteSubnet(s.SubnetId); subnets.DeleteSubnet(added); }
        }

        [Fact]
        public void Models_NoneClearsConfiguration_DeletingModelDeletesItsFirmware()
        {
            string name = "Model " + tag;
            var site = new Site().Get().Node("Models").Act("Add");
            site.Act("Save", "eModel$txtName", name, "eModel$ddConfiguration", site.Option("eModel$ddConfiguration", "Default"));
            ModelInfo m = mc.SelectModels().Single(x => x.Name == name);
            // Firmware tied to the model, to show that deleting the model removes it.
            Guid firmware = fc.InsertFirmware(new FirmwareInfo(m.ModelId, Guid.Empty, "v" + tag, "", "", Guid.Empty, false, ""));
            Guid added = mc.InsertModel(new ModelInfo { Name = "A model " + tag, ErrorMessage = "" });
            try
            {
                Assert.Equal(defaults, m.ConfigurationId);
                // Saving "0" in the configuration dropdown must clear the model's configuration.
                site.Act("Edit", "eModels$rgListItems", site.Row(name)).Act("Save", "eModel$ddConfiguration", "0");
                Assert.Equal(Guid.Empty, mc.SelectModel(m.ModelId).ConfigurationId);
                site.Post("eModels$rgListItems", "Edit$" + site.Row(name)).Act("Delete");
                Assert.Null(mc.SelectModel(m.ModelId));
                Assert.Null(fc.SelectFirmware(firmware));
            }
            finally { fc.DeleteFirmware(firmware); mc.DeleteModel(m.ModelId); mc.DeleteModel(added); }
        }

        [Fact]
        public void Firmware_UploadThroughWindow_PickFileAndUpgradeTarget_EditDelete()
        {
            string file = "admin-" + tag + ".bin";
            // The last byte comes from the tag, so each run's file differs from leftovers.
            byte[] content = { 1, 2, 3, (byte)tag[0] };
            Guid model = mc.InsertModel(new ModelInfo { Name = "Model " + tag, ErrorMessage = "" });
            try
            {
                // The upload must keep the file name unchanged, and the site must then serve the
                // same bytes.
                Assert.Equal(file, Site.Upload(file, content));
                Assert.Equal(content, new WebClient().DownloadData("http://127.0.0.1:8080/firmware/" + file));
                var site = new Site().Get().Node("Models");
                site.Act("Edit", "eModels$rgListItems", site.Row("Model " + tag)).Act("Add").Act("Save", "eFirmware$txtVersion", "1-" + tag);
                // Fills the hidden uploaded-file field and posts the ibUpdateFiles image button,
                // after which the file list shows the file in brackets.
                site.Act("Add").Post("", "", "eFirmware$hfFileUploaded", file, "eFirmware$ibUpdateFiles.x", "0", "eFirmware$ibUpdateFiles.y", "0");
                Assert.Contains("[" + file + "]", site.Text);
                // Version 2 is saved with the uploaded file and version 1 chosen as its upgrade
                // target.
                site.Act("Save", "eFirmware$txtVersion", "2-" + tag, "eFirmware$ddFirmware", site.Option("eFirmware$ddFirmware", "1-" + tag));
                FirmwareInfo[] fw = fc.SelectFirmwaresByModel(model, "Version ASC").ToArray();
                // Ordinal sorting puts "1-" before "2-", so fw[1] is the second save.
                Assert.Equal(new[] { "1-" + tag, "2-" + tag }, fw.Select(f => f.Version));
                Assert.Equal(file, fw[1].FileUrl);
                Assert.Equal(fw[0].FirmwareId, fw[1].UpgardeTo);
                site.Node("Firmware");
                // "1z-" sorts between "1-" and "2-", since '-' comes before 'z', shifting the
                // rows; editing by row must still open version 2.
                fc.InsertFirmware(new FirmwareInfo(model, Guid.Empty, "1z-" + tag, "", "", Guid.Empty, false, ""));
                site.Post("eFirmwares$rgListItems", "EditItem$" + site.Row("2-" + tag));
                Assert.Contains("Firmware - 2-" + tag, site.Text);
                site.Act("Delete");
                Assert.Null(fc.SelectFirmware(fw[1].FirmwareId));
            }
            finally
            {
                foreach (FirmwareInfo f in fc.SelectFirmwaresByModel(model)) fc.DeleteFirmware(f.FirmwareId);
                mc.DeleteModel(model);
                // Removes the uploaded file from the site's firmware folder.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.run/firmware", file));
            }
        }

        [Fact]
        public void Configurations_AddCopyWithSettings_OneDefault_Delete()
        {
            string name = "Config " + tag;
            Guid setting = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "s_" + tag, 0, false));
            var site = new Site().Get().Node("Configurations").Act("Add").Act("Save", "eConfiguration$txtName", name);
            Guid config = cc.SelectConfigurations().Single(c => c.Name == name).ConfigurationId, copy = Guid.Empty;
            Guid added = cc.InsertConfiguration(new ConfigurationInfo("A config " + tag, "", false));
            try
            {
                csc.InsertConfigurationSetting(new ConfigurationSettingInfo(config, setting, true, "", "v" + tag, "", ""));
                // Copying must create a configuration named with " copy" appended that carries the
                // same setting values.
                site.Act("Copy", "eConfigurations$rgListItems", site.Row(name));
                copy = cc.SelectConfigurations().Single(c => c.Name == name + " copy").ConfigurationId;
                Assert.Equal("v" + tag, csc.SelectConfigurationSetting(copy, setting).Value);
                site.Act("Edit", "eConfigurations$rgListItems", site.Row(name + " copy"));
                // The edit screen for a configuration offers a delete confirmation.
                Assert.Contains("delete this configuration", site.Html);
                site.Act("Delete");
                Assert.Null(cc.SelectConfiguration(copy));
                try
                {
                    // A posted checkbox sends "on"; saving this one as default must clear the flag
                    // everywhere else.
                    site.Act("Edit", "eConfigurations$rgListItems", site.Row(name)).Act("Save", "eConfiguration$chkIsDefault", "on");
                    // Exactly one default must remain, and it must be the new one.
                    Assert.Equal(new[] { config }, cc.SelectConfigurations().Where(c => c.IsDefault).Select(c => c.ConfigurationId));
                }
                finally
                {
                    // Restores Default as the only default, since every test's constructor looks
                    // it up.
                    ConfigurationInfo d = cc.SelectConfiguration(defaults), c = cc.SelectConfiguration(config);
                    d.IsDefault = true;
                    c.IsDefault = false;
                    cc.UpdateConfiguration(d);
                    cc.UpdateConfiguration(c);
                }
            }
            finally
            {
                // The copy id stays empty if copying failed; the deletes still run for it.
                foreach (Guid c in new[] { config, copy, added }) { csc.DeleteConfigurationSetting(c, setting); cc.DeleteConfiguration(c); }
                sc.DeleteSetting(setting);
            }
        }

        [Fact]
        public void ConfigurationSettings_SetPlainAndEncryptedValues_Clear()
        {
            Guid config = cc.InsertConfiguration(new ConfigurationInfo("Config " + tag, "", false));
            Guid plain = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "p_" + tag, 0, false));
            Guid secret = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "e_" + tag, 0, true)), added = Guid.Empty;
            try
            {
                var site = new Site().Get().Node("Configurations");
                site.Act("Settings", "eConfigurations$rgListItems", site.Row("Config " + tag));
                // A setting added after the list loaded, ahead of p_ in name order, so editing by
                // row must still find p_.
                added = sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "a_" + tag, 0, false));
                site.Act("Edit", "eConfigurationSettings$rgListItems", site.Row("p_" + tag));
                // "!" is picked by its dropdown text; value, active flag and permission must all
                // be stored as posted.
                site.Act("Save", "eConfigurationSetting$txtValue", "v1", "eConfigurationSetting$chkActive", "on", "eConfigurationSetting$ddPermissionFlag", site.Option("eConfigurationSetting$ddPermissionFlag", "!"));
                ConfigurationSettingInfo v = csc.SelectConfigurationSetting(config, plain);
                Assert.Equal(new object[] { "v1", true, "!" }, new object[] { v.Value, v.Active, v.PermissionFlag });
                site.Post("eConfigurationSettings$rgListItems", "Edit$" + site.Row("e_" + tag)).Act("Save", "eConfigurationSetting$txtValue", "s3cret");
                string stored = csc.SelectConfigurationSetting(config, secret).Value;
                // An encrypted setting's value is stored as ciphertext that decrypts to what was
                // typed.
                Assert.Equal("s3cret", re.Decrypt(stored));
                site.Post("eConfigurationSettings$rgListItems", "Edit$" + site.Row("e_" + tag));
                // The edit form must not put the stored ciphertext into the page.
                Assert.DoesNotContain(stored, site.Html);
                // Saving with the value left blank must keep the stored ciphertext unchanged.
                site.Act("Save");
                Assert.Equal(stored, csc.SelectConfigurationSetting(config, secret).Value);
                // Clear must remove the configuration's row for the setting, not just blank its
                // value.
                site.Act("Clear", "eConfigurationSettings$rgListItems", site.Row("p_" + tag));
                Assert.Null(csc.SelectConfigurationSetting(config, plain));
            }
            finally
            {
                foreach (Guid s in new[] { plain, secret, added }) { csc.DeleteConfigurationSetting(config, s); sc.DeleteSetting(s); }
                cc.DeleteConfiguration(config);
            }
        }

        [Fact]
        public void Settings_ListedByCategoryAndSubcategoryFromTree_AddEditDelete()
        {
            var subs = new SubcategoryController();
            Guid identity = new CategoryController().SelectCategories("Name Asc").First(c => c.Name == "Identity").CategoryId;
            Guid sub = subs.InsertSubcategory(new SubcategoryInfo { CategoryId = identity, Name = "Sub " + tag });
            try
            {
                var site = new Site().Get().Node("Sub " + tag).Act("Add");
                // Changing the category posts back so the subcategory list fills for that
                // category.
                site.Post("eSetting$ddCategory", "", "eSetting$ddCategory", site.Option("eSetting$ddCategory", "Identity"));
                site.Act("Save", "eSetting$txtName", "n_" + tag, "eSetting$txtIndex", "4", "eSetting$chkEncrypted", "on", "eSetting$ddSubCategory", site.Option("eSetting$ddSubCategory", "Sub " + tag));
                SettingInfo s = sc.SelectSettingsBySubcategory(sub).Single();
                // Name, index, encrypted flag and category must be stored as entered.
                Assert.Equal(new object[] { "n_" + tag, 4, true, identity }, new object[] { s.Name, s.SettingIndex, s.Encrypted, s.CategoryId });
                // The setting shows under its category node and not under an unrelated one.
                Assert.Contains("n_" + tag, site.Node("Identity").Text);
                Assert.DoesNotContain("n_" + tag, site.Node("Line").Text);
                site.Node("Sub " + tag);
                // Sorts ahead of n_ and shifts its row before the edit.
                sc.InsertSetting(new SettingInfo(identity, sub, "a_" + tag, 0, false));
                site.Post("eSettings$rgListItems", "Edit$" + site.Row("n_" + tag)).Act("Save", "eSetting$txtName", "m_" + tag);
                Assert.Equal("m_" + tag, sc.SelectSetting(s.SettingId).Name);
                site.Node("Sub " + tag).Act("Delete", "eSettings$rgListItems", site.Row("m_" + tag));
                Assert.Null(sc.SelectSetting(s.SettingId));
            }
            finally
            {
                foreach (SettingInfo s in sc.SelectSettingsBySubcategory(sub)) sc.DeleteSetting(s.SettingId);
                subs.DeleteSubcategory(sub);
            }
        }

        [Fact]
        public void EventLog_DetailsJumpsToUserAndPhone_Clear()
        {
            string mac = "0004B1" + tag.ToUpper(), message = "Admin test " + tag;
            Guid user = NewUser(DateTime.UtcNow), phone = NewPhone(mac, user);
            var events = new EventLogController();
            try
            {
                // One event written the way the site logs it, linked to the new phone and user.
                new EventLog().LogEvent(phone, user, mac, "127.0.0.1", "snom", "Admin test", message, "Information");
                var site = new Site().Get().Node("Event Log");
                // A second event with the same message but a later time and another MAC; the
                // details expected below belong to the first one.
                events.InsertEventLog(new EventLogInfo(phone, user, "0004B2" + tag.ToUpper(), "127.0.0.1", "snom", "Admin test", message, "Information", DateTime.UtcNow.AddMinutes(1)));
                site.Act("Details", "eEventLog$rgListItems", site.Row(message));
                Assert.Contains("[" + mac + "]", site.Text);
                Assert.Contains("[bob@example.test]", site.Text);
                // The Phone button on the details screen must open that phone.
                Assert.Contains("Phone - " + mac, site.Act("Phone").Text);
                site.Node("Event Log").Post("eEventLog$rgListItems", "Edit$" + site.Row(message)).Act("User");
                Assert.Contains("User - bob@example.test", site.Text);
                // The grid's own User button must reach the same screen as details then User.
                site.Node("Event Log").Act("User", "eEventLog$rgListItems", site.Row(message));
                Assert.Contains("User - bob@example.test", site.Text);
                site.Node("Event Log").Act("Clear");
                // Clearing removes every event with this message.
                Assert.DoesNotContain(events.SelectEventLogs(), e => e.EventMessage == message);
            }
            finally
            {
                foreach (EventLogInfo e in events.SelectEventLogs().Where(e => e.EventMessage == message)) events.DeleteEventLog(e.EventLogId);
                pc.DeletePhone(phone);
                uc.DeleteUser(user);
            }
        }

        [Fact]
        public void AppConfig_LoadsTheValues_SaveStoresThemWithPasswordsEncryptedOnce()
        {
            var controller = new AppConfigController();
            // Reads the stored rows afresh each call, so values saved by the site are seen.
            Func<string, AppConfigInfo> item = name => controller.SelectAppConfigs().Single(i => i.Name == name);
            // Kept so the changed log hours can be restored.
            AppConfigInfo logHours = item("logHours");
            // Plain passwords are recovered so the save can post them back unchanged.
            string httpPass = re.Decrypt(item("http_pass").Value), adPass = re.Decrypt(item("adPassword").Value);
            try
            {
                var site = new Site().Get().Post("lbAppConfig", "");
                foreach (string name in new[] { "adRoot", "adFilter", "adLogin", "siteRoot", "http_user", "failModeDelay", "MaxRegAttempts", "logHours", "Domain", "OcsServer", "Transport" })
                    Assert.Contains("[" + item(name).Value + "]", site.Text);
                // A browser only posts a checked checkbox, so the key is present exactly when the
                // setting reads True.
                Assert.Equal(item("enableErrorMode").Value == "True", site.Form().ContainsKey("eAppConfig$chkEnableErrorMode"));
                site.Act("Save", "eAppConfig$txtHttp_Pass", httpPass, "eAppConfig$txtAdPassword", adPass, "eAppConfig$txtLogHours", "25");
                string stored = item("http_pass").Value;
                // Both passwords must be stored encrypted and decrypt to the posted text, with log
                // hours set to 25.
                Assert.Equal(new[] { httpPass, adPass, "25" }, new[] { re.Decrypt(stored), re.Decrypt(item("adPassword").Value), item("logHours").Value });
                site.Act("Save");
                // Saving again must leave the ciphertext as it was, so a stored value is not
                // encrypted a second time.
                Assert.Equal(stored, item("http_pass").Value);
            }
            finally { controller.UpdateAppConfig(logHours); }
        }
    }
}
