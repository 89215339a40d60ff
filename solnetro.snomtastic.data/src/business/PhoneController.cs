/*
 * Maps phone rows from SqlDataProvider into PhoneInfo objects and back. Inserts and updates unpack
 * a PhoneInfo into positional provider arguments. Selects pass the returned DataRow or DataTable
 * through ObjectFromDataRow and ListFromDataTable. Filtered selects exist for configuration,
 * firmware, model, subnet and user, and each has an overload that sorts the loaded list in memory
 * with PhoneComparer. SelectPhoneByMacAddress is the lookup GetConfigurationSettingsForPhone
 * starts from.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class PhoneController
    {
        /// <summary>
        /// Nullable columns become sentinels, not null: Guid.Empty for ids, String.Empty for text
        /// and DateTime.MinValue for FirstFailedDate. PhoneId, RegistrationFailed, ReRegisterCount,
        /// CreatedDate and UpdatedDate have no DBNull check and must have values. MacAddress goes
        /// through Field&lt;string&gt; and can come back null. UserName and ModelName are not set
        /// here.
        /// </summary>
        private PhoneInfo ObjectFromDataRow(DataRow dr)
        {
            // A missing row gives null, not an empty PhoneInfo.
            if (dr == null) return null;
            PhoneInfo oi = new PhoneInfo();
            oi.PhoneId = dr.Field<Guid>("PhoneId");
            oi.MacAddress = dr.Field<string>("MacAddress");
            oi.UserId = dr["UserId"]!=DBNull.Value ? dr.Field<Guid>("UserId") : Guid.Empty;
            oi.ConfigurationId = dr["ConfigurationId"]!=DBNull.Value ? dr.Field<Guid>("ConfigurationId") : Guid.Empty;
            oi.IpAddress = dr["IpAddress"]!=DBNull.Value ? dr.Field<string>("IpAddress") : String.Empty;
            oi.SubnetId = dr["SubnetId"]!=DBNull.Value ? dr.Field<Guid>("SubnetId") : Guid.Empty;
            oi.SerialNumber = dr["SerialNumber"]!=DBNull.Value ? dr.Field<string>("SerialNumber") : String.Empty;
            oi.UserAgent = dr["UserAgent"]!=DBNull.Value ? dr.Field<string>("UserAgent") : String.Empty;
            oi.ModelId = dr["ModelId"]!=DBNull.Value ? dr.Field<Guid>("ModelId") : Guid.Empty;
            oi.Model = dr["Model"]!=DBNull.Value ? dr.Field<string>("Model") : String.Empty;
            oi.FirmwareId = dr["FirmwareId"]!=DBNull.Value ? dr.Field<Guid>("FirmwareId") : Guid.Empty;
            oi.Firmware = dr["Firmware"]!=DBNull.Value ? dr.Field<string>("Firmware") : String.Empty;
            oi.BootLoader = dr["BootLoader"]!=DBNull.Value ? dr.Field<string>("BootLoader") : String.Empty;
            oi.Extension = dr["Extension"]!=DBNull.Value ? dr.Field<string>("Extension") : String.Empty;
            oi.FirstFailedDate = dr["FirstFailedDate"]!=DBNull.Value ? dr.Field<DateTime>("FirstFailedDate") : DateTime.MinValue;
            oi.RegistrationFailed = dr.Field<bool>("RegistrationFailed");
            oi.ReRegisterCount = dr.Field<int>("ReRegisterCount");
            oi.HttpClientPass = dr["HttpClientPass"]!=DBNull.Value ? dr.Field<string>("HttpClientPass") : String.Empty;
            oi.CreatedDate = dr.Field<DateTime>("CreatedDate");
            oi.UpdatedDate = dr.Field<DateTime>("UpdatedDate");
            return oi;
        }

        private List<PhoneInfo> ListFromDataTable(DataTable dt)
        {
            // Rows keep table order, and an empty table gives an empty list.
            List<PhoneInfo> list = new List<PhoneInfo>();
            foreach (DataRow dr in dt.Rows)
                list.Add(this.ObjectFromDataRow(dr));
            return list;
        }

        // Data Provider
        public SqlDataProvider DataProvider { get; set; }
    
        public PhoneController() {
            this.DataProvider = new SqlDataProvider();
        }

        // CRUD Phone
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertPhone(PhoneInfo oi)
        {
            // PhoneId is left out. CreatedDate and UpdatedDate are sent from the object as they
            // are, so the caller sets them. Argument order must match the provider's parameter
            // list.
            return this.DataProvider.InsertPhone(oi.MacAddress, oi.UserId, oi.ConfigurationId, oi.IpAddress, oi.SubnetId, oi.SerialNumber, oi.UserAgent, oi.ModelId, oi.Model, oi.FirmwareId, oi.Firmware, oi.BootLoader, oi.Extension, oi.FirstFailedDate, oi.RegistrationFailed, oi.ReRegisterCount, oi.HttpClientPass, oi.CreatedDate, oi.UpdatedDate );
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdatePhone(PhoneInfo oi)
        {
            // All current values are passed, including sentinels such as Guid.Empty and
            // DateTime.MinValue for fields that were absent when the phone was loaded.
            return this.DataProvider.UpdatePhone( oi.PhoneId, oi.MacAddress, oi.UserId, oi.ConfigurationId, oi.IpAddress, oi.SubnetId, oi.SerialNumber, oi.UserAgent, oi.ModelId, oi.Model, oi.FirmwareId, oi.Firmware, oi.BootLoader, oi.Extension, oi.FirstFailedDate, oi.RegistrationFailed, oi.ReRegisterCount, oi.HttpClientPass, oi.CreatedDate, oi.UpdatedDate );
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeletePhone(Guid phoneId)
        {
            return this.DataProvider.DeletePhone(phoneId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public PhoneInfo SelectPhone(Guid phoneId)
        {
            return this.ObjectFromDataRow(this.DataProvider.SelectPhone(phoneId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhones()
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhones());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhones(string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhones();
            // A null sortExpression throws when Length is read, and an empty one keeps provider
            // order.
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }


        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhonesByConfiguration(Guid configurationId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhonesByConfiguration(configurationId));
        }

        /// <summary>
        /// This sorting overload and the other filtered ones carry no DataObjectMethod attribute,
        /// unlike the unfiltered sorted SelectPhones.
        /// </summary>
        public List<PhoneInfo> SelectPhonesByConfiguration(Guid configurationId, string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhonesByConfiguration(configurationId);
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhonesByFirmware(Guid firmwareId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhonesByFirmware(firmwareId));
        }

        public List<PhoneInfo> SelectPhonesByFirmware(Guid firmwareId, string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhonesByFirmware(firmwareId);
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhonesByModel(Guid modelId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhonesByModel(modelId));
        }

        public List<PhoneInfo> SelectPhonesByModel(Guid modelId, string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhonesByModel(modelId);
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhonesBySubnet(Guid subnetId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhonesBySubnet(subnetId));
        }

        public List<PhoneInfo> SelectPhonesBySubnet(Guid subnetId, string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhonesBySubnet(subnetId);
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<PhoneInfo> SelectPhonesByUser(Guid userId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectPhonesByUser(userId));
        }

        public List<PhoneInfo> SelectPhonesByUser(Guid userId, string sortExpression)
        {
            List<PhoneInfo> list = this.SelectPhonesByUser(userId);
            if (sortExpression.Length > 0)
            list.Sort(new PhoneComparer(sortExpression));
            return list;
        }
    
        public PhoneInfo SelectPhoneByMacAddress(string macAddress)
        {
            // Returns null when no row matches. The MAC string is passed on unchanged, with no
            // trimming or case change here.
            return this.ObjectFromDataRow(this.DataProvider.SelectPhoneByMacAddress(macAddress));
        }
    }
}
