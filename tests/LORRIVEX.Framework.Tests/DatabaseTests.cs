/*
 * Checks that the database factory builds managers and units of work through a Windsor container.
 * It also checks the EagerFetch and conditional Where query extensions. The classes below record
 * what they are asked to do. The engine keeps each unit of work it creates. The repository factory
 * keeps each repository together with the unit of work it was given. The repository logs write
 * calls by name and serves two fixed items. xUnit builds a new DatabaseTests for every test, so
 * each test starts with empty records and asserts on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using LORRIVEX.Framework.Database;
using NHibernate;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class DatabaseTests
    {
        public class Item
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Its lifecycle methods do nothing. Stateless records which engine method created it, so a
        /// test can tell the two kinds apart.
        /// </summary>
        private class UnitOfWork : IUnitOfWork
        {
            public bool Stateless;
            public IList<Action> PostCommitActions { get; } = new List<Action>();
            public void Start() { }
            public void Commit() { }
            public void Rollback() { }
            public void Dispose() { }
        }

        /// <summary>
        /// Only creating units of work works here. Every schema, SQL and availability member throws
        /// NotSupportedException, so a code path that reaches one fails the test at once.
        /// </summary>
        private class PersisterEngine : IPersisterEngine
        {
            public readonly List<UnitOfWork> Created = new List<UnitOfWork>();
            public IDatabaseConfiguration Configuration { get; set; }
            public IUnitOfWork CreateUnitOfWork() => this.Create(false);
            public IUnitOfWork CreateStatelessUnitOfWork() => this.Create(true);
            /// <summary>
            /// The instance is stored before it is returned, so Created.Single() in a test is the
            /// exact object handed to the caller.
            /// </summary>
            private IUnitOfWork Create(bool stateless)
            {
                this.Created.Add(new UnitOfWork { Stateless = stateless });
                return this.Created.Last();
            }
            public string GetServerProductVersion() => throw new NotSupportedException();
            public void Configure() => throw new NotSupportedException();
            public bool UpdateSchema() => throw new NotSupportedException();
            public bool CreateSchema() => throw new NotSupportedException();
            public bool CheckTableExists(string table) => throw new NotSupportedException();
            public IStatelessSession CreateStatelessSession() => throw new NotSupportedException();
            public void ExecuteSQLCommand(string sql, int timeout) => throw new NotSupportedException();
            public bool IsDatabaseAvailable(IDatabaseConfiguration configuration) => throw new NotSupportedException();
            public bool IsServerAvailable(IDatabaseConfiguration configuration) => throw new NotSupportedException();
            public void CreateDatabase(IDatabaseConfiguration configuration) => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>
        /// Serves the items "a" and "b" from a list. It appends the name of each write call and of
        /// Query to Calls, in call order.
        /// </summary>
        private class Repository : IDataRepository
        {
            public IUnitOfWork UnitOfWork;
            public readonly List<string> Calls = new List<string>();
            public readonly List<Item> Items = new List<Item> { new Item { Name = "a" }, new Item { Name = "b" } };

            public void Save<T>(T entity) => this.Calls.Add("Save");
            public void SaveList<T>(IList<T> list) => this.Calls.Add("SaveList");
            public void Delete<T>(T entity) => this.Calls.Add("Delete");
            public void DeleteList<T>(IList<T> list) => this.Calls.Add("DeleteList");
            public void DeleteAll<T>() => this.Calls.Add("DeleteAll");
            /// <summary>
            /// The key is converted to an int and used as a list index, so id 1 yields "b". An id
            /// of 2 or more throws, and so does any T other than Item.
            /// </summary>
            public T Get<TKey, T>(TKey id) => (T)(object)this.Items[Convert.ToInt32(id)];
            /// <summary>
            /// Single throws unless exactly one item matches, so the criteria must pick one of "a"
            /// and "b".
            /// </summary>
            public T Get<T>(Expression<Func<T, bool>> criteria) where T : class => this.GetAll<T>().Single(criteria);
            public IList<T> GetList<T>() where T : class => this.GetAll<T>().ToList();
            public IList<T> GetList<T>(Expression<Func<T, bool>> criteria) where T : class => this.GetAll<T>().Where(criteria).ToList();
            /// <summary>
            /// Cast&lt;T&gt; defers the type check to enumeration, so a wrong T only throws when
            /// the query is run.
            /// </summary>
            public IQueryable<T> GetAll<T>() where T : class => this.Items.Cast<T>().AsQueryable();
            public IDataQuery<T> Query<T>() where T : class
            {
                this.Calls.Add("Query");
                return null;
            }
            public void ExecuteSQLCommand(string sql, int timeout) => throw new NotSupportedException();
            public void DeleteAllWithoutTracking<T>() => throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps each repository it makes along with the unit of work passed in, so a test can
        /// check which unit of work a manager works through.
        /// </summary>
        private class RepositoryFactory : IRepositoryFactory
        {
            public readonly List<Repository> Created = new List<Repository>();
            public IDataRepository CreateRepository<T>(IUnitOfWork uow)
            {
                this.Created.Add(new Repository { UnitOfWork = uow });
                return this.Created.Last();
            }
        }

        /// <summary>
        /// Each method logs its selector and changes the query in a way a test can see. Fetch drops
        /// the first item and FetchMany keeps only the first, which shows which method EagerFetch
        /// routed to.
        /// </summary>
        private class FetchProvider : IFetchProvider
        {
            public readonly List<LambdaExpression> Selectors = new List<LambdaExpression>();
            public IQueryable<T> Fetch<T, TRelated>(IQueryable<T> query, Expression<Func<T, TRelated>> selector)
            {
                this.Selectors.Add(selector);
                return query.Skip(1);
            }
            public IQueryable<T> FetchMany<T, TRelated>(IQueryable<T> query, Expression<Func<T, IEnumerable<TRelated>>> selector)
            {
                this.Selectors.Add(selector);
                return query.Take(1);
            }
        }

        /// <summary>
        /// These two instances are registered in the container, so whatever the factory builds
        /// writes into the same lists the tests read.
        /// </summary>
        private readonly PersisterEngine _engine = new PersisterEngine();
        private readonly RepositoryFactory _repositories = new RepositoryFactory();
        private readonly WindsorDatasServiceFactory _factory;

        public DatabaseTests()
        {
            var container = new WindsorContainer();
            // DatabaseManager<> is transient, so each resolve yields a new manager. The engine and
            // repository factory are fixed instances shared by all of them.
            container.Register(
                Component.For<IPersisterEngine>().Instance(this._engine),
                Component.For<IRepositoryFactory>().Instance(this._repositories),
                Component.For<IUnitOfWork>().ImplementedBy<UnitOfWork>(),
                Component.For<IDataRepository>().ImplementedBy<Repository>(),
                Component.For(typeof(IDatabaseManager<>)).ImplementedBy(typeof(DatabaseManager<>)).LifestyleTransient());
            this._factory = new WindsorDatasServiceFactory(container);
        }

        [Fact]
        public void ManagerWorksThroughTheRepositoryMadeForANewUnitOfWork()
        {
            // Creating the manager must make exactly one unit of work and one repository; the
            // Single() calls below throw otherwise.
            IDatabaseManager<Item> manager = this._factory.CreateDatabaseManager<Item>();
            Repository repository = this._repositories.Created.Single();
            var item = new Item();

            manager.Save(item);
            manager.SaveList(new[] { item });
            manager.Delete(item);
            manager.DeleteList(new[] { item });
            manager.DeleteAll();
#pragma warning disable 618
            // Query is obsolete, which is why warning 618 is suppressed around it. The repository
            // returns null, and the manager passes that through.
            Assert.Null(manager.Query());
#pragma warning restore 618

            // The manager's repository must hold the unit of work the engine created, not one the
            // container built directly.
            Assert.Same(this._engine.Created.Single(), repository.UnitOfWork);
            Assert.Equal(new[] { "Save", "SaveList", "Delete", "DeleteList", "DeleteAll", "Query" }, repository.Calls);
            // Get(1) indexes the two-item list, so it returns the second item, "b".
            Assert.Equal("b", manager.Get(1).Name);
            Assert.Equal("a", manager.Get(x => x.Name == "a").Name);
            Assert.Equal(2, manager.GetList().Count);
            Assert.Single(manager.GetList(x => x.Name == "b"));
            Assert.Equal(2, manager.GetAll().Count());
        }

        [Fact]
        public void ManagerCanShareAGivenUnitOfWork()
        {
            // The engine records this stateless unit of work. Both managers below must reuse it
            // rather than open their own, so Created stays at one entry.
            IUnitOfWork uow = this._factory.CreateStatelessUnitOfWork();

            this._factory.CreateDatabaseManager<Item>(uow);
            this._factory.CreateDatabaseManager<Item>(uow);

            Assert.All(this._repositories.Created, x => Assert.Same(uow, x.UnitOfWork));
            Assert.True(this._engine.Created.Single().Stateless);
            // CreateUnitOfWork takes the non-stateless path, and its result is the second entry in
            // the engine's list.
            Assert.False(((UnitOfWork)this._factory.CreateUnitOfWork()).Stateless);
        }

        [Fact]
        public void EagerFetchGoesThroughTheFetchProvider()
        {
            var provider = new FetchProvider();
            // FetchProvider is static, so this assignment affects every later use of EagerFetch in
            // the test process.
            EagerFetch.FetchProvider = provider;
            IQueryable<Item> items = new Repository().GetAll<Item>();

            // Fetch skips the first item, leaving only "b". FetchMany keeps the first, leaving
            // "a".
            Assert.Equal("b", items.Fetch(x => x.Name).Single().Name);
            Assert.Equal("a", items.FetchMany(x => x.Name.ToCharArray()).Single().Name);
            Assert.Equal(2, provider.Selectors.Count);
        }

        [Fact]
        public void WhereAppliesThePredicateOnlyWhenTheConditionHolds()
        {
            IQueryable<int> numbers = new[] { 1, 2, 3 }.AsQueryable();

            // With the condition true, the predicate keeps 2 and 3. With it false, all three
            // numbers come back unfiltered.
            Assert.Equal(new[] { 2, 3 }, numbers.Where(x => x > 1, () => true));
            Assert.Equal(new[] { 1, 2, 3 }, numbers.Where(x => x > 1, () => false));
        }
    }
}
