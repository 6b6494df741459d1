/*
 * Base class for entities with an int Id, which EF conventions treat as a store-generated key.
 */
namespace LANBERO.Domain.Common;

public abstract class DomainEntity
{
    public int Id { get; set; }
}
