using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Scheduler.Dtos;
namespace LORRIVEX.Framework.Scheduler.Interfaces
{
    /// <summary>
    /// Client-side scheduler access. Unlike ISchedulerServerManager, SaveDefinition is not generic,
    /// and it has ExecuteDefinition but no Start or Stop.
    /// </summary>
    public interface ISchedulerClientManager
    {
        List<string> AvailableCleanTables { get; set; }
        /// <summary>
        /// Key = table name, Value = column/property name
        /// </summary>
        Dictionary<string, string> CleanTableColumnsNames { get; set; }
        /// <summary>
        /// Get-only; the flags cover read, add, modify and delete for the scheduler view.
        /// </summary>
        ISchedulerPermissions SchedulerPermissions { get; }

        event EventHandler SchedulerModifiedEvent;

        /// <summary>
        /// Returns all scheduled tasks betwen a specific date range
        /// </summary>
        /// <param name="startTime">Start Date</param>
        /// <param name="endTime">End Date</param>
        /// <returns>Scheduled Tasks</returns>
        IEnumerable<SchedulerTaskDto> GetTasks(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Returns all scheduler definitions
        /// </summary>
        /// <returns>Scheduler Definition DTO</returns>
        IEnumerable<SchedulerDefinitionDto> GetDefinitions();

        /// <summary>
        /// Saves a definition
        /// </summary>
        /// <param name="definitionDto">Definition</param>
        /// <returns>True if it has been saved, false otherwise</returns>
        bool SaveDefinition(SchedulerDefinitionDto definitionDto);

        /// <summary>
        /// Deletes a scheduler definition
        /// </summary>
        /// <param name="definitionId">Definition Identifier</param>
        /// <returns>True if it has been deleted, false otherwise</returns>
        bool DeleteSchedulerDefinition(Guid definitionId);

        /// <summary>
        /// Executes a definition
        /// </summary>
        /// <param name="definitionDto">Definition to execute</param>
        void ExecuteDefinition(SchedulerDefinitionDto definitionDto);
    }
}
