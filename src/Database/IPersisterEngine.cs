using System;
using NHibernate;
namespace LORRIVEX.Framework.Database
{
    /// <summary>
    /// Defines the persister to be used on the database
    /// </summary>
    public interface IPersisterEngine : IDisposable
    {
        ///<summary>
        /// Returns product version
        /// </summary>
        string GetServerProductVersion();

        /// <summary>
        /// Reference to database configuration
        /// </summary>
        IDatabaseConfiguration Configuration { get; set; }

        /// <summary>
        /// Configures database persister
        /// </summary>
        void Configure();

        ///<summary>
        ///Updates the schema
        ///</summary>
        bool UpdateSchema();

        /// <summary>
        /// Creates database schema
        /// </summary>
        bool CreateSchema();

        /// <summary>
        /// Checks if a table exists on the database
        /// </summary>
        /// <param name="table">Table that should be searched</param>
        bool CheckTableExists(string table);

        /// <summary>
        /// Returns a unit of work session
        /// </summary>
        IUnitOfWork CreateUnitOfWork();

        /// <summary>
        /// Returns a stateless session work
        /// </summary>
        IUnitOfWork CreateStatelessUnitOfWork();

        /// <summary>
        /// Creates a StatelessSession, as much flexible as how to use it
        /// </summary>
        IStatelessSession CreateStatelessSession();

        /// <summary>
        /// Executes a SQL Command on the server
        /// </summary>
        /// <param name="sql">SQL Query</param>
        /// <param name="timeout">Query timeout</param>
        void ExecuteSQLCommand(string sql, int timeout);

        /// <summary>
        /// Checks if the database is available
        /// </summary>
        /// <param name="configuration">Database configuration</param>
        bool IsDatabaseAvailable(IDatabaseConfiguration configuration);

        /// <summary>
        /// Checks if the server is available
        /// </summary>
        /// <param name="configuration">Database configuration</param>
        /// <returns></returns>
        bool IsServerAvailable(IDatabaseConfiguration configuration);

        ///<summary>
        ///Creates database
        ///</summary>
        void CreateDatabase(IDatabaseConfiguration configuration);
    }
}
