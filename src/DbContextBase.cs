/*
 * Builds the EF model from a DbConfig by setting its default schema, applying the
 * IEntityTypeConfiguration classes found in each listed assembly and then running the extra
 * callbacks, and it exposes an optional mediator to subclasses.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using SQL.Persistence.Data.Models;

namespace SQL.Persistence;

public class DbContextBase(DbContextOptions<DbContextBase> options, DbConfig config, IMediator? mediator) : DbContext(options)
{
    protected IMediator? Mediator { get; } = mediator;

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasDefaultSchema(config.DefaultSchema);
        foreach (var assembly in config.EntityAssemblies)
        {
            modelBuilder.ApplyConfigurationsFromAssembly(assembly);
        }

        // Runs last, so a callback can override anything the assembly configurations set.
        foreach (var build in config.ModelBuilders)
        {
            build(modelBuilder);
        }
    }
}
