/*
 * Adds a Where overload that applies the predicate only if condition returns true at call time,
 * and otherwise returns the query unchanged.
 */
using System;
using System.Linq.Expressions;
using System.Linq;
namespace LORRIVEX.Framework.Database
{
    public static class ExtensionMethods
    {
        public static IQueryable<T> Where<T>(this IQueryable<T> query, Expression<Func<T, bool>> predicate, Func<bool> condition)
        {
            if (condition())
                query = query.Where(predicate);
            return query;
        }
    }
}
