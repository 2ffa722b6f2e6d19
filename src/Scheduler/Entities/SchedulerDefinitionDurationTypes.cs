/*
 * Lists how a recurring schedule ends: never, after a number of executions, or within a range of
 * dates. The display name of each member comes from a localized resource key.
 */
using System.ComponentModel.DataAnnotations;
using LORRIVEX.Framework.Resources;
namespace LORRIVEX.Framework.Scheduler.Entities
{
    public enum SchedulerDefinitionDurationTypes
    {
        [Display(ResourceType = typeof(LocalizableStrings), Name = "noend_recursivity")]
        NoEndDate,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "numberofexecutions_recursivity")]
        EndAfterExecutions,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "rangeofdates_recursivity")]
        RangeDates
    }
}
