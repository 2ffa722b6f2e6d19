/*
 * Read-only flags for whether the scheduler view may be read, added to, modified or deleted from.
 */
namespace LORRIVEX.Framework.Scheduler.Interfaces
{
    public interface ISchedulerPermissions
    {
        bool AllowSchedulerViewRead { get; }
        bool AllowSchedulerViewAdd { get; }
        bool AllowSchedulerViewModify { get; }
        bool AllowSchedulerViewDelete { get; }
    }
}
