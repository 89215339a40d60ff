/*
 * Maps configuration-setting rows from SqlDataProvider into ConfigurationSettingInfo objects and
 * builds the effective setting list for one phone. The CRUD and select methods forward to the
 * provider and pass DataRow or DataTable results through ObjectFromDataRow and ListFromDataTable.
 * The overloads that take a sort expression sort with ConfigurationSettingComparer.
 * GetConfigurationSettingsForPhone applies layers in order: default configurations, then the
 * phone's model, firmware, subnet and the user's group, and last the phone itself. Each layer is
 * merged into the ActiveSettings field, so a later layer replaces an earlier entry with the same
 * SettingId.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;

namespace solnetro.snomtastic.data.business
{
    /// <summary>
    /// The DataObject and DataObjectMethod attributes are metadata that design-time data-binding
    /// tools read, and they do not change runtime behaviour.
    /// </summary>
    [DataObject(true)]
    public class ConfigurationSettingController
    {
        // Data Provider
        public SqlDataProvider DataProvider { get; set; }

        public ConfigurationSettingController()
        {
            // Each controller creates its own provider, and the public setter allows a different
            // provider to be assigned before any call.
            this.DataProvider = new SqlDataProvider();
        }

        // CRUD ConfigurationSetting
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertConfigurationSetting(ConfigurationSettingInfo oi)
        {
            // Values are passed by position, so their order must match the provider's parameter
            // list.
            return this.DataProvider.InsertConfigurationSetting(oi.ConfigurationId, oi.SettingId, oi.Active, oi.PermissionFlag, oi.Value, oi.Pattern, oi.Replacement);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateConfigurationSetting(ConfigurationSettingInfo oi)
        {
            return this.DataProvider.UpdateConfigurationSetting(oi.ConfigurationId, oi.SettingId, oi.Active, oi.PermissionFlag, oi.Value, oi.Pattern, oi.Replacement);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteConfigurationSetting(Guid configurationId, Guid settingId)
        {
            return this.DataProvider.DeleteConfigurationSetting(configurationId, settingId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public ConfigurationSettingInfo SelectConfigurationSetting(Guid configurationId, Guid settingId)
        {
            // A null row from the provider comes back as null, not as an empty object.
            return this.ObjectFromDataRow(this.DataProvider.SelectConfigurationSetting(configurationId, settingId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationSettingInfo> SelectConfigurationSettings()
        {
            return this.ListFromDataTable(this.DataProvider.SelectConfigurationSettings());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationSettingInfo> SelectConfigurationSettings(string sortExpression)
        {
            List<ConfigurationSettingInfo> list = this.SelectConfigurationSettings();
            // sortExpression must not be null, because reading Length on null throws. An empty
            // string keeps the provider's order, and any other string is handed whole to
            // ConfigurationSettingComparer.
            if (sortExpression.Length > 0)
                list.Sort(new ConfigurationSettingComparer(sortExpression));
            return list;
        }


        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationSettingInfo> SelectConfigurationSettingsByConfiguration(Guid configurationId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectConfigurationSettingsByConfiguration(configurationId));
        }

        public List<ConfigurationSettingInfo> SelectConfigurationSettingsByConfiguration(Guid configurationId, string sortExpression)
        {
            List<ConfigurationSettingInfo> list = this.SelectConfigurationSettingsByConfiguration(configurationId);
            if (sortExpression.Length > 0)
                list.Sort(new ConfigurationSettingComparer(sortExpression));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationSettingInfo> SelectConfigurationSettingsBySetting(Guid settingId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectConfigurationSettingsBySetting(settingId));
        }

        public List<ConfigurationSettingInfo> SelectConfigurationSettingsBySetting(Guid settingId, string sortExpression)
        {
            List<ConfigurationSettingInfo> list = this.SelectConfigurationSettingsBySetting(settingId);
            if (sortExpression.Length > 0)
                list.Sort(new ConfigurationSettingComparer(sortExpression));
            return list;
        }

        /// <summary>
        /// The accumulator lives as long as this controller instance and nothing here clears it. A
        /// second call on the same instance merges into the first call's results, and the list
        /// itself is returned.
        /// </summary>
        private List<ConfigurationSettingInfo> ActiveSettings = new List<ConfigurationSettingInfo>();

        /// <summary>
        /// The order of the Append calls sets precedence, and the phone's own configuration wins.
        /// Example: a default configuration sets setting S to "1" and the phone's configuration
        /// sets S to "2". The single entry for S ends with Value "2" and Source "Phone". An unknown
        /// MAC address gives only the default layers.
        /// </summary>
        public List<ConfigurationSettingInfo> GetConfigurationSettingsForPhone(string MacAddress)
        {
            // Gather list of configuration settings for phone

            // Check for default config for system
            ConfigurationController cc = new ConfigurationController();
            List<ConfigurationInfo> clist = cc.SelectConfigurations();

            // Every configuration flagged IsDefault is applied in the order SelectConfigurations
            // returns them. When several defaults share a setting, the last one wins.
            foreach (ConfigurationInfo o in clist)
            {
                if (o.IsDefault)
                {
                    AppendConfigurationSettings(o.ConfigurationId, "Default");
                }
            }


            // Get Phone
            PhoneController pc = new PhoneController();
            PhoneInfo p = pc.SelectPhoneByMacAddress(MacAddress);
            // The model, firmware, subnet and group layers are each skipped when the lookup
            // returns null or their ConfigurationId is Guid.Empty. The phone's ConfigurationId
            // gets no such check and relies on AppendConfigurationSettings ignoring an id that
            // selects no configuration.
            if (p != null)
            {
                ModelController mc = new ModelController();
                UserController uc = new UserController();
                SubnetController sc = new SubnetController();
                GroupController gc = new GroupController();
                FirmwareController fc = new FirmwareController();

                // Check for Model config settings
                ModelInfo m = mc.SelectModel(p.ModelId);
                if (m != null)
                {
                    if (m.ConfigurationId != Guid.Empty)
                    {
                        AppendConfigurationSettings(m.ConfigurationId, "Model");
                    }
                }

                // Check for Firmware config settings
                FirmwareInfo f = fc.SelectFirmware(p.FirmwareId);
                if (f != null)
                {
                    if (f.ConfigurationId != Guid.Empty)
                    {
                        AppendConfigurationSettings(f.ConfigurationId, "Firmware");
                    }
                }

                // Check for Subnet config settings
                SubnetInfo s = sc.SelectSubnet(p.SubnetId);
                if (s != null)
                {
                    if (s.ConfigurationId != Guid.Empty)
                    {
                        AppendConfigurationSettings(s.ConfigurationId, "Subnet");
                    }
                }

                // Check for Group config settings
                UserInfo u = uc.SelectUser(p.UserId);
                // The group layer is reached through the phone's user, so a phone with no matching
                // user gets no group settings.
                if (u != null)
                {
                    GroupInfo g = gc.SelectGroup(u.GroupId);
                    if (g != null)
                    {
                        if (g.ConfigurationId != Guid.Empty) {
                            AppendConfigurationSettings(g.ConfigurationId, "Group");
                        }
                    }
                }



                // Append Phone config settings overriding
                AppendConfigurationSettings(p.ConfigurationId, "Phone");
            }

            // Return list
            return ActiveSettings;
        }

        /// <summary>
        /// Tags each setting with the layer name and the configuration's Name, then merges it into
        /// ActiveSettings. Nothing happens when the id selects no configuration.
        /// </summary>
        private void AppendConfigurationSettings(Guid configurationId, string Source) {
            ConfigurationController cc = new ConfigurationController();
            ConfigurationInfo c = cc.SelectConfiguration(configurationId);

            if (c != null) {
                // The lookup uses a separate instance, so that instance's own ActiveSettings is
                // left alone.
                ConfigurationSettingController cs = new ConfigurationSettingController();
                List<ConfigurationSettingInfo> clist = cs.SelectConfigurationSettingsByConfiguration(configurationId);

                for (int n = 0; n < clist.Count; n++) {
                    bool found = false;

                    // Update configuration setting with information not in database
                    clist[n].FillDetails();
                    // FillDetails has already fetched the setting's name, index and categories for
                    // this row, with one lookup per row.
                    clist[n].Source = Source;
                    clist[n].Config = c.Name;

                    // The scan does not stop at the first match, so every existing entry with this
                    // SettingId is replaced in place. A replaced setting keeps its position, and a
                    // new one goes at the end.
                    for (int m = 0; m < ActiveSettings.Count; m++) {
                        if (ActiveSettings[m].SettingId == clist[n].SettingId) {
                            ActiveSettings[m] = clist[n];
                            found = true;
                        }
                    }

                    if (!found) {
                        ActiveSettings.Add(clist[n]);
                    }
                }

                
            }
        }

        /// <summary>
        /// ConfigurationId and SettingId are read without a DBNull check, so they must hold values.
        /// The other columns map DBNull to false or String.Empty.
        /// </summary>
        private ConfigurationSettingInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null) return null;
            ConfigurationSettingInfo oi = new ConfigurationSettingInfo();
            oi.ConfigurationId = dr.Field<Guid>("ConfigurationId");
            oi.SettingId = dr.Field<Guid>("SettingId");
            oi.Active = dr["Active"]!=DBNull.Value ? dr.Field<bool>("Active") : false;
            oi.PermissionFlag = dr["PermissionFlag"]!=DBNull.Value ? dr.Field<string>("PermissionFlag") : String.Empty;
            oi.Value = dr["Value"]!=DBNull.Value ? dr.Field<string>("Value") : String.Empty;
            oi.Pattern = dr["Pattern"]!=DBNull.Value ? dr.Field<string>("Pattern") : String.Empty;
            oi.Replacement = dr["Replacement"]!=DBNull.Value ? dr.Field<string>("Replacement") : String.Empty;
            return oi;
        }

        /// <summary>
        /// Rows keep table order, and an empty table gives an empty list.
        /// </summary>
        private List<ConfigurationSettingInfo> ListFromDataTable(DataTable dt)
        {
            List<ConfigurationSettingInfo> list = new List<ConfigurationSettingInfo>();
            foreach (DataRow dr in dt.Rows)
                list.Add(this.ObjectFromDataRow(dr));
            return list;
        }
    }
}
