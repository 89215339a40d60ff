/*
 * Wraps SQL Server stored procedure calls for a set of entities, each with insert, update, delete
 * and select methods that hand their arguments positionally to SqlHelper along with the connection
 * string read at construction. The Guid and DateTime arguments of inserts and updates pass through
 * GetNull, so unset values reach the database as NULL, while deletes and selects pass their keys
 * unchanged. Inserts parse the procedure's scalar result as a Guid, updates and deletes convert it
 * to an int, single-row selects return the first row or null, and list selects return the first
 * result table. ConnectionString is the only shared state, and each SqlHelper call opens its own
 * connection, so a sequence of calls does not form one transaction.
 */
using System;
using System.Configuration;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;

namespace solnetro.snomtastic.data
{

    /// <summary>
    /// This is the SQL Server client implementation of the data provider.
    /// </summary>
    public class SqlDataProvider
    {
        /// <summary>
        /// Reads the connection string named "cnn" from the application's configuration. If that
        /// entry is absent, the ConnectionStrings indexer returns null and construction throws a
        /// NullReferenceException, so the configuration must define it before any provider is
        /// created.
        /// </summary>
        public SqlDataProvider()
        {
            this.ConnectionString = ConfigurationManager.ConnectionStrings["cnn"].ConnectionString;
        }
        
        #region Support Methods

        /// <summary>
        /// Turns DateTime.MinValue, which is also what default(DateTime) gives, into DBNull.Value
        /// so an unset date reaches the stored procedure as SQL NULL; any other date is returned
        /// boxed and unchanged. For example, an InsertPhone call that leaves firstFailedDate at its
        /// default sends NULL for that parameter, while a real date is sent as given.
        /// </summary>
        private object GetNull(DateTime d)
        {
          if (d == DateTime.MinValue)
			{
            return DBNull.Value;
			}
          return d;
        }

        /// <summary>
        /// Applies the same mapping to identifiers. Guid.Empty, which is what default(Guid) and new
        /// Guid() give, becomes DBNull.Value so an unset identifier argument is sent as NULL; every
        /// other Guid passes through boxed and unchanged.
        /// </summary>
        private object GetNull(Guid g)
        {
          if (g == Guid.Empty)
			{
            return DBNull.Value;
			}
          return g;
        }

        #endregion

        #region Subnet

        /// <summary>
        /// SqlHelper's parameter-value overloads look up the procedure's parameters and assign the
        /// values in declaration order, so these arguments must stay in the same order as
        /// sp_SubnetInsert's parameters; swapping two strings or two longs still compiles but binds
        /// values to the wrong parameters. The scalar result is converted to a string and parsed as
        /// the new Guid, so a null, DBNull or non-GUID result makes the Guid constructor throw a
        /// FormatException.
        /// </summary>
        public Guid InsertSubnet(Guid configurationId, string ip, string mask, string startIP, string endIP, long startInt, long endInt)
        {
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubnetInsert", GetNull(configurationId), ip, mask, startIP, endIP, startInt, endInt)));
        }

        /// <summary>
        /// Here the subnet key also goes through GetNull, unlike in DeleteSubnet and SelectSubnet,
        /// so Guid.Empty is sent as NULL. The procedure's first returned column is converted with
        /// Convert.ToInt32: a null result, when no row comes back, becomes 0, while a DBNull value
        /// throws an InvalidCastException.
        /// </summary>
        public int UpdateSubnet(Guid subnetId, Guid configurationId, string ip, string mask, string startIP, string endIP, long startInt, long endInt)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubnetUpdate", GetNull(subnetId), GetNull(configurationId), ip, mask, startIP, endIP, startInt, endInt));
        }

        /// <summary>
        /// The key is passed without GetNull, so Guid.Empty is sent as an actual GUID value rather
        /// than NULL. The returned int is derived from the scalar result in the same way as in
        /// UpdateSubnet.
        /// </summary>
        public int DeleteSubnet(Guid subnetId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubnetDelete", subnetId));
        }

        /// <summary>
        /// Returns the first row of the first result table, or null when the procedure returns no
        /// table or no rows, so callers must check for null before reading columns. Any further
        /// rows are ignored.
        /// </summary>
        public DataRow SelectSubnet(Guid subnetId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubnetSelect", subnetId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        /// <summary>
        /// Indexes the first table directly. A query that matches nothing still yields an empty
        /// DataTable with zero rows, but a procedure that returns no result set makes Tables[0]
        /// throw an IndexOutOfRangeException instead of returning null.
        /// </summary>
        public DataTable SelectSubnets()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubnetSelectAll");
            return ds.Tables[0];
        }

        /// <summary>
        /// The filter id is passed as is, so Guid.Empty is sent as a value here even though
        /// InsertSubnet would have turned the same argument into NULL.
        /// </summary>
        public DataTable SelectSubnetsByConfiguration(Guid configurationId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubnetSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }

        #endregion

        #region Group

        public Guid InsertGroup(Guid configurationId, string  name)
        {
            // The new group's id is not generated here; it is whatever sp_GroupInsert returns as
            // its first column, parsed as a Guid.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_GroupInsert", GetNull(configurationId), name)));
        }

        public int UpdateGroup(Guid groupId, Guid configurationId, string  name)
        {
            // Both groupId and configurationId go through GetNull, so Guid.Empty for either one is
            // sent as NULL, including for the key that names the row.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_GroupUpdate", GetNull(groupId), GetNull(configurationId), name));
        }

        public int DeleteGroup(Guid groupId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_GroupDelete", groupId));
        }

        public DataRow SelectGroup(Guid groupId)
        {
            // Follows the same single-row pattern as SelectSubnet and returns null when nothing
            // matches.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_GroupSelect", groupId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectGroups()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_GroupSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectGroupsByConfiguration(Guid configurationId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_GroupSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }

        #endregion

        #region Subcategory

        public Guid InsertSubcategory(Guid categoryId, string name)
        {
            // categoryId is the only identifier sent; a Guid.Empty category is sent as NULL.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubcategoryInsert", GetNull(categoryId), name)));
        }

        public int UpdateSubcategory(Guid subcategoryId, Guid categoryId, string name)
        {
            // Both subcategoryId and categoryId are Guids placed next to each other, so passing
            // them in the wrong order compiles and binds each to the other's parameter.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubcategoryUpdate", GetNull(subcategoryId), GetNull(categoryId), name));
        }

        public int DeleteSubcategory(Guid subcategoryId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SubcategoryDelete", subcategoryId));
        }

        public DataRow SelectSubcategory(Guid subcategoryId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubcategorySelect", subcategoryId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectSubcategories()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubcategorySelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectSubcategoriesByCategory(Guid categoryId)
        {
            // categoryId is passed without GetNull, unlike in the insert and update above.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SubcategorySelectByCategory", categoryId);
            return ds.Tables[0];
        }

        #endregion

        #region SiteNavigation

        /// <summary>
        /// Returns an open reader rather than a filled DataSet. With the connection-string
        /// overload, SqlHelper opens a connection that closes only when the reader is closed, so
        /// callers must close or dispose the reader, for example in a using block, or the
        /// connection stays open.
        /// </summary>
        public IDataReader GetSiteNavigationElements()
        {
            return SqlHelper.ExecuteReader(this.ConnectionString, "sp_GetSiteNavigationElements");
        }

        #endregion

        #region ConfigurationSetting

        /// <summary>
        /// This entity has no id parameter of its own in the update, delete and select methods;
        /// they name a row by the pair configurationId and settingId. Both ids go through GetNull
        /// here, and the Guid parsed from the scalar result is returned but never used by those
        /// methods.
        /// </summary>
        public Guid InsertConfigurationSetting(Guid configurationId, Guid settingId, bool active, string  permissionFlag, string  value, string  pattern, string  replacement)
        {
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationSettingInsert", GetNull(configurationId), GetNull(settingId), active, permissionFlag, value, pattern, replacement)));
        }

        public int UpdateConfigurationSetting(Guid configurationId, Guid settingId, bool active, string  permissionFlag, string  value, string  pattern, string  replacement)
        {
            // Takes the same seven values in the same order as the insert, with no separate row
            // id, so every field must be supplied even when only one is meant to change.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationSettingUpdate", GetNull(configurationId), GetNull(settingId), active, permissionFlag, value, pattern, replacement));
        }

        public int DeleteConfigurationSetting(Guid configurationId, Guid settingId)
        {
            // Both keys are passed raw, so Guid.Empty is sent as a value here, although the insert
            // and update would have sent NULL for it.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationSettingDelete", configurationId, settingId));
        }

        public DataRow SelectConfigurationSetting(Guid configurationId, Guid settingId)
        {
            // The two Guids are bound by position: configurationId first, then settingId. Passing
            // them in swapped order compiles and silently looks up a different pair.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSettingSelect", configurationId, settingId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectConfigurationSettings()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSettingSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectConfigurationSettingsByConfiguration(Guid configurationId)
        {
            // The filter id is passed unchanged; a procedure that returns no result set makes
            // Tables[0] throw.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSettingSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }

        public DataTable SelectConfigurationSettingsBySetting(Guid settingId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSettingSelectBySetting", settingId);
            return ds.Tables[0];
        }

        #endregion

        #region EventLog
        
        public int DeleteEventLogAll()
        {
            // Sends no parameters. The result is converted like the other deletes and becomes 0
            // when the procedure returns no row.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_EventLogDeleteAll"));
        }
        
        #endregion

        #region Phone

        /// <summary>
        /// Sends nineteen values in a fixed order. Adjacent same-typed pairs such as userId and
        /// configurationId, or createdDate and updatedDate, compile in either order, so the call
        /// must match sp_PhoneInsert's parameter list exactly. Every Guid and DateTime goes through
        /// GetNull, so a phone without a user, subnet, model, firmware or dates sends NULL for
        /// those values. createdDate and updatedDate come from the caller; nothing here stamps the
        /// current time.
        /// </summary>
        public Guid InsertPhone(string macAddress,
            Guid userId, Guid configurationId, string ipAddress, Guid subnetId, string serialNumber, string userAgent, Guid modelId, string model, Guid firmwareId, string firmware, string bootLoader, string extension, DateTime firstFailedDate, bool registrationFailed, int reRegisterCount, string  httpClientPass, DateTime  createdDate, DateTime  updatedDate)
        {
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_PhoneInsert", macAddress,
                GetNull(userId), GetNull(configurationId), ipAddress, GetNull(subnetId), serialNumber, userAgent, GetNull(modelId), model, GetNull(firmwareId), firmware, bootLoader, extension, GetNull(firstFailedDate), registrationFailed, reRegisterCount, httpClientPass, GetNull(createdDate), GetNull(updatedDate))));
        }
    
        /// <summary>
        /// Takes phoneId followed by the insert's nineteen values in the same order, twenty in all.
        /// A caller that means to change one field must still supply every other value, because
        /// each one is sent.
        /// </summary>
        public int UpdatePhone(Guid phoneId, string macAddress, Guid userId, 
            Guid configurationId, string ipAddress, Guid subnetId, string serialNumber, string userAgent, Guid modelId, string model, Guid firmwareId, string firmware, string bootLoader, string extension, DateTime firstFailedDate, bool registrationFailed, int reRegisterCount, string  httpClientPass, DateTime  createdDate, DateTime  updatedDate)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_PhoneUpdate", GetNull(phoneId), macAddress, GetNull(userId), 
            GetNull(configurationId), ipAddress, GetNull(subnetId), serialNumber, userAgent, GetNull(modelId), model, GetNull(firmwareId), firmware, bootLoader, extension, GetNull(firstFailedDate), registrationFailed, reRegisterCount, httpClientPass, GetNull(createdDate), GetNull(updatedDate)));
        }

        public int DeletePhone(Guid phoneId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_PhoneDelete", phoneId));
        }

        public DataRow SelectPhone(Guid phoneId)
        {
            // Returns null when no phone matches, so callers must check before reading columns.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelect", phoneId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectPhones()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectPhonesByConfiguration(Guid configurationId)
        {
            // This and the following list queries each pass their single filter id unchanged and
            // return the first result table, which is empty when nothing matches.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }

        public DataTable SelectPhonesByFirmware(Guid firmwareId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectByFirmware", firmwareId);
            return ds.Tables[0];
        }

        public DataTable SelectPhonesByModel(Guid modelId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectByModel", modelId);
            return ds.Tables[0];
        }

        public DataTable SelectPhonesBySubnet(Guid subnetId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectBySubnet", subnetId);
            return ds.Tables[0];
        }

        public DataTable SelectPhonesByUser(Guid userId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectByUser", userId);
            return ds.Tables[0];
        }

        #endregion

        #region Model

        public Guid InsertModel(string name, string errorMessage, Guid configurationId)
        {
            // Unlike most inserts here, configurationId comes last, after name and errorMessage,
            // so the argument order follows sp_ModelInsert.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ModelInsert", name, errorMessage, GetNull(configurationId))));
        }

        public int UpdateModel(Guid modelId, string name, string errorMessage, Guid configurationId)
        {
            // modelId and configurationId both go through GetNull; the two strings between them
            // keep a reorder of the Guids from compiling unnoticed only if the strings move too.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ModelUpdate", GetNull(modelId), name, errorMessage, GetNull(configurationId)));
        }

        public int DeleteModel(Guid modelId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ModelDelete", modelId));
        }

        public DataRow SelectModel(Guid modelId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ModelSelect", modelId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectModels()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ModelSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectModelsByConfiguration(Guid configurationId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ModelSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }
        
        #endregion

        #region Configuration

        public Guid InsertConfiguration(string name, string description, bool isDefault)
        {
            // isDefault is forwarded as a plain bool; nothing in this method reads or changes the
            // flag on any other configuration.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationInsert", name, description, isDefault)));
        }

        public int UpdateConfiguration(Guid configurationId, string name, string description, bool isDefault)
        {
            // configurationId goes through GetNull, so Guid.Empty names no row and is sent as
            // NULL.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationUpdate", GetNull(configurationId), name, description, isDefault));
        }

        public int DeleteConfiguration(Guid configurationId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_ConfigurationDelete", configurationId));
        }

        public DataRow SelectConfiguration(Guid configurationId)
        {
            // Returns null when the id matches nothing.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSelect", configurationId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectConfigurations()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_ConfigurationSelectAll");
            return ds.Tables[0];
        }
        
        #endregion

        #region User

        public Guid InsertUser(Guid groupId, string  userName, string  password, DateTime  passwordUpdate, DateTime  passwordUpdateAD, DateTime  createdDate, DateTime  updatedDate, DateTime  lastAccessDate)
        {
            // The password string is forwarded exactly as the caller gives it, so any
            // transformation has to happen before this call. Each of the five dates goes through
            // GetNull, so a date left at DateTime.MinValue is sent as NULL.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_UserInsert", GetNull(groupId), userName, password, GetNull(passwordUpdate), GetNull(passwordUpdateAD), GetNull(createdDate), GetNull(updatedDate), GetNull(lastAccessDate))));
        }

        public int UpdateUser(Guid userId, Guid groupId, string  userName, string  password, DateTime  passwordUpdate, DateTime  passwordUpdateAD, DateTime  createdDate, DateTime  updatedDate, DateTime  lastAccessDate)
        {
            // Takes userId followed by the insert's eight values in the same order; the five
            // adjacent DateTime parameters compile in any order, so their position must match
            // sp_UserUpdate.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_UserUpdate", GetNull(userId), GetNull(groupId), userName, password, GetNull(passwordUpdate), GetNull(passwordUpdateAD), GetNull(createdDate), GetNull(updatedDate), GetNull(lastAccessDate)));
        }

        public int DeleteUser(Guid userId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_UserDelete", userId));
        }

        public DataRow SelectUser(Guid userId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_UserSelect", userId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectUsers()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_UserSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectUsersByGroup(Guid groupId)
        {
            // groupId is passed unchanged, so Guid.Empty is sent as a value rather than as NULL.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_UserSelectByGroup", groupId);
            return ds.Tables[0];
        }

        #endregion

        #region EventLog

        public Guid InsertEventLog(
            Guid phoneId, Guid userId, string macAddress, string ipAddress, string userAgent, string eventSource, string eventMessage, string eventType, DateTime  eventDate)
        {
            // phoneId and userId go through GetNull, so an entry for an unknown phone or user can
            // be written by passing Guid.Empty, which is sent as NULL. eventDate comes from the
            // caller, and DateTime.MinValue is sent as NULL.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_EventLogInsert",
                GetNull(phoneId), GetNull(userId), macAddress, ipAddress, userAgent, eventSource, eventMessage, eventType, GetNull(eventDate))));
        }

        public int UpdateEventLog(Guid eventLogId, 
            Guid phoneId, Guid userId, string macAddress, string ipAddress, string userAgent, string eventSource, string eventMessage, string eventType, DateTime  eventDate)
        {
            // Takes eventLogId followed by the insert's nine values in the same order; the six
            // adjacent strings compile in any order, so their position must match
            // sp_EventLogUpdate.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_EventLogUpdate", GetNull(eventLogId), 
            GetNull(phoneId), GetNull(userId), macAddress, ipAddress, userAgent, eventSource, eventMessage, eventType, GetNull(eventDate)));
        }

        public int DeleteEventLog(Guid eventLogId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_EventLogDelete", eventLogId));
        }

        public DataRow SelectEventLog(Guid eventLogId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_EventLogSelect", eventLogId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectEventLogs()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_EventLogSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectEventLogsByUser(Guid userId)
        {
            // Selects by userId only, passed unchanged.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_EventLogSelectByUser", userId);
            return ds.Tables[0];
        }
        
        #endregion

        #region Setting

        public Guid InsertSetting(Guid categoryId, Guid subcategoryId, string name, int settingIndex, bool encrypted)
        {
            // categoryId and subcategoryId are both GetNull-mapped, so a setting can be sent with
            // either one as NULL. settingIndex and encrypted are forwarded as a plain int and
            // bool; nothing in this method encrypts any value.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SettingInsert", GetNull(categoryId), GetNull(subcategoryId), name, settingIndex, encrypted)));
        }

        public int UpdateSetting(Guid settingId, Guid categoryId, Guid subcategoryId, string name, int settingIndex, bool encrypted)
        {
            // settingId, categoryId and subcategoryId are three adjacent Guids, so an
            // argument-order mistake compiles and binds the wrong ids.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SettingUpdate", GetNull(settingId), GetNull(categoryId), GetNull(subcategoryId), name, settingIndex, encrypted));
        }

        public int DeleteSetting(Guid settingId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_SettingDelete", settingId));
        }

        public DataRow SelectSetting(Guid settingId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SettingSelect", settingId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else 
                return null;
        }

        public DataTable SelectSettings()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SettingSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectSettingsByCategory(Guid categoryId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SettingSelectByCategory", categoryId);
            return ds.Tables[0];
        }

        public DataTable SelectSettingsBySubcategory(Guid subcategoryId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_SettingSelectBySubcategory", subcategoryId);
            return ds.Tables[0];
        }


        #endregion


        #region Phone (extras)

        public DataRow SelectPhoneByMacAddress(string macAddress)
        {
            // The MAC address is sent exactly as given, with no change of case or separators here,
            // so any normalization has to be done by the caller before lookup. Returns the first
            // matching row, or null when there is none.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_PhoneSelectByMacAddress", macAddress);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }


        #endregion

        #region AppConfig

        public Guid InsertAppConfig(string name, string value)
        {
            // Sends only the name and value strings and returns the scalar result parsed as a
            // Guid; a non-GUID result throws a FormatException.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_AppConfigInsert", name, value)));
        }

        public int UpdateAppConfig(Guid id, string name, string value)
        {
            // id goes through GetNull, so Guid.Empty is sent as NULL.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_AppConfigUpdate", GetNull(id), name, value));
        }

        public int DeleteAppConfig(Guid id)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_AppConfigDelete", id));
        }

        public DataRow SelectAppConfig(Guid id)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_AppConfigSelect", id);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectAppConfigs()
        {
            // Returns every stored name/value pair as one table; there is no lookup by name in
            // this class.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_AppConfigSelectAll");
            return ds.Tables[0];
        }


        #endregion

        #region Firmware

        public Guid InsertFirmware(Guid modelId, Guid configurationId, string version, string description, string bootLoader, Guid upgardeTo, bool sendXML, string fileUrl)
        {
            // upgardeTo goes through GetNull like the other ids, so Guid.Empty sends NULL for it.
            // modelId and configurationId are adjacent Guids whose order must match
            // sp_FirmwareInsert, while sendXML and fileUrl are forwarded unchanged.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_FirmwareInsert", 
                GetNull(modelId), GetNull(configurationId), version, description, bootLoader, GetNull(upgardeTo), sendXML, fileUrl)));
        }

        public int UpdateFirmware(Guid firmwareId, Guid modelId, Guid configurationId, string  version, string  description, string bootLoader, Guid upgardeTo, bool sendXML, string fileUrl)
        {
            // Takes firmwareId followed by the insert's eight values in the same order; all four
            // Guids are GetNull-mapped.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_FirmwareUpdate", 
                GetNull(firmwareId), GetNull(modelId), GetNull(configurationId), version, description, bootLoader, GetNull(upgardeTo), sendXML, fileUrl));
        }

        public int DeleteFirmware(Guid firmwareId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_FirmwareDelete", firmwareId));
        }

        public DataRow SelectFirmware(Guid firmwareId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_FirmwareSelect", firmwareId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectFirmwares()
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_FirmwareSelectAll");
            return ds.Tables[0];
        }

        public DataTable SelectFirmwaresByConfiguration(Guid configurationId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_FirmwareSelectByConfiguration", configurationId);
            return ds.Tables[0];
        }

        public DataTable SelectFirmwaresByModel(Guid modelId)
        {
            // modelId is passed unchanged, so Guid.Empty is sent as a value here.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_FirmwareSelectByModel", modelId);
            return ds.Tables[0];
        }

        #endregion

        #region Category

        public Guid InsertCategory(string name)
        {
            // name is the only value sent, and the returned Guid is parsed from the procedure's
            // scalar result.
            return new Guid(Convert.ToString(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_CategoryInsert", name)));
        }

        public int UpdateCategory(Guid categoryId, string name)
        {
            // categoryId goes through GetNull, so Guid.Empty is sent as NULL for the key.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_CategoryUpdate", GetNull(categoryId), name));
        }

        public int DeleteCategory(Guid categoryId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnectionString, "sp_CategoryDelete", categoryId));
        }

        public DataRow SelectCategory(Guid categoryId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_CategorySelect", categoryId);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            else
                return null;
        }

        public DataTable SelectCategories()
        {
            // Throws an IndexOutOfRangeException, rather than returning null, if the procedure
            // returns no result set.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnectionString, "sp_CategorySelectAll");
            return ds.Tables[0];
        }

        #endregion



        #region Properties

        /// <summary>
        /// Set by the constructor from the "cnn" entry and read by every method on each call, so
        /// assigning another string afterwards redirects all later calls on this instance. The
        /// setter does no checking, so a null or unusable value surfaces only when the next method
        /// runs.
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion
    }

}
