namespace LORRIVEX.Framework.Scheduler.Dtos
{
    /// <summary>
    /// Transfer object of the scheduler managers.
    /// </summary>
    public class SchedulerTaskDto
    {
    }
}
