/*
 * Compares SettingInfo objects on one property selected by a sort expression such as "Name DESC"
 * or "SettingIndex". The constructors fix the property and direction once. Each Compare call then
 * swaps x and y for any direction other than exactly "ASC" before delegating to that property's
 * own comparison.
 */
using System.Collections.Generic;

using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.data.business
{
	public class SettingComparer: IComparer<SettingInfo>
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
        /// A leading space makes IndexOf return 0, which fails the index &gt; 0 test, so the
        /// untrimmed string becomes the expression and ASC is used.
        /// </summary>
        public SettingComparer(string sortExpression)
        {
            var index = sortExpression.IndexOf(" ");

            SortExpression = index > 0 ? sortExpression.Substring(0, index) : sortExpression;
            SortDirection  = index > 0 ? sortExpression.Substring(index + 1).ToUpper() : "ASC";
        }
        
        public SettingComparer(string sortExpression, string sortDirection)
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        #endregion

        #region Public Methods

	    /// <summary>
	    /// This is implemented explicitly, so it is reachable only through an
	    /// IComparer&lt;SettingInfo&gt; reference, not on a SettingComparer variable.
	    /// </summary>
	    int IComparer<SettingInfo>.Compare(SettingInfo x, SettingInfo y)
		{
			
			// Declare and initialise the objects that are to be compared and set the sort direction
			var item1 = (SortDirection == "ASC") ? x : y;
			var item2 = (SortDirection == "ASC") ? y : x;

            switch (this.SortExpression){
                 case "SettingId":
                      return item1.SettingId.CompareTo(item2.SettingId);

                 case "CategoryId":
                      return item1.CategoryId.CompareTo(item2.CategoryId);

                 case "SubcategoryId":
                      return item1.SubcategoryId.CompareTo(item2.SubcategoryId);

                 case "Name":
                      // Unlike the numeric cases, this tolerates null names, which string.Compare
                      // puts first.
                      return string.Compare(item1.Name, item2.Name);

                 case "SettingIndex":
                      return item1.SettingIndex.CompareTo(item2.SettingIndex); 

                 case "Encrypted":
                      // false orders before true, so ascending lists unencrypted settings first.
                      return item1.Encrypted.CompareTo(item2.Encrypted); 

                 default:
                      return 0;
            }
		}

        #endregion
    }
}
