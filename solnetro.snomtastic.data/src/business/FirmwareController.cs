/*
 * Maps firmware rows between the SQL data provider and FirmwareInfo objects. Inserts and updates
 * pass every field of the object to the provider. Selects fetch by id, all, by configuration or by
 * model and convert rows through ObjectFromDataRow, and the overloads that take a sort expression
 * sort the fetched list in memory with FirmwareComparer.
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
    public class FirmwareController
    {
        /// <summary>
        /// Returns null for a missing row, and SelectFirmware passes that null on to its caller.
        /// </summary>
        private FirmwareInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                FirmwareInfo oi = new FirmwareInfo();
                oi.FirmwareId = dr.Field<Guid>("FirmwareId");
                // NULL foreign keys become Guid.Empty and NULL text becomes an empty string, so
                // callers test for Guid.Empty rather than null. Writing the object back then
                // passes Guid.Empty, not NULL, to the provider.
                oi.ModelId = dr["ModelId"] != DBNull.Value ? dr.Field<Guid>("ModelId") : Guid.Empty;
                oi.ConfigurationId = (dr["ConfigurationId"] != DBNull.Value ? dr.Field<Guid>("ConfigurationId") : Guid.Empty);
                oi.Version = (dr["Version"] != DBNull.Value ? dr.Field<string>("Version") : string.Empty);
                oi.Description = (dr["Description"] != DBNull.Value ? dr.Field<string>("Description") : string.Empty);
                oi.BootLoader = (dr["BootLoader"] != DBNull.Value ? dr.Field<string>("BootLoader") : string.Empty);
                oi.UpgardeTo = (dr["UpgardeTo"] != DBNull.Value ? dr.Field<Guid>("UpgardeTo") : Guid.Empty);
                // A NULL SendXML reads as false.
                oi.SendXML = (dr["SendXML"] != DBNull.Value ? dr.Field<Boolean>("SendXML") : false);
                oi.FileUrl = (dr["FileUrl"] != DBNull.Value ? dr.Field<string>("FileUrl") : string.Empty);

                return oi;
            }
        }

        /// <summary>
        /// Row order is kept, and an empty table yields an empty list.
        /// </summary>
        private List<FirmwareInfo> ListFromDataTable(DataTable dt)
        {
            List<FirmwareInfo> list = new List<FirmwareInfo>();
            
            foreach(DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }

            return list;
        }

        public SqlDataProvider DataProvider { get; set; }

        public FirmwareController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertFirmware(FirmwareInfo oi)
        {
            // The object's FirmwareId is not sent, and the Guid returned comes from the provider.
            return DataProvider.InsertFirmware(oi.ModelId, oi.ConfigurationId, oi.Version, oi.Description, oi.BootLoader, oi.UpgardeTo, oi.SendXML, oi.FileUrl);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateFirmware(FirmwareInfo oi)
        {
            // Uses the same argument order as the insert, with FirmwareId first to select the row
            // to change. The int comes straight from the provider.
            return DataProvider.UpdateFirmware(oi.FirmwareId, oi.ModelId, oi.ConfigurationId, oi.Version, oi.Description, oi.BootLoader, oi.UpgardeTo, oi.SendXML, oi.FileUrl);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteFirmware(Guid firmwareId)
        {
            return DataProvider.DeleteFirmware(firmwareId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public FirmwareInfo SelectFirmware(Guid firmwareId)
        {
            return ObjectFromDataRow(DataProvider.SelectFirmware(firmwareId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<FirmwareInfo> SelectFirmwares()
        {
            return ListFromDataTable(DataProvider.SelectFirmwares());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<FirmwareInfo> SelectFirmwares(string sortExpression)
        {
            List<FirmwareInfo> list = SelectFirmwares();
            // The expression must be non-null, and an empty one keeps the provider's order.
            if (sortExpression.Length > 0)
            {
                list.Sort(new FirmwareComparer(sortExpression));
            }
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<FirmwareInfo> SelectFirmwaresByConfiguration(Guid configurationId)
        {
            return ListFromDataTable(DataProvider.SelectFirmwaresByConfiguration(configurationId));
        }

        /// <summary>
        /// The provider filters first and the sort runs in memory afterwards, so it covers only
        /// this configuration's firmwares.
        /// </summary>
        public List<FirmwareInfo> SelectFirmwaresByConfiguration(Guid configurationId, string sortExpression)
        {
            List<FirmwareInfo> list = SelectFirmwaresByConfiguration(configurationId);
            if (sortExpression.Length > 0)
            {
                list.Sort(new FirmwareComparer(sortExpression));
            }
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<FirmwareInfo> SelectFirmwaresByModel(Guid modelId)
        {
            return ListFromDataTable(DataProvider.SelectFirmwaresByModel(modelId));
        }

        /// <summary>
        /// Follows the same pattern by model: the provider filters, then the list is sorted here
        /// when an expression is given.
        /// </summary>
        public List<FirmwareInfo> SelectFirmwaresByModel(Guid modelId, string sortExpression)
        {
            List<FirmwareInfo> list = SelectFirmwaresByModel(modelId);
            if (sortExpression.Length > 0)
            {
                list.Sort(new FirmwareComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }

    
}
