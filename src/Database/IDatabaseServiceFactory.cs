/*
 * Creates units of work, stateful or stateless, and database managers, optionally bound to a given
 * unit of work.
 */
namespace LORRIVEX.Framework.Database
{
    public interface IDatabaseServiceFactory
    {
        IUnitOfWork CreateStatelessUnitOfWork();
        IUnitOfWork CreateUnitOfWork();
        IDatabaseManager<T> CreateDatabaseManager<T>();
        IDatabaseManager<T> CreateDatabaseManager<T>(IUnitOfWork uow);
    }
}
