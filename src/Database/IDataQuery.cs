/*
 * Declares a fluent query builder over entities of type T. Each filtering, paging, ordering and
 * fetching call returns the builder, so calls chain, and GetList, GetFirst, GetCount or Exists
 * ends the chain with a result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace LORRIVEX.Framework.Database
{
    public interface IDataQuery<T>
    {
        IDataQuery<T> Where(Expression<Func<T, bool>> where);
        IDataQuery<T> Fetch(Expression<Func<T, object>> path);
        IDataQuery<T> Where(Expression<Func<T, bool>> where, Func<bool> condition);
        IDataQuery<T> Take(int max);
        IDataQuery<T> Skip(int count);
        IDataQuery<T> OrderBy(Expression<Func<T, object>> order, bool orderAsc);
        IDataQuery<T> OrderBy(string propertyName, bool orderAsc);
        /// <summary>
        /// ThenBy adds a secondary ordering, so it follows an OrderBy call in the chain.
        /// </summary>
        IDataQuery<T> ThenBy(Expression<Func<T, object>> order, bool orderAsc);
        IDataQuery<T> ThenBy(string propertyName, bool orderAsc);
        /// <summary>
        /// Restricts results to those whose selected property value appears in the given
        /// collection.
        /// </summary>
        IDataQuery<T> In(Expression<Func<T, object>> inProperty, ICollection collection);
        IDataQuery<T> In(Expression<Func<T, object>> inProperty, ICollection collection, Func<bool> condition);
        IDataQuery<T> Like(Expression<Func<T, object>> inProperty, string searchCondition);
        IList<T> GetList();
        T GetFirst();
        long GetCount();
        bool Exists();

        //Parent Property
        IDataQuery<T> OrderByParent(string parentAliass, string parentProperty, bool asc);
        IDataQuery<T> ThenByParent(string parentAliass, string parentProperty, bool asc);
    }
}
