/*
 * Orders FirmwareInfo objects by one property named in a sort string, for use with List.Sort. The
 * constructor splits the string into a property name and a direction. Compare swaps its operands
 * to sort in descending order.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace solnetro.snomtastic.data.business
{
    public class FirmwareComparer : IComparer<FirmwareInfo>
    {
        private string _sortExpression = String.Empty;
        private string _sortDirection = String.Empty;

        public string SortExpression
        {
            get { return _sortExpression; }
            set { _sortExpression = value; }
        }

        public string SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }


        public FirmwareComparer(string sortExpression)
        {
            // Splits at the first space: "Version desc" gives SortExpression "Version" and
            // SortDirection "DESC", and "Version" alone gives "ASC". A space at index 0 does not
            // count as a separator, so " Version" stays whole and matches no case.
            int indexOfSpace = sortExpression.IndexOf(" ");
            this.SortExpression = (indexOfSpace > 0) ? sortExpression.Substring(0, indexOfSpace) : sortExpression;
            this.SortDirection = (indexOfSpace > 0) ? sortExpression.Substring(indexOfSpace + 1).ToUpper() : "ASC";
        }

        public FirmwareComparer(string sortExpression, string sortDirection)
        {
            this.SortExpression = sortExpression;
            // The direction is stored as given, not upper-cased. Only the exact string "ASC" sorts
            // ascending, and any other value sorts descending.
            this.SortDirection = sortDirection;
        }

        int IComparer<FirmwareInfo>.Compare(FirmwareInfo x, FirmwareInfo y)
        {
            // Swapping x and y reverses each CompareTo result, which gives descending order
            // without negating anything.
            FirmwareInfo firstVal = (this.SortDirection == "ASC") ? x : y;
            FirmwareInfo secondVal = (this.SortDirection == "ASC") ? y : x;

            switch (this.SortExpression)
            {
                case "FirmwareId":
                    return firstVal.FirmwareId.CompareTo(secondVal.FirmwareId);
                case "ModelId":
                    return firstVal.ModelId.CompareTo(secondVal.ModelId);
                case "ConfigurationId":
                    return firstVal.ConfigurationId.CompareTo(secondVal.ConfigurationId);
                case "Version":
                    return firstVal.Version.CompareTo(secondVal.Version);
                case "Description":
                    return firstVal.Description.CompareTo(secondVal.Description);
                case "BootLoader":
                    return firstVal.BootLoader.CompareTo(secondVal.BootLoader);
                case "UpgardeTo":
                    return firstVal.UpgardeTo.CompareTo(secondVal.UpgardeTo);
                case "SendXML":
                    return firstVal.SendXML.CompareTo(secondVal.SendXML);
                case "FileUrl":
                    return firstVal.FileUrl.CompareTo(secondVal.FileUrl);
                // An unknown name makes all items compare equal. List.Sort is not stable, so their
                // order afterwards is not guaranteed.
                default:
                    return 0;
            }
        }
    }
}
