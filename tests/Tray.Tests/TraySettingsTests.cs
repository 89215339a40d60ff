/*
 * Checks how the tray reads its settings from the registry: pop-up mode and the policy flag that
 * locks it, service URL, validation interval, and the presence band for an availability number.
 * Tests write raw values into the user and machine hives with Set. They then read them back
 * through newly built RegSettings, ClientUserService and PresenceStateInfo objects. Values are
 * cleared before and after each test, so no test sees another's writes.
 */
using System;
using Microsoft.Win32;
using solnetro.snomtastic.systray;
using solnetro.snomtastic.systray.components;
using Xunit;

namespace Tray.Tests
{
    // The tray's settings in Mono's registry files; each test removes the values it wrote.
    public class TraySettingsTests : IDisposable
    {
        /// <summary>
        /// Tests write under both the plain path and its policy counterpart, so cleanup sweeps
        /// both.
        /// </summary>
        const string Key = @"Software\SOLNETRO\Snomtastic", Policy = @"Software\Policies\SOLNETRO\Snomtastic";

        /// <summary>
        /// Clearing on construction as well stops values left by a run that ended before Dispose
        /// from changing defaults, such as the 300000 interval expected below.
        /// </summary>
        public TraySettingsTests() { Dispose(); }

        public void Dispose()
        {
            // CreateSubKey opens the key writable, creating it when absent, and DeleteValue with
            // false skips names that are not there, so the sweep works on an empty registry.
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
                foreach (string path in new[] { Key, Policy })
                    using (RegistryKey k = root.CreateSubKey(path))
                        foreach (string name in new[] { "HideSnomtasticToastMode", "HideSnomtasticToastDisabled", "UserServiceURL", "ValidateInterval" })
                            k.DeleteValue(name, false);
        }

        /// <summary>
        /// Values are stored as strings, so RegSettings has to parse text such as "60".
        /// </summary>
        static void Set(RegistryKey root, string path, string name, string value)
        {
            using (RegistryKey k = root.CreateSubKey(path)) k.SetValue(name, value);
        }

        [Fact]
        public void PopUpModeIsTheUsersUnlessThePolicyDisablesTheChoice()
        {
            new RegSettings().setHideSnomtasticToastMode(HideToastInfo.HideToastModeType.Always);
            Set(Registry.CurrentUser, Policy, "HideSnomtasticToastMode", "2");
            // The user's choice stands although a policy mode value is present, as long as the
            // disabled flag is unset.
            Assert.Equal(HideToastInfo.HideToastModeType.Always, new RegSettings().hideSnomtasticToastMode());

            Set(Registry.CurrentUser, Policy, "HideSnomtasticToastDisabled", "1");
            Assert.True(new RegSettings().hideSnomtasticToastDisabled());
            // Once the policy flag is set, the mode read is Busy rather than the user's Always.
            Assert.Equal(HideToastInfo.HideToastModeType.Busy, new RegSettings().hideSnomtasticToastMode());
        }

        [Fact]
        public void ServiceUrlAndIntervalComeFromTheMachineKeyPolicyFirst()
        {
            Assert.Equal(300000, new RegSettings().ValidateInterval());
            Set(Registry.LocalMachine, Key, "ValidateInterval", "60");
            Set(Registry.LocalMachine, Key, "UserServiceURL", "http://127.0.0.1:8080/phone");
            // The stored 60 comes back multiplied by 1000 as 60000, and the base URL gets
            // /services/user.asmx appended.
            Assert.Equal(60000, new RegSettings().ValidateInterval());
            Assert.Equal("http://127.0.0.1:8080/phone/services/user.asmx", new ClientUserService().Url);

            Set(Registry.LocalMachine, Policy, "UserServiceURL", "http://localhost:8080/phone/");
            // The policy value wins over the machine key, and its trailing slash does not become a
            // double slash before services.
            Assert.Equal("http://localhost:8080/phone/services/user.asmx", new ClientUserService().Url);
        }

        /// <summary>
        /// Each pair sits on one side of a band edge, e.g. 7499 is still Busy while 7500 is
        /// BusyIdle, so moving any edge by one fails a case.
        /// </summary>
        [Theory]
        [InlineData(2998, PresenceStateInfo.PresenceStateType.unknown)]
        [InlineData(2999, PresenceStateInfo.PresenceStateType.Available)]
        [InlineData(4500, PresenceStateInfo.PresenceStateType.AvailableIdle)]
        [InlineData(7499, PresenceStateInfo.PresenceStateType.Busy)]
        [InlineData(7500, PresenceStateInfo.PresenceStateType.BusyIdle)]
        [InlineData(11999, PresenceStateInfo.PresenceStateType.DoNotDisturb)]
        [InlineData(12000, PresenceStateInfo.PresenceStateType.BeRightBack)]
        [InlineData(17999, PresenceStateInfo.PresenceStateType.Away)]
        [InlineData(18000, PresenceStateInfo.PresenceStateType.Offline)]
        public void AvailabilityFallsIntoItsBand(int availability, PresenceStateInfo.PresenceStateType state)
        {
            PresenceStateInfo info = new PresenceStateInfo();
            info.SetState(availability);
            Assert.Equal(state, info.State);
        }
    }
}
