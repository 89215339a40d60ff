/*
 * Holds one configuration-setting row plus display details that are not stored with it. The key
 * and value properties round-trip through the controller and provider. Setting, SettingIndex,
 * Category, Subcategory, Source and Config are filled only after loading.
 */
using System;
using System.ComponentModel;

namespace solnetro.snomtastic.data.business
{
    [Serializable]
    public class ConfigurationSettingInfo
    {
        public string Setting { get; set; }
        public int SettingIndex { get; set; }
        public string Category { get; set; }
        public string Subcategory { get; set; }
        public string Source { get; set; }
        public string Config { get; set; }

        /// <summary>
        /// Copies name, index, category and subcategory from the SettingInfo for SettingId. If no
        /// setting matches, these properties keep their earlier values.
        /// </summary>
        public void FillDetails()
        {
            SettingController sc = new SettingController();
            SettingInfo s = sc.SelectSetting(this.SettingId);
            if (s != null)
            {
                s.FillDetails();
                this.SettingIndex = s.SettingIndex;
                this.Setting = s.Name;
                this.Category = s.Category;
                this.Subcategory = s.Subcategory;
            }
        }

        public Guid ConfigurationId { get; set; }
        public Guid SettingId { get; set; }
        public bool Active { get; set; }
        public string PermissionFlag { get; set; }
        public string Value { get; set; }
        public string Pattern { get; set; }
        public string Replacement { get; set; }

        /// <summary>
        /// ObjectFromDataRow needs this constructor because it sets properties one by one.
        /// </summary>
        public ConfigurationSettingInfo() { }

        public ConfigurationSettingInfo(Guid configurationId, Guid settingId, bool active, string permissionFlag, string value, string pattern, string replacement)
        {
            this.ConfigurationId = configurationId;
            this.SettingId = settingId;
            this.Active = active;
            this.PermissionFlag = permissionFlag;
            this.Value = value;
            this.Pattern = pattern;
            this.Replacement = replacement;
        }
    }
}
