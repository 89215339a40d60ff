/*
 * Wraps an EventLogController so callers record an event with one call, and the entry is stamped
 * with the current UTC time.
 */
using System;

using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.data.business
{
    /// <summary>
    /// Event log writer.
    /// </summary>
    public class EventLog
    {
        public EventLogController ec;

        #region Constructors

        public EventLog()
        {
            ec = new EventLogController();
        }
        #endregion
       
        public void LogEvent(Guid phoneId, Guid userId, string macAddress, string ipAddress, string userAgent, string eventSource, string eventMessage, string eventType)
        {

            // The timestamp is taken here, not by the caller, so every entry written through this
            // method uses UTC.
            var eli = new EventLogInfo(phoneId, userId, macAddress, ipAddress, userAgent, eventSource, eventMessage, eventType, DateTime.UtcNow);

            ec.InsertEventLog(eli);

        }

    }
}
