using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Web;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using solnetro.snomtastic.systray;
using solnetro.snomtastic.systray.UserService;
using Xunit;

// The proxy's first use and the configuration put back below run on one thread: in parallel they deadlock on Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tray.Tests
{
    /// <summary>
    /// The tray's proxy against the user web service of the site that scripts/start.sh starts, with its directory
    /// (bob, and carol whose account is disabled) and the phone stand-in. Each test adds bob's and carol's user rows
    /// with a phone at 127.0.0.1 and removes them.
    /// </summary>
    public class UserServiceTests : IDisposable
    {
        /// <summary>
        /// Four levels up from the test binary's directory; both the samba configuration and the
        /// phone log sit under it.
        /// </summary>
        private static readonly string RunDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.run");
        /// <summary>
        /// Static, so samba-tool runs once for the class rather than once per test.
        /// </summary>
        private static readonly string Bob = Sid("bob"), Carol = Sid("carol");
        private readonly user service = new user { Url = "http://127.0.0.1:8080/phone/services/user.asmx" };
        private readonly UserController uc = new UserController();
        private readonly PhoneController pc = new PhoneController();
        private readonly UserInfo bob, carol;
        private readonly PhoneInfo bobPhone, carolPhone;

        static UserServiceTests()
        {
            // On Mono, System.Web's HttpRuntime (started by the first proxy) swaps the domain's configuration for a web
            // one without this assembly's App.config, which the data library reads: start it now, then put a client one back.
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            // ChangeConfigurationSystem is non-public and ClientConfigurationSystem has no public
            // constructor, hence reflection and the nonPublic flag passed to Activator.
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
                new[] { Activator.CreateInstance(Type.GetType("System.Configuration.ClientConfigurationSystem, System.Configuration"), true) });
        }

        public UserServiceTests()
        {
            // xUnit builds a new instance per test, so every test starts with its own newly
            // inserted rows.
            bob = AddUser("bob", out bobPhone);
            carol = AddUser("carol", out carolPhone);
        }

        public void Dispose()
        {
            // Phones go first because each phone row carries its user's UserId.
            foreach (PhoneInfo p in new[] { bobPhone, carolPhone }) pc.DeletePhone(p.PhoneId);
            foreach (UserInfo u in new[] { bob, carol }) uc.DeleteUser(u.UserId);
        }

        private static string Sid(string name)
        {
            // Single throws unless exactly one output line starts with "objectSid: ", and
            // Substring(11) drops that 11-character prefix, leaving the SID.
            var psi = new ProcessStartInfo("samba-tool", "user show " + name + " --attributes=objectSid -s " + RunDir + "/samba/etc/smb.conf") { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(psi))
                return p.StandardOutput.ReadToEnd().Split('\n').Single(l => l.StartsWith("objectSid: ")).Substring(11).Trim();
        }

        private UserInfo AddUser(string name, out PhoneInfo phone)
        {
            // The password is stored encrypted as old, which the phone info test expects back in
            // plain form; InsertUser's returned id is kept for updates and cleanup.
            var u = new UserInfo(Guid.Empty, name + "@example.test", new RijndaelEnhanced().Encrypt("old"), DateTime.UtcNow, DateTime.MinValue, DateTime.UtcNow, DateTime.UtcNow, DateTime.MinValue);
            u.UserId = uc.InsertUser(u);
            phone = new PhoneInfo("0004FF" + Guid.NewGuid().ToString("N").Substring(0, 6), u.UserId, Guid.Empty, "127.0.0.1", Guid.Empty, "", "", Guid.Empty, "", Guid.Empty, "", "", "", DateTime.MinValue, false, 0, "", DateTime.UtcNow, DateTime.UtcNow);
            phone.PhoneId = pc.InsertPhone(phone);
            return u;
        }

        private static string[] PhoneRequests()
        {
            string log = Path.Combine(RunDir, "phone-requests.log");
            // A missing log counts as zero lines, so seen is 0 and every later line counts as new.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        [Fact]
        public void NeedPasswordUpdateWhenStaleLockedOrRegistrationFailed()
        {
            Assert.False(service.NeedPasswordUpdate(Bob));
            Assert.True(service.NeedPasswordUpdate(Carol));

            bobPhone.RegistrationFailed = true;
            pc.UpdatePhone(bobPhone);
            Assert.True(service.NeedPasswordUpdate(Bob));

            bobPhone.RegistrationFailed = false;
            pc.UpdatePhone(bobPhone);
            // With the registration flag cleared first, only the PasswordUpdate date from 2000
            // makes the password stale.
            bob.PasswordUpdate = new DateTime(2000, 1, 1);
            uc.UpdateUser(bob);
            Assert.True(service.NeedPasswordUpdate(Bob));
        }

        [Fact]
        public void UpdatePasswordStoresItEncryptedAndRebootsThePhone()
        {
            bob.PasswordUpdate = new DateTime(2000, 1, 1);
            uc.UpdateUser(bob);
            // Counting the existing lines first lets Skip(seen) look only at requests this update
            // caused.
            int seen = PhoneRequests().Length;

            Assert.True(service.UpdatePassword(Bob, "Bob-Passw0rd"));

            UserInfo stored = uc.SelectUser(bob.UserId);
            Assert.Equal("Bob-Passw0rd", new RijndaelEnhanced().Decrypt(stored.Password));
            Assert.InRange(stored.PasswordUpdate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            Assert.False(service.NeedPasswordUpdate(Bob));
            Assert.Contains("200 /advanced.htm?reboot=reboot", PhoneRequests().Skip(seen));
        }

        [Fact]
        public void IsValidCredentialsChecksTheDirectory()
        {
            Assert.False(service.isValidCredentials("bob@example.test", "wrong"));
            // Bob's inserted row holds old, so accepting Bob-Passw0rd shows the check goes to the
            // directory, not to the row.
            Assert.True(service.isValidCredentials("bob@example.test", "Bob-Passw0rd"));
        }

        [Fact]
        public void GetUserPhoneInfoGivesThePhoneAndTheSignInOfTheUser()
        {
            UserPhoneInfo info = service.getUserPhoneInfo(Bob);
            // Expected values pair with fields in order: the phone address from the row, bob and
            // example.test matching the e-mail, the row's password decrypted, and HTTP sign-in
            // values not held in these rows.
            Assert.Equal(new[] { "127.0.0.1", "bob", "old", "example.test", "127.0.0.1", "TCP", "sip:bob@example.test", "admin", "Phone-Passw0rd" },
                new[] { info.PhoneIp, info.LoginName, info.LoginPass, info.Domain, info.OcsServer, info.Transport, info.UriName, info.Http_User, info.Http_Pass });

            // Keeps bob's SID up to its last dash and swaps the final part for 999999, giving a
            // SID with no user row, for which the service returns null.
            Assert.Null(service.getUserPhoneInfo(Bob.Substring(0, Bob.LastIndexOf('-')) + "-999999"));
        }

        [Fact]
        public void SendPhoneCommandReachesThePhone()
        {
            int seen = PhoneRequests().Length;
            service.SendPhoneCommand("127.0.0.1", CommandType.Reset);
            Assert.Contains("200 /advanced.htm?reset=reset", PhoneRequests().Skip(seen));
        }

        [Fact]
        public void TheToastsPhoneButtonTakesEveryCallOnThePhone()
        {
            // The toast's click handler with the phone info the tray loads at its start.
            var tray = (MainApplication)FormatterServices.GetUninitializedObject(typeof(MainApplication));
            // GetUninitializedObject skips MainApplication's constructor, so no tray starts;
            // reflection fills in only the userPhone field that PhoneOffHook reads.
            typeof(MainApplication).GetField("userPhone", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tray, service.getUserPhoneInfo(Bob));
            MethodInfo offHook = typeof(MainApplication).GetMethod("PhoneOffHook", BindingFlags.NonPublic | BindingFlags.Instance);
            int seen = PhoneRequests().Length;
            // Three presses must give exactly three SPEAKER key requests, none merged or dropped.
            for (int call = 0; call < 3; call++)
                offHook.Invoke(tray, null);
            Assert.Equal(3, PhoneRequests().Skip(seen).Count(l => l == "200 /command.htm?key=SPEAKER"));
        }
    }
}
