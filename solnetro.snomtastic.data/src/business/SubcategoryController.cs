using System;

namespace solnetro.snomtastic.data.business
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// Object data source for subcategories. Lists are read fully and then sorted in memory.
    /// </summary>
    [DataObject(true)]
    public class SubcategoryController
    {
        /// <param name="dr">The DataRow containing the data</param>
        /// <description>Fills a SubcategoryInfo object from a data row</description>
        private SubcategoryInfo ObjectFromDataRow( DataRow dr )
        {
            // A null row maps to null, so a missing record gives null to the caller.
            if ( dr != null )
            {
                SubcategoryInfo si = new SubcategoryInfo( );

                // SubcategoryId and CategoryId have no DBNull check. Name falls back to
                // String.Empty.
                si.SubcategoryId = dr.Field<Guid>( "SubcategoryId" );
                si.CategoryId = dr.Field<Guid>( "CategoryId" );
                si.Name = dr["Name"] != System.DBNull.Value ? dr.Field<String>( "Name" ) : String.Empty;

                return si;
            }

            return null;
        }

        /// <param name="dt">The DataTable containing the list of records</param>
        /// <description>Builds a strongly typed collection of SubcategoryInfo objects out of a 
        /// DataTable that contains the necessary records</description>
        private List<SubcategoryInfo> ListFromDataTable( DataTable dt )
        {
            List<SubcategoryInfo> colSubcategorys = new List<SubcategoryInfo>( );

            foreach ( DataRow dr in dt.Rows )
            {
                // Every row in the table is mapped, so the list keeps the provider's row count and
                // order.
                colSubcategorys.Add( ObjectFromDataRow( dr ) );
            }

            return colSubcategorys;
        }

        public SqlDataProvider DataProvider { get; set; }
        public SubcategoryController( )
        {
            this.DataProvider = new SqlDataProvider( );
        }

        /// <param name="oi">The SubcategoryInfo class containing the record to insert</param>
        /// <description>Inserts a new record into the Subcategory table from the passed in SubcategoryInfo class</description>
        [DataObjectMethod( DataObjectMethodType.Insert, true )]
        public Guid InsertSubcategory( SubcategoryInfo oi )
        {
            // The provider returns the new SubcategoryId. oi.SubcategoryId is ignored.
            return DataProvider.InsertSubcategory( oi.CategoryId,
                                 oi.Name );
        }

        /// <param name="oi">The SubcategoryInfo class corresponding to the record to update in the database</param>
        /// <description>Updates a record in the Subcategory table from the passed in SubcategoryInfo class</description>
        [DataObjectMethod( DataObjectMethodType.Update, true )]
        public int UpdateSubcategory( SubcategoryInfo oi )
        {
            // A return value of 0 means no row had oi.SubcategoryId.
            return DataProvider.UpdateSubcategory( oi.SubcategoryId,
                                     oi.CategoryId,
                                     oi.Name );
        }

        /// <param name="subcategoryId">The Id of the Subcategory record to delete</param>
        /// <description>Deletes a record in the Subcategory table from the passed in SubcategoryId</description>
        [DataObjectMethod( DataObjectMethodType.Delete, true )]
        public int DeleteSubcategory( Guid subcategoryId )
        {
            return DataProvider.DeleteSubcategory( subcategoryId );
        }

        /// <param name="subcategoryId">The Id of the Subcategory record to retrieve</param>
        /// <returns>A single SubcategoryInfo object corresponding to the passed in SubcategoryId</returns>
        /// <description>Retrieves a record in the Subcategory table from the passed in SubcategoryId</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public SubcategoryInfo SelectSubcategory( Guid subcategoryId )
        {

            // Returns null when no record matches.
            return ObjectFromDataRow( DataProvider.SelectSubcategory( subcategoryId ) );

        }

        /// <returns>A List collection containing SubcategoryInfo objects</returns>
        /// <description>Retrieves all records in the Subcategory table</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubcategoryInfo> SelectSubcategories( )
        {
            return ListFromDataTable( DataProvider.SelectSubcategories() );
        }

        /// <param name="sortExpression">The field to sort by</param>
        /// <returns>A sorted list collection containing SubcategoryInfo objects</returns>
        /// <description>Retrieves all records in the Subcategory table sorted in a particular order</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubcategoryInfo> SelectSubcategories( string sortExpression )
        {
            List<SubcategoryInfo> results = SelectSubcategories( );
            // A null sortExpression throws here. An empty one skips sorting.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SubcategoryComparer( sortExpression ) );
            }
            return results;
        }

        /// <param name="categoryId">The Id of the entity to select related records for.</param>
        /// <returns>A List collection containing SubcategoryInfo objects</returns>	
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubcategoryInfo> SelectSubcategoriesByCategory( Guid categoryId )
        {
            return ListFromDataTable( DataProvider.SelectSubcategoriesByCategory( categoryId ) );
        }

        /// <summary>
        /// Unlike the one-argument overload, this overload has no DataObjectMethod attribute.
        /// </summary>
        public List<SubcategoryInfo> SelectSubcategoriesByCategory( Guid categoryId, string sortExpression )
        {
            List<SubcategoryInfo> results = SelectSubcategoriesByCategory( categoryId );
            // Null throws and empty leaves the provider's order.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SubcategoryComparer( sortExpression ) );
            }
            return results;
        }
    }
}
