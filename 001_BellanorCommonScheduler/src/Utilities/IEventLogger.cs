/*
 * Declares a logging contract whose info and error calls each carry an EventLogEntryType and a
 * numeric event id.
 */
using System.Diagnostics;

namespace Bellanor.Common.Scheduler.Utilities
{
    internal interface IEventLogger
    {
        void Info(string infoMessage, EventLogEntryType eventLogEntryType, int eventId);
        void Error(string errorMessage, EventLogEntryType eventLogEntryType, int eventId);
    }
}
