namespace LORRIVEX.Framework.Scheduler.Entities
{
    /// <summary>
    /// A task that a <see cref="SchedulerDefinition"/> produced.
    /// </summary>
    public class SchedulerTask
    {
    }
}
