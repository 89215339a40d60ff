/*
 * Orders PhoneInfo records for List.Sort by any one of the phone's columns, ascending or
 * descending. The one-argument constructor takes an expression like "CreatedDate DESC". It splits
 * the expression at its first space into a field name and an upper-cased direction, and a field
 * name on its own means ascending. Compare applies the direction by swapping its two arguments
 * before dispatching on the field name. It then returns that field's own CompareTo result. The MAC
 * address case uses a null-tolerant comparison. A field name with no matching case leaves every
 * pair equal.
 */
namespace solnetro.snomtastic.data.business
{
    using System;
    using System.Collections.Generic;

    public class PhoneComparer : IComparer<PhoneInfo>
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
        public PhoneComparer( string sortExpression )
        {
            int spaceIndex = sortExpression.IndexOf( " " );
            // The text after the first space becomes the direction, so "Model DESC extra" yields
            // "DESC EXTRA". That is not "ASC", so the order is descending. No space, or a space at
            // index 0, keeps the whole string as the field name with "ASC".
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
        public PhoneComparer( string sortExpression, string sortDirection )
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        /// <param name="a">The first object to compare</param>
        /// <param name="b">The second object to compare</param>
        int IComparer<PhoneInfo>.Compare( PhoneInfo a, PhoneInfo b )
        {
            // Descending order is produced by swapping the operands. With "CreatedDate DESC",
            // where a was created before b, the comparison becomes
            // b.CreatedDate.CompareTo(a.CreatedDate), which is positive, so a sorts after b. Only
            // the exact string "ASC" avoids the swap.
            PhoneInfo aSearchResult = ( this.SortDirection == "ASC" ? a : b );
            PhoneInfo bSearchResult = ( this.SortDirection == "ASC" ? b : a );

            switch( this.SortExpression )
            {
                case "PhoneId":
                    return aSearchResult.PhoneId.CompareTo( bSearchResult.PhoneId );
                case "MacAddress":
                    // MacAddress may be null (the row mapper passes it through), so it is compared
                    // with string.Compare, which sorts null first.
                    return string.Compare( aSearchResult.MacAddress, bSearchResult.MacAddress );
                // From here on each case calls CompareTo on the first operand's field. The MAC
                // address case alone tolerates a null value.
                case "UserId":
                    return aSearchResult.UserId.CompareTo( bSearchResult.UserId );
                case "ConfigurationId":
                    return aSearchResult.ConfigurationId.CompareTo( bSearchResult.ConfigurationId );
                case "IpAddress":
                    return aSearchResult.IpAddress.CompareTo( bSearchResult.IpAddress );
                case "SubnetId":
                    return aSearchResult.SubnetId.CompareTo( bSearchResult.SubnetId );
                case "SerialNumber":
                    return aSearchResult.SerialNumber.CompareTo( bSearchResult.SerialNumber );
                case "UserAgent":
                    return aSearchResult.UserAgent.CompareTo( bSearchResult.UserAgent );
                case "ModelId":
                    return aSearchResult.ModelId.CompareTo( bSearchResult.ModelId );
                case "Model":
                    return aSearchResult.Model.CompareTo( bSearchResult.Model );
                case "FirmwareId":
                    return aSearchResult.FirmwareId.CompareTo( bSearchResult.FirmwareId );
                case "Firmware":
                    return aSearchResult.Firmware.CompareTo( bSearchResult.Firmware );
                case "BootLoader":
                    return aSearchResult.BootLoader.CompareTo( bSearchResult.BootLoader );
                case "Extension":
                    return aSearchResult.Extension.CompareTo( bSearchResult.Extension );
                case "FirstFailedDate":
                    return aSearchResult.FirstFailedDate.CompareTo( bSearchResult.FirstFailedDate );
                case "RegistrationFailed":
                    return aSearchResult.RegistrationFailed.CompareTo( bSearchResult.RegistrationFailed );
                case "ReRegisterCount":
                    return aSearchResult.ReRegisterCount.CompareTo( bSearchResult.ReRegisterCount );
                case "HttpClientPass":
                    return aSearchResult.HttpClientPass.CompareTo( bSearchResult.HttpClientPass );
                case "CreatedDate":
                    return aSearchResult.CreatedDate.CompareTo( bSearchResult.CreatedDate );
                case "UpdatedDate":
                    return aSearchResult.UpdatedDate.CompareTo( bSearchResult.UpdatedDate );
                default:
                    break;
            }

            // Unmatched field names fall through to here. Because every pair is then equal, the
            // unstable List.Sort may still reorder the list.
            return 0;
        }
    }
}
