/*
 * Orders CategoryInfo lists for List.Sort by CategoryId or Name; the constructor parses the sort
 * text once and Compare reads the two properties it sets.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sorts CategoryInfo by a field named in the sort text ("Name desc"), with "ASC" as the default.
    /// </summary>
    public class CategoryComparer : IComparer<CategoryInfo>
    {
        public string SortExpression { get; set; }
        public string SortDirection { get; set; }

        public CategoryComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            if ( spaceIndex > 0 )
            {
                this.SortExpression = sortExpression.Substring( 0, spaceIndex );
                // The word after the space is upper-cased, so "desc" and "DESC" match alike; any
                // direction other than ASC, even a misspelt one, sorts descending.
                this.SortDirection = sortExpression.Substring( spaceIndex + 1 ).ToUpper( );
            }
            else
            {
                this.SortExpression = sortExpression;
                this.SortDirection = "ASC";
            }
        }

        int IComparer<CategoryInfo>.Compare( CategoryInfo a, CategoryInfo b )
        {
            CategoryInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            CategoryInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "CategoryId":
                    return aSearchResult.CategoryId.CompareTo( bSearchResult.CategoryId );
                case "Name":
                    return aSearchResult.Name.CompareTo( bSearchResult.Name );
                // An unknown field makes every pair compare equal, and List.Sort may then reorder
                // the items because it is not stable.
                default:
                    break;
            }

            return 0;
        }
    }
}
