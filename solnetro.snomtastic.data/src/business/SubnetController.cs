namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// Object data source for subnets. Every list method reads all matching rows from the provider
    /// and maps them one by one, and any sorting happens in memory afterwards.
    /// </summary>
    [DataObject(true)]
    public class SubnetController
    {
        /// <param name="dr">The DataRow containing the data</param>
        /// <description>Fills a Subnet object from a data row</description>
        private SubnetInfo ObjectFromDataRow( DataRow dr )
        {
            // A null row gives a null result, so SelectSubnet returns null when the provider finds
            // no record and callers must check for it.
            if ( dr != null )
            {
                SubnetInfo si = new SubnetInfo( );

                // SubnetId is read without a DBNull check. A null id in the row makes Field<Guid>
                // throw instead of defaulting.
                si.SubnetId = dr.Field<Guid>( "SubnetId" );
                // Nullable columns fall back to defaults: Guid.Empty for ids, String.Empty for
                // text and -1 for the integer range bounds.
                si.ConfigurationId = dr["ConfigurationId"] != System.DBNull.Value ? dr.Field<Guid>( "ConfigurationId" ) : Guid.Empty;
                si.IP = dr["IP"] != System.DBNull.Value ? dr.Field<String>( "IP" ) : String.Empty;
                si.Mask = dr["Mask"] != System.DBNull.Value ? dr.Field<String>( "Mask" ) : String.Empty;
                si.StartIP = dr["StartIP"] != System.DBNull.Value ? dr.Field<String>( "StartIP" ) : String.Empty;
                si.EndIP = dr["EndIP"] != System.DBNull.Value ? dr.Field<String>( "EndIP" ) : String.Empty;
                // -1 marks a missing bound. A stored range such as 0 to 4294967295 still fits
                // Int64, so -1 cannot clash with a real address value.
                si.StartInt = dr["StartInt"] != System.DBNull.Value ? dr.Field<Int64>( "StartInt" ) : -1;
                si.EndInt = dr["EndInt"] != System.DBNull.Value ? dr.Field<Int64>( "EndInt" ) : -1;

                return si;
            }

            return null;
        }

        /// <param name="dt">The DataTable containing the list of records</param>
        /// <description>Builds a strongly typed collection of Subnet objects out of a 
        /// DataTable that contains the necessary records</description>
        private List<SubnetInfo> ListFromDataTable( DataTable dt )
        {
            List<SubnetInfo> colSubnets = new List<SubnetInfo>( );

            foreach ( DataRow dr in dt.Rows )
            {
                // A row is never null inside dt.Rows, so every list entry is a filled object. The
                // method throws if dt itself is null.
                colSubnets.Add( ObjectFromDataRow( dr ) );
            }

            return colSubnets;
        }

        /// <summary>
        /// Settable so that another provider can be assigned after construction. Each controller
        /// instance otherwise creates its own provider.
        /// </summary>
        public SqlDataProvider DataProvider { get; set; }
        public SubnetController( )
        {
            this.DataProvider = new SqlDataProvider( );
        }

        [DataObjectMethod( DataObjectMethodType.Insert, true )]
        public Guid InsertSubnet( SubnetInfo oi )
        {
            // SubnetId is not passed. The provider assigns the id and returns it, and oi is left
            // unchanged.
            return DataProvider.InsertSubnet( oi.ConfigurationId,
                                 oi.IP,
                                 oi.Mask,
                                 oi.StartIP,
                                 oi.EndIP,
                                 oi.StartInt,
                                 oi.EndInt );
        }

        /// <param name="oi">The SubnetInfo class corresponding to the record to update in the database</param>
        /// <description>Updates a record in the Subnet table from the passed in SubnetInfo class</description>
        [DataObjectMethod( DataObjectMethodType.Update, true )]
        public int UpdateSubnet( SubnetInfo oi )
        {
            // Returns the provider's affected-row count. A result of 0 means no record matched
            // oi.SubnetId.
            return DataProvider.UpdateSubnet( oi.SubnetId,
                                     oi.ConfigurationId,
                                     oi.IP,
                                     oi.Mask,
                                     oi.StartIP,
                                     oi.EndIP,
                                     oi.StartInt,
                                     oi.EndInt );
        }

        /// <param name="subnetId">The Id of the Subnet record to delete</param>
        /// <description>Deletes a record in the Subnet table from the passed in SubnetId</description>
        [DataObjectMethod( DataObjectMethodType.Delete, true )]
        public int DeleteSubnet( Guid subnetId )
        {
            return DataProvider.DeleteSubnet( subnetId );
        }

        /// <param name="subnetId">The Id of the Subnet record to retrieve</param>
        /// <returns>A single SubnetInfo object corresponding to the passed in SubnetId</returns>
        /// <description>Retrieves a record in the Subnet table from the passed in SubnetId</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public SubnetInfo SelectSubnet( Guid subnetId )
        {

                return ObjectFromDataRow( DataProvider.SelectSubnet( subnetId ) );

        }

        /// <returns>A List collection containing SubnetInfo objects</returns>
        /// <description>Retrieves all records in the Subnet table</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubnetInfo> SelectSubnets( )
        {
            return ListFromDataTable( DataProvider.SelectSubnets( ) );
        }

        /// <param name="sortExpression">The field to sort by</param>
        /// <returns>A sorted list collection containing SubnetInfo objects</returns>
        /// <description>Retrieves all records in the Subnet table sorted in a particular order</description>
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubnetInfo> SelectSubnets( string sortExpression )
        {
            List<SubnetInfo> results = SelectSubnets( );
            // A null sortExpression throws here. An empty one returns the rows in the order the
            // provider gave them.
            if ( sortExpression.Length > 0 )
            {
                // List.Sort is not stable, so rows with equal keys, or every row when the field
                // name is unknown, may come back in any order.
                results.Sort( new SubnetComparer( sortExpression ) );
            }
            return results;
        }

        /// <param name="configurationId">The Id of the entity to select related records for.</param>
        /// <returns>A List collection containing SubnetInfo objects</returns>	
        [DataObjectMethod( DataObjectMethodType.Select, true )]
        public List<SubnetInfo> SelectSubnetsByConfiguration( Guid configurationId )
        {
             return ListFromDataTable( DataProvider.SelectSubnetsByConfiguration( configurationId ) );

        }

        /// <summary>
        /// Not marked as a DataObjectMethod, so designers that list select methods will not offer
        /// this overload.
        /// </summary>
        public List<SubnetInfo> SelectSubnetsByConfiguration( Guid configurationId, string sortExpression )
        {
            List<SubnetInfo> results = SelectSubnetsByConfiguration( configurationId );
            // Same rule as SelectSubnets: null throws and empty means no sorting.
            if ( sortExpression.Length > 0 )
            {
                results.Sort( new SubnetComparer( sortExpression ) );
            }
            return results;
        }

    }
}
