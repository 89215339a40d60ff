#region

using System;

#endregion

namespace solnetro.snomtastic.data.business
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// Object data source for settings. Reads map rows to SettingInfo and sort them in memory.
    /// </summary>
    [DataObject(true)]
    public class SettingController
    {
        public SqlDataProvider DataProvider { get; set; }
        public SettingController( )
        {
            this.DataProvider = new SqlDataProvider( );
        }

        /// <param name="oi">The SettingInfo class containing the record to insert</param>
        /// <description>Inserts a new record into the Setting table from the passed in SettingInfo class</description>
        [DataObjectMethod( DataObjectMethodType.Insert, true )]
        public Guid InsertSetting( SettingInfo oi )
        {
            // SettingId is not passed. The provider generates it, so the returned Guid is the only
            // record of the new id.
            return DataProvider.InsertSetting( oi.CategoryId,
                                 oi.SubcategoryId,
                                 oi.Name,
                                 oi.SettingIndex,
                                 oi.Encrypted );
        }

        /// <param name="oi">The SettingInfo class corresponding to the record to update in the database</param>
        /// <description>Updates a record in the Setting table from the passed in SettingInfo class</description>
        [DataObjectMethod( DataObjectMethodType.Update, true )]
        public int UpdateSetting( SettingInfo oi )
        {
            return DataProvider.UpdateSetting( oi.SettingId,
                                     oi.CategoryId,
                                     oi.SubcategoryId,
                                     oi.Name,
                                     oi.SettingIndex,
                                     oi.Encrypted );
        }

        /// <param name="settingId">The Id of the Setting record to delete</param>
        /// <description>Deletes a record in the Setting table from the passed in SettingId</description>
        [DataObjectMethod( DataObjectMethodType.Delete, true )]
        public int DeleteSetting( Guid settingId )
        {
            return DataProvider.DeleteSetting( settingId );
        }

        /// <param name="settingId">The Id of the Setting record to retrieve</param>
        /// <returns>A single SettingInfo object corresponding to the passed in SettingId</returns>
        /// <description>Retrieves a record in the Setting table from the passed in SettingId</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public SettingInfo SelectSetting( Guid settingId )
        {

            // Returns null when the provider returns no row.
            return ObjectFromDataRow( DataProvider.SelectSetting( settingId ) );

        }

        /// <returns>A List collection containing SettingInfo objects</returns>
        /// <description>Retrieves all records in the Setting table</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SettingInfo> SelectSettings( )
        {
            return ListFromDataTable( DataProvider.SelectSettings() );
        }

        /// <param name="sortExpression">The field to sort by</param>
        /// <returns>A sorted list collection containing SettingInfo objects</returns>
        /// <description>Retrieves all records in the Setting table sorted in a particular order</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SettingInfo> SelectSettings( string sortExpression )
        {
            List<SettingInfo> results = SelectSettings( );
            // A null sortExpression throws here. An empty one leaves the provider's order.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SettingComparer( sortExpression ) );
            }
            return results;
        }

        /// <param name="categoryId">The Id of the entity to select related records for.</param>
        /// <returns>A List collection containing SettingInfo objects</returns>	
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SettingInfo> SelectSettingsByCategory( Guid categoryId )
        {
            return ListFromDataTable( DataProvider.SelectSettingsByCategory( categoryId ) );
        }



        /// <summary>
        /// Unlike the one-argument overload, this overload has no DataObjectMethod attribute.
        /// </summary>
        public List<SettingInfo> SelectSettingsByCategory( Guid categoryId, string sortExpression )
        {
            List<SettingInfo> results = SelectSettingsByCategory( categoryId );
            // Null throws and empty skips sorting. Sorting happens after the whole category list
            // is loaded.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SettingComparer( sortExpression ) );
            }
            return results;
        }

        /// <param name="subcategoryId">The Id of the entity to select related records for.</param>
        /// <returns>A List collection containing SettingInfo objects</returns>	
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SettingInfo> SelectSettingsBySubcategory( Guid subcategoryId )
        {
            return ListFromDataTable( DataProvider.SelectSettingsBySubcategory( subcategoryId ) );
        }

        /// <summary>
        /// Unlike the one-argument overload, this overload has no DataObjectMethod attribute.
        /// </summary>
        public List<SettingInfo> SelectSettingsBySubcategory( Guid subcategoryId, string sortExpression )
        {
            List<SettingInfo> results = SelectSettingsBySubcategory( subcategoryId );
            // Same rule as the other overloads: null throws and empty means no sorting.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SettingComparer( sortExpression ) );
            }
            return results;
        }

        #region Utility Methods

        /// <param name="dr">The DataRow containing the data</param>
        /// <description>Fills a SettingInfo object from a data row</description>
        private SettingInfo ObjectFromDataRow( DataRow dr )
        {
            // A null row maps to null, so a missing record gives null rather than an exception.
            if ( dr != null )
            {
                SettingInfo si = new SettingInfo( );

                si.SettingId = dr.Field<Guid>( "SettingId" );
                // CategoryId, SubcategoryId and Encrypted are read without DBNull checks, so nulls
                // in those columns throw. Name may come back null.
                si.CategoryId = dr.Field<Guid>( "CategoryId" );
                si.SubcategoryId = dr.Field<Guid>( "SubcategoryId" );
                si.Name = dr.Field<String>( "Name" );
                // A null SettingIndex maps to -1, which keeps it apart from real indexes starting
                // at 0.
                si.SettingIndex = dr["SettingIndex"] != System.DBNull.Value ? dr.Field<int>( "SettingIndex" ) : -1;
                si.Encrypted = dr.Field<Boolean>( "Encrypted" );

                return si;
            }

            return null;
        }

        /// <param name="dt">The DataTable containing the list of records</param>
        /// <description>Builds a strongly typed collection of SettingInfo objects out of a 
        /// DataTable that contains the necessary records</description>
        private List<SettingInfo> ListFromDataTable( DataTable dt )
        {
            List<SettingInfo> colSettings = new List<SettingInfo>( );

            foreach ( DataRow dr in dt.Rows )
            {
                // Each row in the table becomes one entry, so the list keeps the provider's row
                // order.
                colSettings.Add( ObjectFromDataRow( dr ) );
            }

            return colSettings;
        }		

        #endregion
    }
}
