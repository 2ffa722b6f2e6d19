/*
 * Declares eager-loading helpers over NHibernate LINQ queries. Each method takes a query and a
 * selector for a related object or collection, and returns a query that fetches it along with the
 * originating entities.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Linq;
namespace LORRIVEX.Framework.Database
{

    public interface IFetchProvider
    {
        IQueryable<TOriginating> Fetch<TOriginating, TRelated>(IQueryable<TOriginating> query,
                                                                           Expression<System.Func<TOriginating, TRelated>>
                                                                               relatedObjectSelector);

        /// <summary>
        /// FetchMany is for collection properties, so its selector returns an IEnumerable of
        /// TRelated rather than a single TRelated.
        /// </summary>
        IQueryable<TOriginating> FetchMany<TOriginating, TRelated>(IQueryable<TOriginating> query,
                                                                               Expression
                                                                                   <
                                                                                       System.Func
                                                                                       <TOriginating, IEnumerable<TRelated>>
                                                                                       > relatedObjectSelector);
    }
}
