/*
 * Orders GroupInfo records for List.Sort by the group id, the configuration id or the name. The
 * one-argument constructor splits an expression like "Name DESC" at its first space into a field
 * and an upper-cased direction, and a bare field defaults to "ASC". Compare turns descending into
 * a swap of its arguments, so each field case only ever compares in one direction.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class GroupComparer : IComparer<GroupInfo>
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
        public GroupComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // With no space, or a leading space, the whole expression is the field name. "Name
            // desc" becomes field "Name" with direction "DESC".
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
        public GroupComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<GroupInfo>.Compare( GroupInfo a, GroupInfo b )
        {
            // Anything but the exact string "ASC" swaps the operands. With "Name DESC", the pair
            // "Alpha" and "Beta" becomes "Beta".CompareTo("Alpha"), which is positive, so "Beta"
            // sorts first.
            GroupInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            GroupInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "GroupId":
                    return aSearchResult.GroupId.CompareTo( bSearchResult.GroupId );
                case "ConfigurationId":
                    return aSearchResult.ConfigurationId.CompareTo(bSearchResult.ConfigurationId);
                case "Name":
                    return aSearchResult.Name.CompareTo( bSearchResult.Name );
                default:
                    break;
            }

            // An unknown field name lands here, and every pair then compares equal.
            return 0;
        }
    }
}
