/*
 * Creates a data repository for type T that works inside the given unit of work.
 */
namespace LORRIVEX.Framework.Database
{
    public interface IRepositoryFactory
    {
        IDataRepository CreateRepository<T>(IUnitOfWork uow);
    }
}
