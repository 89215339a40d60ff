/*
 * Maps configuration rows between the SQL data provider and ConfigurationInfo objects. Writes
 * forward the object's fields, and reads convert rows through ObjectFromDataRow and
 * ListFromDataTable. GetPhoneSettings also chains the phone and configuration-setting controllers
 * to find the settings that apply to one phone by its MAC address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class ConfigurationController
    {
        public SqlDataProvider DataProvider { get; set; }

        public ConfigurationController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertConfiguration(ConfigurationInfo oi)
        {
            return DataProvider.InsertConfiguration(oi.Name, oi.Description, oi.IsDefault);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateConfiguration(ConfigurationInfo oi)
        {
            return DataProvider.UpdateConfiguration(oi.ConfigurationId, oi.Name, oi.Description, oi.IsDefault);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteConfiguration(Guid configurationId)
        {
            return DataProvider.DeleteConfiguration(configurationId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public ConfigurationInfo SelectConfiguration(Guid configurationId)
        {
            return ObjectFromDataRow(DataProvider.SelectConfiguration(configurationId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationInfo> SelectConfigurations()
        {
            return ListFromDataTable(DataProvider.SelectConfigurations());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ConfigurationInfo> SelectConfigurations(string sortExpression)
        {
            List<ConfigurationInfo> list = SelectConfigurations();
            // An empty expression keeps the provider's order. Sorting happens in memory after the
            // full list is loaded.
            if (sortExpression.Length > 0)
            {
                list.Sort(new ConfigurationComparer(sortExpression));
            }
            return list;
        }

        /// <summary>
        /// Never returns null. An unknown MAC, or a settings lookup that gives null, both yield a
        /// new empty list, so callers can iterate without checks. The phone's ConfigurationId is
        /// used as is, so a phone holding Guid.Empty asks for the settings of Guid.Empty.
        /// </summary>
        public List<ConfigurationSettingInfo> GetPhoneSettings(String macAddress)
        {
            PhoneController pc = new PhoneController();
            PhoneInfo phone = pc.SelectPhoneByMacAddress(macAddress);
            if (phone != null)
            {
                Guid configurationId = phone.ConfigurationId;
                ConfigurationSettingController csc = new ConfigurationSettingController();
                List<ConfigurationSettingInfo> cslist = csc.SelectConfigurationSettingsByConfiguration(configurationId);
                if (cslist != null)
                    return cslist;
            }
            return new List<ConfigurationSettingInfo>();
        }

        #endregion

        private ConfigurationInfo ObjectFromDataRow(DataRow dr)
        {
            // A null row means no match, and SelectConfiguration passes that null on to its
            // caller.
            if (dr == null)
            {
                return null;
            }
            else
            {
                ConfigurationInfo oi = new ConfigurationInfo();
                oi.ConfigurationId = dr.Field<Guid>("ConfigurationId");
                oi.Name = (dr["Name"] != DBNull.Value ? dr.Field<string>("Name") : string.Empty);
                // Unlike Name, Description is not checked for DBNull, so Field<string> leaves it
                // null, not empty, for a NULL column.
                oi.Description = dr.Field<string>("Description");
                // Field<Boolean> has no null fallback here, so IsDefault must be non-NULL in the
                // row for the read to succeed.
                oi.IsDefault = dr.Field<Boolean>("IsDefault");

                return oi;
            }
        }

        private List<ConfigurationInfo> ListFromDataTable(DataTable dt)
        {
            List<ConfigurationInfo> list = new List<ConfigurationInfo>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }
            return list;
        }
    }
}
