/*
 * Runs the persistence services end to end on in-memory SQLite by saving entities in separate
 * scopes and reading them back, and checks the design-time factory's connection and migration
 * script.
 */
using LANBERO.Application.Common;
using LANBERO.Domain.Common;
using LANBERO.SQL.Persistence.Web;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace SQL.Persistence.Web.Tests;

public class PersistenceTests
{
    /// <summary>
    /// Inherits its int key; the expected ids 1 and 2 below are the values SQLite generates.
    /// </summary>
    public class Item : DomainEntity;

    public class ItemConfiguration : IEntityTypeConfiguration<Item>
    {
        public void Configure(EntityTypeBuilder<Item> builder) => builder.ToTable("Items");
    }

    public class SaveCounter : SaveChangesInterceptor
    {
        /// <summary>
        /// Counts only asynchronous saves, because only SavingChangesAsync is overridden.
        /// </summary>
        public int Saves;

        public override ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
        {
            Saves++;
            return base.SavingChangesAsync(eventData, result, cancellationToken);
        }
    }

    [Fact]
    public async Task WebAppSavesAndReadsEntitiesThroughItsScopes()
    {
        // An in-memory SQLite database lives only while its connection stays open, so one open
        // connection is shared by every scope, and a new connection would see an empty database.
        using var connection = new SqliteConnection("DataSource=:memory:");
        connection.Open();
        var counter = new SaveCounter();
        var services = new ServiceCollection()
            .AddMediatR(c => c.RegisterServicesFromAssemblyContaining<PersistenceTests>())
            .AddSingleton<ISaveChangesInterceptor>(counter)
            .AddPersistenceServices((config, options) =>
            {
                config.EntityAssemblies.Add(typeof(Item).Assembly);
                options.UseSqlite(connection);
            })
            .BuildServiceProvider();
        for (var i = 0; i < 2; i++)
        {
            using var scope = services.CreateScope();
            // Creates the schema on the first pass; on the second pass the database already exists
            // and nothing is done.
            scope.ServiceProvider.GetRequiredService<DbContextBase>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<IRepository<Item>>().Add(new Item());
            // One save per pass gives two saves, which matches the counter assertion.
            await scope.ServiceProvider.GetRequiredService<IUnitOfWork>().SaveChangesAsync();
        }

        using var read = services.CreateScope();
        // Query has no ordering, so this comparison relies on rows coming back in insertion order.
        Assert.Equal([1, 2], read.ServiceProvider.GetRequiredService<IRepository<Item>>().Query().Select(i => i.Id));
        // The test never sets DefaultSchema, so this checks the value supplied by the
        // registration.
        Assert.Equal("dbo", read.ServiceProvider.GetRequiredService<DbContextBase>().Model.GetDefaultSchema());
        Assert.Equal(2, counter.Saves);
    }

    [Fact]
    public void DesignFactoryScriptsTheMigrationForTheConfiguredServer()
    {
        Environment.SetEnvironmentVariable("DESIGN_TIME_CONNECTION_STRING", "Server=localhost;Database=Design");
        using var context = new SqlWebDesignContextFactory().CreateDbContext([]);
        // DataSource reports the Server value of the connection string.
        Assert.Equal("localhost", context.Database.GetDbConnection().DataSource);
        // GenerateScript with no arguments scripts every migration from an empty database, so the
        // named migration id must appear.
        Assert.Contains("'20241016201818_DBRefresh202410161805'", context.GetService<IMigrator>().GenerateScript());
    }
}
