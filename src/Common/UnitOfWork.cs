/*
 * Commits through the context on which the repositories track their changes.
 */
using LANBERO.Application.Common;

namespace SQL.Persistence.Common;

public class UnitOfWork(DbContextBase context) : IUnitOfWork
{
    public Task<int> SaveChangesAsync(CancellationToken cancellationToken = default) => context.SaveChangesAsync(cancellationToken);
}
