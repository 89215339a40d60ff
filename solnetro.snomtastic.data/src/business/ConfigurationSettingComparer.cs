/*
 * Orders ConfigurationSettingInfo records for List.Sort by one named field, either ascending or
 * descending. A sort expression such as "Value DESC" is split at its first space into a field name
 * and an upper-cased direction. A bare field name defaults to ascending. Compare sorts descending
 * by swapping its two arguments before comparing the field. A field name it does not recognise
 * makes every pair compare equal.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class ConfigurationSettingComparer : IComparer<ConfigurationSettingInfo>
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
        public ConfigurationSettingComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // If there is no space, or the space is at index 0, the whole string is the field name
            // and the direction is ascending. For example, "Active desc" gives the field "Active"
            // and the direction "DESC", while " Active" becomes a field name that matches nothing.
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
        public ConfigurationSettingComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<ConfigurationSettingInfo>.Compare( ConfigurationSettingInfo a, ConfigurationSettingInfo b )
        {
            // Only the exact string "ASC" keeps the arguments in order. Any other direction swaps
            // a and b, which reverses the result. That includes lower-case "asc" passed to the
            // two-argument constructor, which does not upper-case it.
            ConfigurationSettingInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            ConfigurationSettingInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "ConfigurationId":
                    return aSearchResult.ConfigurationId.CompareTo( bSearchResult.ConfigurationId );
                case "SettingId":
                    return aSearchResult.SettingId.CompareTo( bSearchResult.SettingId );
                case "Active":
                    return aSearchResult.Active.CompareTo( bSearchResult.Active );
                case "PermissionFlag":
                    return aSearchResult.PermissionFlag.CompareTo( bSearchResult.PermissionFlag );
                case "Value":
                    return aSearchResult.Value.CompareTo( bSearchResult.Value );
                case "Pattern":
                    return aSearchResult.Pattern.CompareTo( bSearchResult.Pattern );
                case "Replacement":
                    return aSearchResult.Replacement.CompareTo( bSearchResult.Replacement );
                default:
                    break;
            }

            // This is reached for any unmatched field name. Returning 0 for every pair imposes no
            // order, and because List.Sort is unstable the input order need not survive.
            return 0;
        }
    }
}
