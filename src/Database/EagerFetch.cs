/*
 * Adds Fetch and FetchMany query extensions that hand eager-loading requests to one static
 * IFetchProvider. The provider must be assigned before either is called, or the call throws
 * NullReferenceException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System;

namespace LORRIVEX.Framework.Database
{
    public static class EagerFetch
    {
        public static IFetchProvider FetchProvider { get; set; }

        public static IQueryable<T> Fetch<T, TRelated>(this IQueryable<T> queryable, 
                                                                    Expression<Func<T, TRelated>> relatedObjectSelector)
        {
            return FetchProvider.Fetch(queryable, relatedObjectSelector);
        }

        /// <summary>
        /// Use for collection navigations; the selector must return an IEnumerable of related
        /// items.
        /// </summary>
        public static IQueryable<T> FetchMany<T, TRelated>(this IQueryable<T> queryable,
                                                                Expression<Func<T, IEnumerable<TRelated>>> relatedObjectSelector)
        {
            return FetchProvider.FetchMany(queryable, relatedObjectSelector);
        }
    }
}
