/*
 * Builds the site navigation list by reading SiteNavInfo objects straight from a data reader
 * returned by the SQL data provider. FillCollection advances the reader and calls FillObject for
 * each row without letting it read or close. FillCollection then closes the reader itself once all
 * rows are consumed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class SiteNavController
    {
        private List<SiteNavInfo> FillCollection(IDataReader dr)
        {
            return FillCollection(dr, true);
        }

        private List<SiteNavInfo> FillCollection(IDataReader dr, Boolean ManageDataReader)
        {
            List<SiteNavInfo> objs = new List<SiteNavInfo>();
            while (dr.Read())
            {
                // Passing false stops FillObject from calling Read again, which would skip every
                // other row, and from closing the reader partway through the loop.
                objs.Add(FillObject(dr, false));
            }
            
            if (ManageDataReader && dr != null)
            {
                dr.Close();
            }

            return objs;
        }

        private SiteNavInfo FillObject(IDataReader dr)
        {
            return FillObject(dr, true);
        }

        private SiteNavInfo FillObject(IDataReader dr, Boolean ManageDataReader)
        {
            if (dr == null)
            {
                return null;
            }

            // In managed mode FillObject reads the first row itself and returns null when there is
            // none.
            if (ManageDataReader && !dr.Read())
            {
                return null;
            }


            SiteNavInfo oi = new SiteNavInfo();
            // Columns are matched by name, so their order does not matter. Unknown columns are
            // skipped and absent ones keep their defaults. SiteNavId and SortOrder have no NULL
            // check, unlike the other fields.
            for (int i = 0; i < dr.FieldCount; i++)
            {
                switch (dr.GetName(i))
                {
                    case "SiteNavId":
                        oi.SiteNavId = dr.GetGuid(i);
                        break;
                    case "Name":
                        oi.Name = (dr.IsDBNull(i) ? string.Empty : dr.GetString(i));
                        break;
                    case "ImageUrl":
                        oi.ImageUrl = (dr.IsDBNull(i) ? string.Empty : dr.GetString(i));
                        break;
                    case "ControlUrl":
                        oi.ControlUrl = (dr.IsDBNull(i) ? string.Empty : dr.GetString(i));
                        break;
                    case "ParentId":
                        // A NULL ParentId becomes Guid.Empty.
                        oi.ParentId = (dr.IsDBNull(i) ? Guid.Empty : dr.GetGuid(i));
                        break;
                    case "SortOrder":
                        oi.SortOrder = dr.GetInt32(i);
                        break;
                    default:
                        break;
                }
            }
            if (ManageDataReader && dr != null)
            {
                dr.Close();
            }

            return oi;
        }

        public SqlDataProvider DataProvider { get; set; }

        public SiteNavController()
        {
            DataProvider = new SqlDataProvider();
        }


        public List<SiteNavInfo> GetSiteNavigationElements()
        {
            return FillCollection(DataProvider.GetSiteNavigationElements());
        }
    }
}
