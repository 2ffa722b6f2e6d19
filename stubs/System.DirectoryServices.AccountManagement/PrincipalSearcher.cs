// Stand-in for System.DirectoryServices.AccountManagement.PrincipalSearcher and
// PrincipalSearchResult: a query by example over the directory file (see DirectoryFile).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// Finds the principals that match an example principal.
    /// </summary>
    public class PrincipalSearcher : IDisposable
    {
        private readonly Principal _queryFilter;

        public PrincipalSearcher(Principal queryFilter)
        {
            this._queryFilter = queryFilter;
        }

        public PrincipalSearchResult<Principal> FindAll()
        {
            return new PrincipalSearchResult<Principal>(this._queryFilter.FindMatches());
        }

        public Principal FindOne()
        {
            return this._queryFilter.FindMatches().FirstOrDefault();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The principals a search found.
    /// </summary>
    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> _items;

        internal PrincipalSearchResult(IEnumerable<T> items)
        {
            this._items = items.ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this._items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
