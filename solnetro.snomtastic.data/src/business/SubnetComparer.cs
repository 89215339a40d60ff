/*
 * Orders SubnetInfo records for List.Sort by one field: the ids, the IP and mask strings, the
 * start and end address strings, or their Int64 StartInt and EndInt forms. A sort expression like
 * "StartInt DESC" is split at its first space into a field and an upper-cased direction, and a
 * bare field sorts ascending. Compare reverses direction by swapping its arguments, and an
 * unrecognised field makes every pair equal.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class SubnetComparer : IComparer<SubnetInfo>
    {
        private string _sortExpression;
        private string _sortDirection;	

        public string SortExpression
        {
            get
            {
                return _sortExpression;
            }
            set
            {
                _sortExpression = value;
            }
        }

        public string SortDirection
        {
            get
            {
                return _sortDirection;
            }
            set
            {
                _sortDirection = value;
            }
        }

        /// <param name="sortExpression">The field to sort by</param>
        /// <description>Constructor that parses out the field to sort by and sets the 
        /// default sort direction</description>
        public SubnetComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // No space, or a space at index 0, keeps the whole expression as the field with
            // direction "ASC". "EndIP desc" gives field "EndIP" and direction "DESC".
            if ( spaceIndex > 0 )
            {
                this.SortExpression = sortExpression.Substring( 0, spaceIndex );
                this.SortDirection = sortExpression.Substring( spaceIndex + 1 ).ToUpper( );
            }
            else
            {
                this.SortExpression = sortExpression;
                this.SortDirection = "ASC";
            }
        }

        /// <param name="sortExpression">The field to sort by</param>
        /// <param name="sortDirection">The direction to sort by</param>
        public SubnetComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<SubnetInfo>.Compare( SubnetInfo a, SubnetInfo b )
        {
            // Only the exact string "ASC" keeps a and b in place. Any other direction swaps them,
            // which flips the sign of every comparison below.
            SubnetInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            SubnetInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "SubnetId":
                    return aSearchResult.SubnetId.CompareTo( bSearchResult.SubnetId );
                case "ConfigurationId":
                    return aSearchResult.ConfigurationId.CompareTo( bSearchResult.ConfigurationId );
                case "IP":
                    return aSearchResult.IP.CompareTo( bSearchResult.IP );
                case "Mask":
                    return aSearchResult.Mask.CompareTo( bSearchResult.Mask );
                case "StartIP":
                    return aSearchResult.StartIP.CompareTo( bSearchResult.StartIP );
                case "EndIP":
                    return aSearchResult.EndIP.CompareTo( bSearchResult.EndIP );
                // SubnetController maps a null StartInt or EndInt to -1, so in ascending order
                // those rows come before every real value.
                case "StartInt":
                    return aSearchResult.StartInt.CompareTo( bSearchResult.StartInt );
                case "EndInt":
                    return aSearchResult.EndInt.CompareTo( bSearchResult.EndInt );
                default:
                    break;
            }

            // Any field name not matched above returns 0 here, and the sort then imposes no order.
            return 0;
        }
    }
}
