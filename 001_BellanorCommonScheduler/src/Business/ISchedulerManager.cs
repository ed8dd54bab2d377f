/*
 * Declares an internal contract with two parameterless operations, one for executing random jobs
 * and one for scheduled jobs.
 */
namespace Bellanor.Common.Scheduler.Business
{
    internal interface ISchedulerManager
    {
        void ExecuteRandomJobs();

        void ExecuteScheduleJobs();
    }
}
