/*
 * Integration tests for the data-layer controllers, run against a live database: how configuration
 * layers combine, app-config lookups, how unset ids and dates are stored, where null text sorts,
 * phone command retries, navigation order, IP arithmetic, encryption and setting formatting. Tests
 * that insert rows delete them in a finally block, removing dependent rows (phones, users,
 * configuration settings) before the rows they point at. Random MAC suffixes and key names keep
 * repeated runs from colliding with rows already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.ip;
using solnetro.snomtastic.data.security;
using Xunit;

namespace Data.Tests
{
    /// <summary>Runs against the private MariaDB that scripts/start.sh starts; each test removes its rows.</summary>
    public class DataTests
    {
        /// <summary>
        /// Index i is used both as configuration i and as setting i; only index 0 is inserted as
        /// the default configuration, and indices 1 to 5 are linked below to model, firmware,
        /// subnet, group and phone in that order.
        /// </summary>
        private static readonly string[] Layers = { "Default", "Model", "Firmware", "Subnet", "Group", "Phone" };

        [Fact]
        public void LaterConfigurationLayersWinAndAnUnknownPhoneGetsOnlyTheDefaults()
        {
            var cc = new ConfigurationController();
            var sc = new SettingController();
            var csc = new ConfigurationSettingController();
            // The i == 0 argument sets the default flag, so only the first configuration applies
            // to a phone the database does not know.
            var configs = Layers.Select((l, i) => cc.InsertConfiguration(new ConfigurationInfo("test " + l, "", i == 0))).ToList();
            // One setting per layer, named test_<layer>, so setting s can be traced to the layer
            // that should win it.
            var settings = Layers.Select(l => sc.InsertSetting(new SettingInfo(Guid.Empty, Guid.Empty, "test_" + l, 0, false))).ToList();
            // Layer i sets the settings i..5, so setting i is won by layer i.
            for (int layer = 0; layer < Layers.Length; layer++)
                for (int s = layer; s < Layers.Length; s++)
                    csc.InsertConfigurationSetting(new ConfigurationSettingInfo(configs[layer], settings[s], true, "", Layers[layer], "", ""));

            var mc = new ModelController();
            var fc = new FirmwareController();
            var snc = new SubnetController();
            var gc = new GroupController();
            var uc = new UserController();
            var pc = new PhoneController();
            // Each entity takes configs[k] for its own layer k, which builds the precedence chain
            // model, firmware, subnet, group, phone on top of the default.
            Guid model = mc.InsertModel(new ModelInfo { Name = "test model", ConfigurationId = configs[1] });
            Guid firmware = fc.InsertFirmware(new FirmwareInfo(model, configs[2], "9.9", "", "", Guid.Empty, false, ""));
            Guid subnet = snc.InsertSubnet(new SubnetInfo { ConfigurationId = configs[3], IP = "10.9.9.0" });
            Guid group = gc.InsertGroup(new GroupInfo(configs[4], "test group"));
            Guid user = uc.InsertUser(new UserInfo(group, "layers@example.test", "", DateTime.MinValue, DateTime.MinValue, DateTime.UtcNow, DateTime.UtcNow, DateTime.MinValue));
            // Six random hex characters after a fixed prefix give a 12-character MAC that no other
            // run is likely to have.
            string mac = "00AABB" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid phone = pc.InsertPhone(new PhoneInfo(mac, user, configs[5], "10.9.9.9", subnet, "", "", model, "", firmware, "", "", "", DateTime.MinValue, false, 0, "", DateTime.UtcNow, DateTime.UtcNow));
            try
            {
                // Example: setting 3 is set by layers 0 to 3 only, with values Default, Model,
                // Firmware and Subnet; the highest layer that sets it is Subnet, so Value, Source
                // and Config must all name Subnet.
                var forPhone = csc.GetConfigurationSettingsForPhone(mac);
                // A MAC no phone has matches no layer but the default one, so every setting must
                // come back as "Default".
                var forUnknown = new ConfigurationSettingController().GetConfigurationSettingsForPhone("unknown-" + mac);
                for (int s = 0; s < Layers.Length; s++)
                {
                    var won = forPhone.Single(x => x.SettingId == settings[s]);
                    Assert.Equal(Layers[s], won.Value);
                    Assert.Equal(Layers[s], won.Source);
                    Assert.Equal("test " + Layers[s], won.Config);
                    Assert.Equal("Default", forUnknown.Single(x => x.SettingId == settings[s]).Value);
                }
            }
            finally
            {
                // The phone goes first because it refers to the user, subnet, model, firmware and
                // its own configuration; the user goes before its group.
                pc.DeletePhone(phone);
                uc.DeleteUser(user);
                gc.DeleteGroup(group);
                snc.DeleteSubnet(subnet);
                fc.DeleteFirmware(firmware);
                mc.DeleteModel(model);
                foreach (Guid c in configs)
                {
                    // Configuration settings are removed before their configuration, and settings
                    // only once no configuration uses them.
                    foreach (Guid s in settings) csc.DeleteConfigurationSetting(c, s);
                    cc.DeleteConfiguration(c);
                }
                foreach (Guid s in settings) sc.DeleteSetting(s);
            }
        }

        [Fact]
        public void GetItemValueInsertsAMissingKey()
        {
            string key = "test" + Guid.NewGuid().ToString("N");
            // The key does not exist yet, so the lookup returns an empty string and, as the test
            // name says, adds the key.
            Assert.Equal(string.Empty, new AppConfig().GetItemValue(key));
            var ctrl = new AppConfigController();
            // Single also proves exactly one row was added for the key.
            AppConfigInfo stored = ctrl.SelectAppConfigs().Single(a => a.Name == key);
            // The row is deleted before the value is checked, so a failing check still leaves no
            // row behind.
            ctrl.DeleteAppConfig(stored.Id);
            Assert.Equal(string.Empty, stored.Value);
            // Items exposes the stored values by name; the test expects the site root this
            // environment is set up with.
            Assert.Equal("http://127.0.0.1:8080/", new AppConfig().Items["siteRoot"]);
        }

        [Fact]
        public void UnsetIdsAndDatesAreStoredAsNullAndReadBackAsUnset()
        {
            var pc = new PhoneController();
            string mac = "00CCDD" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Only the MAC is set, so every id is Guid.Empty and every date DateTime.MinValue, the
            // unset values the test expects stored as null.
            Guid id = pc.InsertPhone(new PhoneInfo { MacAddress = mac });
            try
            {
                PhoneInfo read = pc.SelectPhoneByMacAddress(mac);
                Assert.Equal(id, read.PhoneId);
                Assert.Equal(Guid.Empty, read.UserId);
                Assert.Equal(Guid.Empty, read.SubnetId);
                Assert.Equal(DateTime.MinValue, read.FirstFailedDate);
                // CreatedDate is filled in on insert, so it must not read back as unset.
                Assert.NotEqual(DateTime.MinValue, read.CreatedDate);
                // Looking up by Guid.Empty must not match the phone whose user id was stored as
                // null.
                Assert.Empty(pc.SelectPhonesByUser(Guid.Empty));

                read.UserId = Guid.NewGuid();
                read.FirstFailedDate = new DateTime(2026, 1, 2, 3, 4, 5);
                // UpdatePhone returns the number of rows changed, which must be 1.
                Assert.Equal(1, pc.UpdatePhone(read));
                PhoneInfo updated = pc.SelectPhone(id);
                Assert.Equal(read.UserId, updated.UserId);
                Assert.Equal(read.FirstFailedDate, updated.FirstFailedDate);
            }
            finally
            {
                Assert.Equal(1, pc.DeletePhone(id));
            }
            // After the delete the lookup returns null rather than an empty object.
            Assert.Null(pc.SelectPhone(id));
        }

        [Fact]
        public void SortingByATextColumnPutsRowsWithoutAValueFirst()
        {
            var cc = new ConfigurationController();
            var ec = new EventLogController();
            // A null description gives the text column a row without a value.
            Guid config = cc.InsertConfiguration(new ConfigurationInfo("test no description", null, false));
            // The entry names a random phone id that no phone row has and sets no MAC address, so
            // its MacAddress reads back as null.
            Guid logged = ec.InsertEventLog(new EventLogInfo { PhoneId = Guid.NewGuid(), EventMessage = "test no mac", EventDate = DateTime.UtcNow });
            try
            {
                // Ascending order must put null values first and descending order must put them
                // last.
                Assert.Null(cc.SelectConfigurations("Description ASC")[0].Description);
                Assert.Null(cc.SelectConfigurations("Description DESC").Last().Description);
                Assert.Null(ec.SelectEventLogs("MacAddress ASC")[0].MacAddress);
                Assert.Null(ec.SelectEventLogs("MacAddress DESC").Last().MacAddress);
            }
            finally
            {
                cc.DeleteConfiguration(config);
                ec.DeleteEventLog(logged);
            }
        }

        [Fact]
        public void ACommandToAPhoneThatDropsTheConnectionIsTriedThreeTimesThenLogged()
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int connections = 0;
            // Each accepted connection is closed at once by the using block, so the command sees a
            // dropped connection; Interlocked keeps the count correct across threads, and the
            // empty catch ends the loop when Stop makes AcceptTcpClient throw.
            new Thread(() => { try { while (true) using (listener.AcceptTcpClient()) Interlocked.Increment(ref connections); } catch { } }) { IsBackground = true }.Start();
            var phone = new PhoneInfo { PhoneId = Guid.NewGuid(), IpAddress = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port };
            try
            {
                // SendCommand is expected to finish its retries before returning, so exactly three
                // connections must have been accepted.
                new PhoneCommand(phone, PhoneCommand.CommandType.Reboot).SendCommand();
                Assert.Equal(3, connections);
                // The phone's certificate is accepted for its own requests, not for the whole process.
                Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
            }
            finally
            {
                listener.Stop();
                var ec = new EventLogController();
                // The failed command is logged under the phone's id, which is the only way to find
                // and remove those entries.
                foreach (EventLogInfo e in ec.SelectEventLogs().Where(e => e.PhoneId == phone.PhoneId))
                    ec.DeleteEventLog(e.EventLogId);
            }
        }

        [Fact]
        public void SiteNavigationElementsCarryTheirSortOrder()
        {
            // The navigation screens are expected to carry their configured order, with Phones
            // first and Event Log at 9.
            List<SiteNavInfo> screens = new SiteNavController().GetSiteNavigationElements();
            Assert.Equal(1, screens.Single(s => s.Name == "Phones").SortOrder);
            Assert.Equal(9, screens.Single(s => s.Name == "Event Log").SortOrder);
        }

        [Fact]
        public void IPToolGivesTheMasksAndHostRangeOfAClassCAddress()
        {
            var tool = new IPTool("192.168.10.77");
            Assert.Equal(24, tool.getNetworkClassPrefix());
            Assert.Equal("255.255.255.0", tool.getNetworkMaskByPrefix(24));
            // 26 bits set the top two bits of the last octet: 128 + 64 = 192.
            Assert.Equal("255.255.255.192", tool.getNetworkMaskByPrefix(26));
            // For /24 the host range excludes the network address .0 and the broadcast address
            // .255.
            Assert.Equal(new[] { "192.168.10.1", "192.168.10.254" }, tool.getNetworkIPRange());
            tool.setNetworkPrefix(26);
            // With /26 the blocks are 64 addresses wide; 77 falls in 64 to 127, so the hosts run
            // from .65 to .126.
            Assert.Equal(new[] { "192.168.10.65", "192.168.10.126" }, tool.getNetworkIPRange());
            // 192 × 16777216 + 168 × 65536 + 10 × 256 + 77 = 3232238157, which exceeds the int
            // range, hence the long literal.
            Assert.Equal(3232238157L, tool.IPAddressToNumber("192.168.10.77"));
            // 239.x.x.x is a class D multicast address, which has no class prefix, so -1 is
            // returned.
            Assert.Equal(-1, new IPTool("239.1.1.1").getNetworkClassPrefix());
        }

        [Fact]
        public void EncryptionRoundTripsAndSaltsEachCipherText()
        {
            var re = new RijndaelEnhanced();
            string first = re.Encrypt("Pa55 wörd");
            // Two encryptions of the same text must differ, which shows each cipher text is
            // salted.
            Assert.NotEqual(first, re.Encrypt("Pa55 wörd"));
            Assert.DoesNotContain("Pa55", first);
            // A fresh instance decrypts it, so the key does not depend on the instance, and the
            // non-ASCII character survives the round trip.
            Assert.Equal("Pa55 wörd", new RijndaelEnhanced().Decrypt(first));
        }

        [Fact]
        public void FormattedValueFillsPlaceholdersThenAppliesThePattern()
        {
            var re = new RijndaelEnhanced();
            var user = new UserInfo { UserName = "alice@example.test", Password = re.Encrypt("s3cret") };
            var name = new ConfigurationSettingInfo { Value = "{username}", Pattern = "@.*$", Replacement = "" };
            // {username} is filled in first, then the pattern @.*$ is replaced by nothing, leaving
            // only the part before the @.
            Assert.Equal("alice", common.GetFormattedValue(name, user, null, "000413", "10.0.0.5", false, true));

            var line = new ConfigurationSettingInfo { Value = "{mac}/{ip}:{password}" };
            // The stored password is decrypted for {password}; the last argument false in the next
            // call masks it as eight asterisks.
            Assert.Equal("000413/10.0.0.5:s3cret", common.GetFormattedValue(line, user, null, "000413", "10.0.0.5", false, true));
            Assert.Equal("000413/10.0.0.5:********", common.GetFormattedValue(line, user, null, "000413", "10.0.0.5", false, false));

            var secret = new ConfigurationSettingInfo { Value = re.Encrypt("pin-1234"), Pattern = @"\D", Replacement = "" };
            // The sixth argument marks the value itself as encrypted: it is decrypted to pin-1234,
            // then \D removes each non-digit, giving 1234.
            Assert.Equal("1234", common.GetFormattedValue(secret, user, null, "", "", true, true));
            // The masked result keeps its asterisks, so the mask is not passed through the \D
            // pattern, which would otherwise strip them all.
            Assert.Equal("********", common.GetFormattedValue(secret, user, null, "", "", true, false));
        }
    }
}
