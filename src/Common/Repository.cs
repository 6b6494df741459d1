/*
 * Maps each repository call onto the context's set for T, and changes stay tracked but unwritten
 * until that same context saves.
 */
using LANBERO.Application.Common;

namespace SQL.Persistence.Common;

public class Repository<T>(DbContextBase context) : IRepository<T> where T : class
{
    /// <summary>
    /// Returns the set itself, so the query is deferred and only runs against the database when
    /// enumerated.
    /// </summary>
    public IQueryable<T> Query() => context.Set<T>();

    public void Add(T entity) => context.Set<T>().Add(entity);

    public void Remove(T entity) => context.Set<T>().Remove(entity);
}
