/*
 * Maps event log rows from SqlDataProvider into EventLogInfo objects and back. Every public method
 * forwards to the provider. Select results pass through ObjectFromDataRow and ListFromDataTable,
 * and the overloads taking a sort expression sort the loaded list in memory with EventLogComparer.
 * DeleteEventLogAll forwards to the provider's call of the same name with no key.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class EventLogController
    {
        // Data Provider
        public SqlDataProvider DataProvider { get; set; }
    
        public EventLogController() {
            this.DataProvider = new SqlDataProvider();
        }

        // CRUD EventLog
        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertEventLog(EventLogInfo oi)
        {
            // EventLogId is not passed, so the Guid the provider returns is the caller's handle to
            // the new entry.
            return this.DataProvider.InsertEventLog(oi.PhoneId, oi.UserId, oi.MacAddress, oi.IpAddress, oi.UserAgent, oi.EventSource, oi.EventMessage, oi.EventType, oi.EventDate );
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateEventLog(EventLogInfo oi)
        {
            // Every column is sent with the key, so the passed object must carry all current
            // values, not only the changed ones.
            return this.DataProvider.UpdateEventLog( oi.EventLogId, oi.PhoneId, oi.UserId, oi.MacAddress, oi.IpAddress, oi.UserAgent, oi.EventSource, oi.EventMessage, oi.EventType, oi.EventDate );
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteEventLog(Guid eventLogId)
        {
            return this.DataProvider.DeleteEventLog(eventLogId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public EventLogInfo SelectEventLog(Guid eventLogId)
        {
            return this.ObjectFromDataRow(this.DataProvider.SelectEventLog(eventLogId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<EventLogInfo> SelectEventLogs()
        {
            return this.ListFromDataTable(this.DataProvider.SelectEventLogs());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<EventLogInfo> SelectEventLogs(string sortExpression)
        {
            List<EventLogInfo> list = this.SelectEventLogs();
            // A null expression throws when Length is read, and an empty one keeps provider order.
            if (sortExpression.Length > 0)
            list.Sort(new EventLogComparer(sortExpression));
            return list;
        }


        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<EventLogInfo> SelectEventLogsByUser(Guid userId)
        {
            return this.ListFromDataTable(this.DataProvider.SelectEventLogsByUser(userId));
        }

        public List<EventLogInfo> SelectEventLogsByUser(Guid userId, string sortExpression)
        {
            List<EventLogInfo> list = this.SelectEventLogsByUser(userId);
            if (sortExpression.Length > 0)
            list.Sort(new EventLogComparer(sortExpression));
            return list;
        }

        private EventLogInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null) return null;
            EventLogInfo oi = new EventLogInfo();
            // EventLogId and EventDate must be non-null in the row. PhoneId and UserId map DBNull
            // to Guid.Empty. The string columns go through Field<string>, which yields null for
            // DBNull, so these properties can be null rather than empty.
            oi.EventLogId = dr.Field<Guid>("EventLogId");
            oi.PhoneId = dr["PhoneId"]!=DBNull.Value ? dr.Field<Guid>("PhoneId") : Guid.Empty;
            oi.UserId = dr["UserId"]!=DBNull.Value ? dr.Field<Guid>("UserId") : Guid.Empty;
            oi.MacAddress = dr.Field<string>("MacAddress");
            oi.IpAddress = dr.Field<string>("IpAddress");
            oi.UserAgent = dr.Field<string>("UserAgent");
            oi.EventSource = dr.Field<string>("EventSource");
            oi.EventMessage = dr.Field<string>("EventMessage");
            oi.EventType = dr.Field<string>("EventType");
            oi.EventDate = dr.Field<DateTime>("EventDate");
            return oi;
        }

        private List<EventLogInfo> ListFromDataTable(DataTable dt)
        {
            List<EventLogInfo> list = new List<EventLogInfo>();
            // Rows keep table order, and an empty table gives an empty list.
            foreach (DataRow dr in dt.Rows)
                list.Add(this.ObjectFromDataRow(dr));
            return list;
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteEventLogAll()
        {
            // Unlike DeleteEventLog, this call carries no key or filter.
            return this.DataProvider.DeleteEventLogAll();
        }

   
    }
}
