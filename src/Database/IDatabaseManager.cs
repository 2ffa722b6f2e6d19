/*
 * Declares data access for a single entity type T, offering the same save, delete and read
 * operations as IDataRepository but with T fixed by the manager instead of given on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LORRIVEX.Framework.Entities;
namespace LORRIVEX.Framework.Database
{
    public interface IDatabaseManager<T>
    {
        void Save(T entity);
        void SaveList(IList<T> list);
        void Delete(T entity);
        void DeleteList(IList<T> list);
        void DeleteAll();
        T Get<TKey>(TKey id);
        T Get(Expression<Func<T, bool>> criteria);
        IList<T> GetList();
        IList<T> GetList(Expression<Func<T, bool>> criteria);
        IQueryable<T> GetAll();

        [Obsolete("Use queryable instead. Much more powerful and customizable. This method will be removed in short term")]
        IDataQuery<T> Query();
    }
}
