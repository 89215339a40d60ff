/*
 * Orders AppConfigInfo lists for List.Sort. The constructor splits the sort text once into a field
 * name and a direction. Compare swaps its two arguments for any direction other than ASC, so a
 * descending sort is the ascending comparison reversed.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sorts AppConfigInfo by a field named in the sort text ("Name desc"), with "ASC" as the default.
    /// </summary>
    public class AppConfigComparer : IComparer<AppConfigInfo>
    {
        public string SortExpression { get; set; }
        public string SortDirection { get; set; }

        public AppConfigComparer( string sortExpression )
        {
            // Only a space after the first character splits the text: "Name desc" gives Name and
            // DESC, while " Name" has its space at index 0, stays whole, matches no field and
            // leaves every pair equal.
            int spaceIndex = sortExpression.IndexOf( " " );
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

        int IComparer<AppConfigInfo>.Compare( AppConfigInfo a, AppConfigInfo b )
        {
            AppConfigInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            AppConfigInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "Id":
                    return aSearchResult.Id.CompareTo( bSearchResult.Id );
                case "Name":
                    return aSearchResult.Name.CompareTo( bSearchResult.Name );
                case "Value":
                    return aSearchResult.Value.CompareTo( bSearchResult.Value );
                default:
                    break;
            }

            return 0;
        }
    }
}
