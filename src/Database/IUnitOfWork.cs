using System;
using System.Collections.Generic;
using NHibernate;
namespace LORRIVEX.Framework.Database
{
    /// <summary>
    /// Defines a Unit of work for accessing data in a transactional way
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Starts the unit of work
        /// </summary>
        void Start();

        /// <summary>
        /// Commits the current transaction
        /// </summary>
        void Commit();

        /// <summary>
        /// Rollbacks the current transaction
        /// </summary>
        void Rollback();

        /// <summary>
        /// Returns a list of funcs to be executed after the commit operation
        /// </summary>
        IList<Action> PostCommitActions { get; }
    }
}
