/*
 * Reads the tray app's settings from the registry and writes its two toast modes back to it. User
 * settings come from the current-user policy key, then the plain user key. Machine settings come
 * from the machine policy key, then the machine key, then the Wow6432Node key. In each chain the
 * first non-empty value wins, and an empty string means nothing was found. The setters write only
 * to the user key and create it on first use, so a policy value, when it is consulted, still
 * overrides what they store.
 */
using Microsoft.Win32;
using System;
using solnetro.snomtastic.systray.components;

namespace solnetro.snomtastic.systray
{
	public class RegSettings
	{
		/// <summary>
		/// These keys are opened once, when the object is built, and are read-only. Any of them is
		/// null if it was missing at that moment.
		/// </summary>
		private RegistryKey UserPolicyKeyRoot = Registry.CurrentUser.OpenSubKey("Software\\Policies\\SOLNETRO\\Snomtastic");
		/// <summary>
		/// Opened writable so the setters can call SetValue. It is null if the key did not exist
		/// yet, and the setters then replace it with CreateSubKey.
		/// </summary>
		private RegistryKey UserKeyRoot = Registry.CurrentUser.OpenSubKey("Software\\SOLNETRO\\Snomtastic", true);
		private RegistryKey MachinePolicyKeyRoot = Registry.LocalMachine.OpenSubKey("Software\\Policies\\SOLNETRO\\Snomtastic");
		private RegistryKey MachineKeyRoot = Registry.LocalMachine.OpenSubKey("Software\\SOLNETRO\\Snomtastic");
		private RegistryKey MachineKeyRoot64 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\SOLNETRO\\Snomtastic");

		public void setHideCommunicatorToastMode(HideToastInfo.HideToastModeType mode)
		{
			if (this.UserKeyRoot == null)
			{
				this.UserKeyRoot = Registry.CurrentUser.CreateSubKey("Software\\SOLNETRO\\Snomtastic");
			}
			// Stored as the enum's number in decimal text, which is the form getToastModeFromKey
			// parses back with int.TryParse.
			this.UserKeyRoot.SetValue("HideCommunicatorToastMode", ((int)mode).ToString());
		}

		public void setHideSnomtasticToastMode(HideToastInfo.HideToastModeType mode)
		{
			if (this.UserKeyRoot == null)
			{
				this.UserKeyRoot = Registry.CurrentUser.CreateSubKey("Software\\SOLNETRO\\Snomtastic");
			}
			this.UserKeyRoot.SetValue("HideSnomtasticToastMode", ((int)mode).ToString());
		}

		public HideToastInfo.HideToastModeType hideCommunicatorToastMode()
		{
			// The Disabled flag is passed as usePolicy, so a policy value for the mode is read
			// only when that flag is "1". Otherwise only the user's own value counts.
			return this.getToastModeFromKey("HideCommunicatorToastMode", this.hideCommunicatorToastDisabled());
		}

		public HideToastInfo.HideToastModeType hideSnomtasticToastMode()
		{
			return this.getToastModeFromKey("HideSnomtasticToastMode", this.hideSnomtasticToastDisabled());
		}

		public bool hideCommunicatorToastDisabled()
		{
			// The flag itself is read policy-first. Any value other than "1", including a missing
			// one, gives false.
			return (this.getUserKeyValue("HideCommunicatorToastDisabled", true) == "1");
		}

		public bool hideSnomtasticToastDisabled()
		{
			return (this.getUserKeyValue("HideSnomtasticToastDisabled", true) == "1");
		}

		public string userServiceUrl()
		{
			string url = this.getMachineKeyValue("UserServiceURL", true);
			if (url != string.Empty)
				return url + (url.LastIndexOf("/") == url.Length - 1 ? "" : "/") + "services/user.asmx";

			return "/services/user.asmx";
		}

		public int ValidateInterval()
		{
			string interval = this.getMachineKeyValue("ValidateInterval", true);
			int intervalValue = 300;
			// The value is in seconds and is returned in milliseconds: "60" gives 60000. An empty
			// or non-numeric value falls through to 300000, which is 300 seconds.
			if (int.TryParse(interval, out intervalValue))
				return intervalValue * 1000;

			return 300000;
		}

		private HideToastInfo.HideToastModeType getToastModeFromKey(string keyName, bool usePolicy)
		{
			string strMode = this.getUserKeyValue(keyName, usePolicy);
			if (strMode != string.Empty)
			{
				int intMode = 0;

				if (int.TryParse(strMode, out intMode))
				{
					// The number is cast without a range check, so an integer that matches no enum
					// member still comes back as that numeric value.
					return (HideToastInfo.HideToastModeType)intMode;
				}
			}

			return HideToastInfo.HideToastModeType.Never;
		}

		private string getUserKeyValue(string keyName, bool usePolicy)
		{
			if (usePolicy)
			{
				// A value that is null or renders as an empty string counts as unset, and the
				// lookup falls through to the next key.
				if (this.UserPolicyKeyRoot != null && this.UserPolicyKeyRoot.GetValue(keyName) != null && this.UserPolicyKeyRoot.GetValue(keyName).ToString() != string.Empty)
					return this.UserPolicyKeyRoot.GetValue(keyName).ToString();
			}

			if (this.UserKeyRoot != null && this.UserKeyRoot.GetValue(keyName) != null && this.UserKeyRoot.GetValue(keyName).ToString() != string.Empty)
				return this.UserKeyRoot.GetValue(keyName).ToString();

			return string.Empty;
		}

		private string getMachineKeyValue(string keyName, bool usePolicy)
		{
			if (usePolicy)
			{
				if (this.MachinePolicyKeyRoot != null && this.MachinePolicyKeyRoot.GetValue(keyName) != null && this.MachinePolicyKeyRoot.GetValue(keyName).ToString() != string.Empty)
					return this.MachinePolicyKeyRoot.GetValue(keyName).ToString();
			}

			// Lookup order is the policy key, then the machine key, then the Wow6432Node path.
			if (this.MachineKeyRoot != null && this.MachineKeyRoot.GetValue(keyName) != null && this.MachineKeyRoot.GetValue(keyName).ToString() != string.Empty)
				return this.MachineKeyRoot.GetValue(keyName).ToString();

			if (this.MachineKeyRoot64 != null && this.MachineKeyRoot64.GetValue(keyName) != null && this.MachineKeyRoot64.GetValue(keyName).ToString() != string.Empty)
				return this.MachineKeyRoot64.GetValue(keyName).ToString();

			return string.Empty;
		}


	}
}
