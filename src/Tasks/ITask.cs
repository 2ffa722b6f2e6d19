using System;
namespace LORRIVEX.Framework.Tasks
{
    /// <summary>
    /// The central interface for task management
    /// </summary>
    public interface ITask
    {
        /// <summary>
        /// Task persistence identifier
        /// Used also in the scheduler
        /// </summary>
        Guid TaskId { get; set; }

        /// <summary>
        /// Specifies if a task is configurable or not
        /// </summary>
        bool Configurable { get; }

        ///<summary>
        ///Unique task name
        ///</summary>
        string Name { get; }

        ///<summary>
        ///Task Description
        ///</summary>
        string Description { get; }

        /// <summary>
        /// Used to save task properties
        /// </summary>
        void Save();

        /// <summary>
        /// Used to load task properties
        /// </summary>
        void Load();

        /// <summary>
        /// Executes the task
        /// </summary>
        void Execute();

        /// <summary>
        /// Should terminate the current task execution
        /// </summary>
        void Terminate();

        /// <summary>
        /// The task should execute
        /// </summary>
        /// <returns>True if the task should execute, false otherwise</returns>
        bool MustExecute();
    }
}
