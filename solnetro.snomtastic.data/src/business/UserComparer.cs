/*
 * Orders UserInfo records for List.Sort by the user or group id, the user name, the password, or
 * one of the date fields, ascending or descending. Expressions like "UserName DESC" are split at
 * the first space into a field and an upper-cased direction, and a field alone sorts ascending.
 * Compare applies descending order by swapping its operands before the field comparison, and an
 * unknown field leaves every pair equal.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class UserComparer : IComparer<UserInfo>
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
        public UserComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // A space at index 0 or no space at all makes the whole string the field name.
            // "LastAccessDate desc" gives field "LastAccessDate" and direction "DESC".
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
        public UserComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<UserInfo>.Compare( UserInfo a, UserInfo b )
        {
            // Any direction other than exactly "ASC", including "asc" passed to the two-argument
            // constructor, swaps a and b. With "UserName DESC", "bob" and "amy" become
            // "amy".CompareTo("bob"), which is negative, so "bob" sorts first.
            UserInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            UserInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "UserId":
                    return aSearchResult.UserId.CompareTo( bSearchResult.UserId );
                case "GroupId":
                    return aSearchResult.GroupId.CompareTo( bSearchResult.GroupId );
                case "UserName":
                    return aSearchResult.UserName.CompareTo( bSearchResult.UserName );
                case "Password":
                    return aSearchResult.Password.CompareTo( bSearchResult.Password );
                case "PasswordUpdate":
                    return aSearchResult.PasswordUpdate.CompareTo( bSearchResult.PasswordUpdate );
                case "PasswordUpdateAD":
                    return aSearchResult.PasswordUpdateAD.CompareTo( bSearchResult.PasswordUpdateAD );
                // The date cases use DateTime.CompareTo, so ascending order puts the earliest date
                // first.
                case "CreatedDate":
                    return aSearchResult.CreatedDate.CompareTo( bSearchResult.CreatedDate );
                case "UpdatedDate":
                    return aSearchResult.UpdatedDate.CompareTo( bSearchResult.UpdatedDate );
                case "LastAccessDate":
                    return aSearchResult.LastAccessDate.CompareTo( bSearchResult.LastAccessDate );
                default:
                    break;
            }

            // An unmatched field name returns 0 for every pair, so List.Sort, which is unstable,
            // guarantees no particular order.
            return 0;
        }
    }
}
