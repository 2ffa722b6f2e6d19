/*
 * Builds data-access objects from a Castle Windsor container: a unit of work from
 * IPersisterEngine, a repository for it from IRepositoryFactory, and an IDatabaseManager resolved
 * with both.
 */
using LORRIVEX.Framework.Database;
using Castle.MicroKernel;
using Castle.Windsor;
using Castle.MicroKernel.Registration;

namespace LORRIVEX.Framework.Database
{
    public class WindsorDatasServiceFactory : IDatabaseServiceFactory
    {
        IWindsorContainer _container;
        public WindsorDatasServiceFactory(IWindsorContainer container)
        {
            _container = container;
        }


        /// <summary>
        /// Each call opens its own unit of work, so managers from separate calls do not share one;
        /// pass a unit of work to the overload to share it.
        /// </summary>
        public IDatabaseManager<T> CreateDatabaseManager<T>()
        {
            return CreateDatabaseManager<T>(CreateUnitOfWork());
        }
        

        public IDatabaseManager<T> CreateDatabaseManager<T>(IUnitOfWork uow)
        {
            var repository = _container.Resolve<IRepositoryFactory>()
                                       .CreateRepository<T>(uow);
                                       
            // The anonymous object's property names become named arguments, so the manager
            // implementation's constructor parameters must be called uow and repository.
            return _container.Resolve<IDatabaseManager<T>>(Arguments.FromProperties(new
                                    {
                                        uow = uow,
                                        repository = repository
                                    }));
        }


        public IUnitOfWork CreateUnitOfWork()
        {
            return _container.Resolve<IPersisterEngine>().CreateUnitOfWork();
        }



        public IUnitOfWork CreateStatelessUnitOfWork()
        {
            return _container.Resolve<IPersisterEngine>().CreateStatelessUnitOfWork();
        }
    }
}
