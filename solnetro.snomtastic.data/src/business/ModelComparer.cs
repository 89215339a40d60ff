/*
 * Orders ModelInfo records for List.Sort by the model id, the name, the error message or the
 * configuration id. Sort expressions such as "Name DESC" are split at the first space into a field
 * and an upper-cased direction, and a lone field name means ascending. Compare gets descending
 * order by swapping its arguments, so every field case compares in one direction only.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class ModelComparer : IComparer<ModelInfo>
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
        public ModelComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // A missing space, or one at index 0, keeps the whole text as the field name.
            // "ErrorMessage desc" yields field "ErrorMessage" and direction "DESC".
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
        public ModelComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<ModelInfo>.Compare( ModelInfo a, ModelInfo b )
        {
            // Any direction other than exactly "ASC" swaps the pair. With "Name DESC", the first
            // argument becomes the right-hand side of CompareTo, which reverses the sign of the
            // result.
            ModelInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            ModelInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "ModelId":
                    return aSearchResult.ModelId.CompareTo( bSearchResult.ModelId );
                case "Name":
                    return aSearchResult.Name.CompareTo( bSearchResult.Name );
                case "ErrorMessage":
                    return aSearchResult.ErrorMessage.CompareTo( bSearchResult.ErrorMessage );
                case "ConfigurationId":
                    return aSearchResult.ConfigurationId.CompareTo(bSearchResult.ConfigurationId);
                default:
                    break;
            }

            // Any unmatched field, including one with different letter case such as "name",
            // returns 0 for every pair, so the sort imposes no order.
            return 0;
        }
    }
}
