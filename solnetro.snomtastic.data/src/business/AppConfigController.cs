/*
 * Maps app-config rows between the SQL data provider and AppConfigInfo objects for data-bound
 * pages. Write calls pass an object's fields straight to the provider. Reads turn a DataRow or
 * DataTable into objects through ObjectFromDataRow, and the sortable overload sorts the fetched
 * list in memory.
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
    public class AppConfigController
    {
        /// <summary>
        /// Returns null when the provider found no row, so SelectAppConfig yields null for an
        /// unknown id. A NULL Name or Value becomes an empty string, while Id must be present.
        /// </summary>
        private AppConfigInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                AppConfigInfo oi = new AppConfigInfo();
                oi.Id = dr.Field<Guid>("Id");
                oi.Name = (dr["Name"] != DBNull.Value ? dr.Field<string>("Name") : string.Empty);
                oi.Value = (dr["Value"] != DBNull.Value ? dr.Field<string>("Value") : string.Empty);

                return oi;
            }
        }

        /// <summary>
        /// Keeps the table's row order, and an empty table gives an empty list rather than null.
        /// </summary>
        private List<AppConfigInfo> ListFromDataTable(DataTable dt)
        {
            List<AppConfigInfo> list = new List<AppConfigInfo>();
            
            foreach(DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }

            return list;
        }

        /// <summary>
        /// Each call reads this property when it runs, so a provider set after construction is the
        /// one used.
        /// </summary>
        public SqlDataProvider DataProvider { get; set; }

        public AppConfigController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertAppConfig(AppConfigInfo oi)
        {  
            return DataProvider.InsertAppConfig(oi.Name, oi.Value);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateAppConfig(AppConfigInfo oi)
        {
            return DataProvider.UpdateAppConfig(oi.Id, oi.Name, oi.Value);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteAppConfig(Guid id)
        {
            return DataProvider.DeleteAppConfig(id);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public AppConfigInfo SelectAppConfig(Guid id)
        {
            return ObjectFromDataRow(DataProvider.SelectAppConfig(id));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<AppConfigInfo> SelectAppConfigs()
        {
            return ListFromDataTable(DataProvider.SelectAppConfigs());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<AppConfigInfo> SelectAppConfigs(string sortExpression)
        {
            List<AppConfigInfo> list = SelectAppConfigs();
            // An empty expression keeps the provider's order. The string must not be null, because
            // its Length is read.
            if (sortExpression.Length > 0)
            {
                list.Sort(new AppConfigComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }

    


}
