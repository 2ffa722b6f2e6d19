namespace LORRIVEX.Framework.Scheduler.Entities
{
    /// <summary>
    /// A scheduler definition; derived definitions are saved through ISchedulerServerManager.
    /// </summary>
    public class SchedulerDefinition
    {
    }
}
