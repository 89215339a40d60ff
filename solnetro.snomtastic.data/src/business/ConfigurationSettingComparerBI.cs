/*
 * Orders ConfigurationSettingInfo objects for List.Sort by one named property and a direction. The
 * one-argument constructor parses a combined expression such as "Value DESC". Compare then swaps
 * its arguments for any direction other than ASC and compares the chosen property of the two.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    public class ConfigurationSettingComparerBI : IComparer<ConfigurationSettingInfo>
    {
        private String _sortExpression;
        /// <summary>
        /// Gets or sets the sort expression.
        /// </summary>
        /// <value>The sort expression.</value>
        public String SortExpression
        {
            get { return _sortExpression; }
            set { _sortExpression = value; }
        }

        private String _sortDirection;
        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        /// <value>The sort direction.</value>
        public String SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        public ConfigurationSettingComparerBI(String sortExpression)
        {
            // Splits at the first space, so "Setting desc" gives expression "Setting" and
            // direction "DESC". With no space (pos is -1), or with a space at index 0, the whole
            // string is the expression and the direction is ASC.
            int pos = sortExpression.IndexOf(" ");
            this.SortExpression = (pos > 0) ? sortExpression.Substring(0, pos) : sortExpression;
            this.SortDirection = (pos > 0) ? sortExpression.Substring(pos + 1).ToUpper() : "ASC";
        }

        /// <summary>
        /// The direction is stored as given, not upper-cased, and Compare tests for exactly "ASC",
        /// so a lower-case "asc" sorts descending.
        /// </summary>
        public ConfigurationSettingComparerBI(String sortExpression, String sortDirection)
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        #region IComparer<ConfigurationSetting> Members
        /// <summary>
        /// Compares two configuration settings by the sort expression and direction.
        /// </summary>
        /// <param name="x">The first setting.</param>
        /// <param name="y">The second setting.</param>
        /// <returns></returns>
        int IComparer<ConfigurationSettingInfo>.Compare(ConfigurationSettingInfo x, ConfigurationSettingInfo y)
        {
            // Descending order comes from swapping the operands, not from negating the result.
            // With DESC, first is y, so larger values come first.
            ConfigurationSettingInfo first = (SortDirection == "ASC") ? x : y;
            ConfigurationSettingInfo second = (SortDirection == "ASC") ? y : x;

            // Names must match the property names exactly, including case.
            switch (SortExpression)
            {
                case ("ConfigurationId"):
                    return first.ConfigurationId.CompareTo(second.ConfigurationId);
                case ("SettingId"):
                    return first.SettingId.CompareTo(second.SettingId);
                case ("Active"):
                    return first.Active.CompareTo(second.Active);
                case ("PermissionFlag"):
                    return first.PermissionFlag.CompareTo(second.PermissionFlag);
                case ("Value"):
                    return first.Value.CompareTo(second.Value);
                case ("Pattern"):
                    return first.Pattern.CompareTo(second.Pattern);
                case ("Replacement"):
                    return first.Replacement.CompareTo(second.Replacement);
                case ("Setting"):
                    return first.Setting.CompareTo(second.Setting);
                case ("Category"):
                    return first.Category.CompareTo(second.Category);
                case ("Subcategory"):
                    return first.Subcategory.CompareTo(second.Subcategory);
                // An unrecognised expression makes every pair equal, so the list comes back in no
                // defined order, since List.Sort is not stable.
                default:
                    return 0;
            }
        }
        #endregion
    }
}
