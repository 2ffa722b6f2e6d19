/*
 * Declares a general data repository whose generic methods save, delete and read entities of any
 * type. It also offers raw SQL execution, bulk deletion, LINQ queryables and the older query
 * builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace LORRIVEX.Framework.Database
{
    public interface IDataRepository
    {
        void ExecuteSQLCommand(string sql, int timeout);
        void DeleteAllWithoutTracking<T>();

        // support for object types
        void Save<T>(T entity);
        void SaveList<T>(IList<T> list);
        void Delete<T>(T entity);
        void DeleteList<T>(IList<T> list);
        void DeleteAll<T>();
        /// <summary>
        /// The key type comes first, so callers name both type arguments, as in Get&lt;Guid,
        /// T&gt;(id).
        /// </summary>
        T Get<TKey, T>(TKey id);

        T Get<T>(Expression<Func<T, bool>> criteria) where T : class;
        IList<T> GetList<T>() where T : class;
        IList<T> GetList<T>(Expression<Func<T, bool>> criteria) where T : class;
        IQueryable<T> GetAll<T>() where T : class;

        [Obsolete("Use queryable instead. Much more powerful and customizable. This method will be removed in short term")]
        IDataQuery<T> Query<T>() where T : class;
    }
}
