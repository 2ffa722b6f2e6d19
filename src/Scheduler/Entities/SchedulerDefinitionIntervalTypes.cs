/*
 * Lists how a schedule recurs: by an interval of hours or days, on chosen weekdays, on chosen days
 * of the month, or on special days. Display attributes map each member to a localized string for
 * presentation.
 */
using System.ComponentModel.DataAnnotations;
using LORRIVEX.Framework.Resources;
namespace LORRIVEX.Framework.Scheduler.Entities
{
    public enum SchedulerDefinitionIntervalTypes
    {
        [Display(ResourceType = typeof(LocalizableStrings), Name = "hours_interval")]
        HoursInterval,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "days_interval")]
        DaysInterval,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "days_of_week_interval")]
        DaysOfWeek,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "days_of_month_interval")]
        DaysOfMonth,
        [Display(ResourceType = typeof(LocalizableStrings), Name = "special_days_interval")]
        SpecialDays
    }
}
