/*
 * Holds one event-log record in a plain serializable object: a PhoneId and UserId together with
 * the request's MAC, IP and user agent, and the event's source, message, type and date.
 */
namespace solnetro.snomtastic.data.business
{
    using System;

    [Serializable]
    public class EventLogInfo
    {
        public Guid EventLogId { get; set; }
        public Guid PhoneId { get; set; }
        public Guid UserId { get; set; }
        public string MacAddress { get; set; }
        public string IpAddress { get; set; }
        public string UserAgent { get; set; }
        public string EventSource { get; set; }
        public string EventMessage { get; set; }
        public string EventType { get; set; }
        public DateTime EventDate { get; set; }

        /// <summary>
        /// Leaves both Guids at Guid.Empty, the strings null and EventDate at DateTime.MinValue, so
        /// the fields are filled through the properties.
        /// </summary>
        public EventLogInfo()
        {

        }

        /// <summary>
        /// EventLogId stays Guid.Empty. It is assigned when the record is inserted.
        /// </summary>
        public EventLogInfo(Guid phoneId, Guid userId, string macAddress, string ipAddress, string userAgent, string eventSource, string eventMessage, string eventType, DateTime eventDate)
        {
            this.PhoneId = phoneId;
            this.UserId = userId;
            this.MacAddress = macAddress;
            this.IpAddress = ipAddress;
            this.UserAgent = userAgent;
            this.EventSource = eventSource;
            this.EventMessage = eventMessage;
            this.EventType = eventType;
            // EventDate is stored exactly as given; no time zone conversion happens here.
            this.EventDate = eventDate;
        }
    }
}
