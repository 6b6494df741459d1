/*
 * Commits staged changes and returns the count of entries written.
 */
namespace LANBERO.Application.Common;

public interface IUnitOfWork
{
    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
}
