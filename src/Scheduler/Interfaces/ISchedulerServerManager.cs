using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Scheduler.Dtos;
using LORRIVEX.Framework.Scheduler.Entities;
namespace LORRIVEX.Framework.Scheduler.Interfaces
{
    /// <summary>
    /// Scheduler Manager
    /// </summary>
    public interface ISchedulerServerManager
    {
        /// <summary>
        /// A type-to-type table named for definition DTO and entity pairs; the generic
        /// SaveDefinition&lt;T&gt; instead takes the entity type directly.
        /// </summary>
        Dictionary<Type, Type> DefinitionDtoEntityMappings { get; }

        /// <summary>
        /// Because of its new() constraint, SaveDefinition&lt;T&gt; needs a SchedulerDefinition
        /// subclass with a public parameterless constructor.
        /// </summary>
        event EventHandler SchedulerModifiedEvent;

        /// <summary>
        /// Returns all scheduled tasks betwen a specific date range
        /// </summary>
        /// <param name="startTime">Start Date</param>
        /// <param name="endTime">End Date</param>
        /// <returns>Scheduled Tasks</returns>
        IEnumerable<SchedulerTaskDto> GetTasks(DateTime startTime, DateTime endTime);

        /// <summary>
        /// Returns all scheduler definitions (for a specific client)
        /// </summary>
        /// <returns>Scheduler Definition DTO</returns>
        IEnumerable<SchedulerDefinitionDto> GetDefinitions();

        /// <summary>
        /// Saves a definition
        /// </summary>
        /// <param name="definitionDto">Definition</param>
        /// <returns>True if the definition has been saved, false otherwise</returns>
        bool SaveDefinition<T>(SchedulerDefinitionDto definitionDto) where T : SchedulerDefinition, new();

        /// <summary>
        /// Deletes a scheduler definition
        /// </summary>
        /// <param name="definitionId">Definition Identifier</param>
        /// <returns>True if the definition has been deleted, false otherwise</returns>
        bool DeleteDefinition(Guid definitionId);

        /// <summary>
        /// Starts the scheduler manager
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the scheduler manager
        /// </summary>
        void Stop();
    }
}
