using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LORRIVEX.Framework.Database
{
    /// <summary>
    /// Gives access to database operations.
    /// </summary>
    public class DatabaseManager<T> : IDatabaseManager<T>
            where T : class
    {

        #region Fields
        protected IDataRepository _databaseRepository;
        #endregion Fields

        #region DatabaseManager(IDatabaseConnection connection)
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseManager&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="repository">The data repository.</param>
        public DatabaseManager(IDataRepository repository)
        {
            // A null repository is not rejected here and only fails on the first operation.
            _databaseRepository = repository;
        }
        #endregion DatabaseManager(IDatabaseConnection connection)

        #region Save(T entity)

        /// <summary>
        /// Saves the entity
        /// </summary>
        /// <param name="entity">The entity that is to be saved</param>
        public virtual void Save(T entity)
        {
            this._databaseRepository.Save(entity);
        }
        #endregion Save(T entity)

        #region SaveList(IList<T> list)

        /// <summary>
        /// Saves each entity in the given list into the database.
        /// </summary>
        /// <param name="list"></param>
        public virtual void SaveList(IList<T> list)
        {
            // Transactions and partial failure behaviour are left to the repository.
            _databaseRepository.SaveList<T>(list);
        }
        #endregion SaveList(IList<T> list)

        #region Delete(T entity)

        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity to delete.</param>
        public virtual void Delete(T entity)
        {
            _databaseRepository.Delete(entity);
        }

        #endregion Delete(T entity)

        #region DeleteList(IList<T> list)

        /// <summary>
        /// Deletes each entitiy in the given list.
        /// </summary>
        /// <param name="list"></param>
        public virtual void DeleteList(IList<T> list)
        {
            _databaseRepository.DeleteList<T>(list);
        }

        #endregion DeleteList(IList<T> list)

        #region DeleteAll()

        /// <summary>
        /// Deletes all entities from the database that have the same type as class T anddon't
        /// have underlying entities. (For eample in class universe the system won't delete
        /// planets anf moons, but it will delete solar systems.)
        /// </summary>
        public virtual void DeleteAll()
        {
            // The scope of deletion depends on the repository implementation, not on this class.
            _databaseRepository.DeleteAll<T>();
        }
        #endregion DeleteAll()

        #region Get(TKey id)

        /// <summary>
        /// Gets the entity with the specified id.
        /// </summary>
        /// <param name="id">The id of the entity to be retrieved.</param>
        /// <returns>The entity with the specified id.</returns>
        public virtual T Get<TKey>(TKey id)
        {
            // TKey must match the mapped id type expected by the repository.
            return _databaseRepository.Get<TKey, T>(id);
        }

        #endregion Get(TKey id)

        #region Get(Expression<Func<T, bool>> criteria)

        /// <summary>
        /// Gets the entity with the specified criteria.
        /// </summary>
        /// <param name="criteria">An expression that specifies conditions.</param>
        public virtual T Get(Expression<Func<T, bool>> criteria)
        {
            // The criteria expression is passed on untranslated; the repository determines what it
            // does with no match or with several.
            return _databaseRepository.Get(criteria);
        }

        #endregion Get(Expression<Func<T, bool>> criteria)

        #region GetList()

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <returns>List that matches the criteria.</returns>
        public virtual IList<T> GetList()
        {
            return this._databaseRepository.GetList<T>();
        }

        #endregion GetList()

        #region GetList(Expression<Func<T, bool>> criteria)

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="criteria">An expression that specifies conditions the returned objects have to fulfil.</param>
        /// <returns>List that matches the criteria.</returns>
        public virtual IList<T> GetList(Expression<Func<T, bool>> criteria)
        {
            return _databaseRepository.GetList(criteria);
        }

        #endregion GetList(Expression<Func<T, bool>> criteria)

        #region GetAll()

        /// <summary>
        /// Gets all instances of type T.
        /// </summary>
        public IQueryable<T> GetAll()
        {
            // The returned query may be deferred, so it must be enumerated while the underlying
            // session is still open.
            return _databaseRepository.GetAll<T>();
        }

        #endregion GetAll()

        #region Query()

        /// <summary>
        /// Returns a query object, that can be used to fetch data from the database.
        /// </summary>
        /// <returns>A query object.</returns>
        public virtual IDataQuery<T> Query()
        {
            // Every member forwards directly, so subclasses can override individual operations.
            return _databaseRepository.Query<T>();
        }

        #endregion Query()
    }
}
