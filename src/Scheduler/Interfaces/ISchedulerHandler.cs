/*
 * Runs a scheduler definition and returns the resulting scheduler task.
 */
using LORRIVEX.Framework.Scheduler.Entities;
namespace LORRIVEX.Framework.Scheduler.Interfaces
{
    public interface ISchedulerHandler
    {
        SchedulerTask Execute(SchedulerDefinition definition);
    }
}
