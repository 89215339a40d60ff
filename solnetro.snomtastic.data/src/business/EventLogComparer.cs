/*
 * Sorts EventLogInfo records by a property chosen by name, such as EventDate or EventSource. The
 * direction is either parsed from the sort string or given separately. Compare picks the property
 * in its switch and reverses the order by swapping its operands whenever SortDirection is anything
 * but the exact text "ASC".
 */
using System.Collections.Generic;

namespace solnetro.snomtastic.data.business
{
	public class EventLogComparer: IComparer<EventLogInfo>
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

        public EventLogComparer(string sortExpression)
        {
            var index = sortExpression.IndexOf(" ");

            SortExpression = index > 0 ? sortExpression.Substring(0, index) : sortExpression;
            SortDirection  = index > 0 ? sortExpression.Substring(index + 1).ToUpper() : "ASC";
        }
        
        /// <summary>
        /// The direction is stored as given, without upper-casing, so "asc" passed here sorts
        /// descending.
        /// </summary>
        public EventLogComparer(string sortExpression, string sortDirection)
        {
            this.SortExpression = sortExpression;
            this.SortDirection = sortDirection;
        }

        #endregion

        #region Public Methods

	    int IComparer<EventLogInfo>.Compare(EventLogInfo x, EventLogInfo y)
		{
			
			// Declare and initialise the objects that are to be compared and set the sort direction
			var item1 = (SortDirection == "ASC") ? x : y;
			// With DESC and x holding an earlier EventDate than y, item1 is y, the result is
			// positive, and y sorts before x.
			var item2 = (SortDirection == "ASC") ? y : x;

            switch (this.SortExpression){
                 case "EventLogId":
                      return item1.EventLogId.CompareTo(item2.EventLogId);

                 case "PhoneId":
                      return item1.PhoneId.CompareTo(item2.PhoneId);

                 case "UserId":
                      return item1.UserId.CompareTo(item2.UserId);

                 case "MacAddress":
                      // string.Compare orders a null field before any non-null one instead of
                      // throwing. This holds for each string case below, and the comparison is
                      // culture-sensitive.
                      return string.Compare(item1.MacAddress, item2.MacAddress);

                 case "IpAddress":
                      return string.Compare(item1.IpAddress, item2.IpAddress);

                 case "UserAgent":
                      return string.Compare(item1.UserAgent, item2.UserAgent);

                 case "EventSource":
                      return string.Compare(item1.EventSource, item2.EventSource);

                 case "EventMessage":
                      return string.Compare(item1.EventMessage, item2.EventMessage);

                 case "EventType":
                      return string.Compare(item1.EventType, item2.EventType);

                 case "EventDate":
                      return item1.EventDate.CompareTo(item2.EventDate);

                 // An unrecognised name returns 0 for every pair, leaving the input order
                 // unconstrained.
                 default:
                      return 0;
            }
		}

        #endregion
    }
}
