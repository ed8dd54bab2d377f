using System;
using System.Diagnostics;
using Bellanor.Common.Scheduler.Utilities;

namespace Bellanor.Common.Schedule.Utilities
{
    /// <summary>
    /// Summary description for EventLogger.
    /// </summary>
    public class EventLogger : IEventLogger
    {
        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="eventLogEntryType">Type of the event log entry.</param>
        /// <param name="eventId">The event id.</param>
        public void Error(string errorMessage, EventLogEntryType eventLogEntryType, Int32 eventId)
        {
            // Only null is rejected here; an empty message still reaches the event log.
            if (errorMessage == null) { throw new ArgumentNullException("errorMessage", "Parameter 'errorMessage' is null or empty."); }
            // Zero is the one event id refused; negative and other values go straight to the event
            // log call.
            if (eventId == 0) { throw new ArgumentNullException("eventId", "Parameter 'eventId' is zero."); }

            // The source name is fixed for every entry, so all messages from this class appear
            // under one event log source.
            EventLog.WriteEntry(this.sourceName, errorMessage, eventLogEntryType, eventId);
        }

        /// <summary>
        /// Logs the info.
        /// </summary>
        /// <param name="infoMessage">The info message.</param>
        /// <param name="eventLogEntryType">Type of the event log entry.</param>
        /// <param name="eventId">The event id.</param>
        public void Info(string infoMessage, EventLogEntryType eventLogEntryType, Int32 eventId)
        {
            if (infoMessage == null) { throw new ArgumentNullException("infoMessage", "Parameter 'infoMessage' is null or empty."); }
            if (eventId == 0) { throw new ArgumentNullException("eventId", "Parameter 'eventId' is zero."); }

            EventLog.WriteEntry(this.sourceName, infoMessage, eventLogEntryType, eventId);
        }

        #region Fields

        /// <summary>
        /// Both Error and Info write under this source; changing it changes where entries show up
        /// in the event log.
        /// </summary>
        private readonly string sourceName = "Bellanor.Common.Scheduler";

        #endregion
    }
}
