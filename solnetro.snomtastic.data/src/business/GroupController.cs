/*
 * Maps group rows between the SQL data provider and GroupInfo objects, each group tied to a
 * configuration by ConfigurationId. Writes forward the object's fields. Selects by id, all, or by
 * configuration turn rows into objects through ObjectFromDataRow, and the sort-expression
 * overloads sort the fetched list in memory with GroupComparer.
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
    public class GroupController
    {
        /// <summary>
        /// Gives null when no row was found. A NULL ConfigurationId reads as Guid.Empty and a NULL
        /// Name as an empty string, while GroupId must be present.
        /// </summary>
        private GroupInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                GroupInfo oi = new GroupInfo();
                oi.GroupId = dr.Field<Guid>("GroupId");
                oi.ConfigurationId = (dr["ConfigurationId"] != DBNull.Value ? dr.Field<Guid>("ConfigurationId") : Guid.Empty);
                oi.Name = (dr["Name"] != DBNull.Value ? dr.Field<string>("Name") : string.Empty);

                return oi;
            }
        }

        /// <summary>
        /// Keeps the table's row order, and an empty table gives an empty list rather than null.
        /// </summary>
        private List<GroupInfo> ListFromDataTable(DataTable dt)
        {
            List<GroupInfo> list = new List<GroupInfo>();
            
            foreach(DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }

            return list;
        }

        public SqlDataProvider DataProvider { get; set; }

        public GroupController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertGroup(GroupInfo oi)
        {
            // GroupId is not sent on insert, and the Guid returned comes from the provider.
            return DataProvider.InsertGroup(oi.ConfigurationId, oi.Name);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateGroup(GroupInfo oi)
        {
            // GroupId picks the row to change, and the returned int is whatever the provider
            // reports.
            return DataProvider.UpdateGroup(oi.GroupId, oi.ConfigurationId, oi.Name);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteGroup(Guid groupId)
        {
            return DataProvider.DeleteGroup(groupId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public GroupInfo SelectGroup(Guid groupId)
        {
            return ObjectFromDataRow(DataProvider.SelectGroup(groupId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<GroupInfo> SelectGroups()
        {
            return ListFromDataTable(DataProvider.SelectGroups());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<GroupInfo> SelectGroups(string sortExpression)
        {
            List<GroupInfo> list = SelectGroups();
            // Sorting only happens for a non-empty expression, and the expression itself must not
            // be null.
            if (sortExpression.Length > 0)
            {
                list.Sort(new GroupComparer(sortExpression));
            }
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<GroupInfo> SelectGroupsByConfiguration(Guid configurationId)
        {
            return ListFromDataTable(DataProvider.SelectGroupsByConfiguration(configurationId));
        }

        /// <summary>
        /// The provider filters by configuration, then only that subset is sorted here.
        /// </summary>
        public List<GroupInfo> SelectGroupsByConfiguration(Guid configurationId, string sortExpression)
        {
            List<GroupInfo> list = SelectGroupsByConfiguration(configurationId);
            if (sortExpression.Length > 0)
            {
                list.Sort(new GroupComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }

    


}
