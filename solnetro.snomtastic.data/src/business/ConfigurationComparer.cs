/*
 * Orders ConfigurationInfo objects by one property named in a sort string, for any caller that
 * takes an IComparer<ConfigurationInfo>. The constructors store the property name and direction.
 * Compare switches on that name and swaps its arguments when the direction is not exactly "ASC",
 * so the same ascending comparison yields descending order.
 */
using System.Collections.Generic;

namespace solnetro.snomtastic.data.business
{
	public class ConfigurationComparer: IComparer<ConfigurationInfo>
	{
        #region Private Members

       private string _sortExpression;
       private string _sortDirection;

        #endregion
        #region Public Members

        public string SortExpression
        {
            get { return this._sortExpression; }
            set { this._sortExpression = value; }
        }

        public string SortDirection
        {
            get { return this._sortDirection; }
            set { this._sortDirection = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Splits at the first space, so "Name desc" gives Name and DESC. With no space, or a space
        /// at index 0, the whole string is the expression and ASC is assumed. A null argument
        /// throws.
        /// </summary>
        public ConfigurationComparer(string sortExpression)
        {
            var index = sortExpression.IndexOf(" ");

            SortExpression = index > 0 ? sortExpression.Substring(0, index) : sortExpression;
            SortDirection  = index > 0 ? sortExpression.Substring(index + 1).ToUpper() : "ASC";
        }
        
        public ConfigurationComparer(string sortExpression, string sortDirection)
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        #endregion

        #region Public Methods

	    int IComparer<ConfigurationInfo>.Compare(ConfigurationInfo x, ConfigurationInfo y)
		{
			
			// Declare and initialise the objects that are to be compared and set the sort direction
			var item1 = (SortDirection == "ASC") ? x : y;
			var item2 = (SortDirection == "ASC") ? y : x;

            switch (this.SortExpression){
                 case "ConfigurationId":
                      return item1.ConfigurationId.CompareTo(item2.ConfigurationId);

                 case "Name":
                      // The instance CompareTo needs item1's Name to be non-null, whereas
                      // string.Compare below orders a null Description before any text.
                      return item1.Name.CompareTo(item2.Name);

                 case "Description":
                      return string.Compare(item1.Description, item2.Description);

                 case "IsDefault":
                      return item1.IsDefault.CompareTo(item2.IsDefault);

                 // A name that is unknown or cased differently makes every pair equal, so no order
                 // is imposed.
                 default:
                      return 0;
            }
		}

        #endregion
    }
}
