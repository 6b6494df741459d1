/*
 * Queries, stages additions and stages removals for one entity type.
 */
namespace LANBERO.Application.Common;

public interface IRepository<T> where T : class
{
    IQueryable<T> Query();

    void Add(T entity);

    void Remove(T entity);
}
