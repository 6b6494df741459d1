/*
 * Registers the persistence layer: a scoped unit of work, an open generic repository, one
 * DbConfig, DbContext options and DbContextBase. The optional callback runs once, at registration,
 * and edits the config and options builder that the scoped factories capture. Each scope gets
 * those options, extended with any registered save-changes interceptors.
 */
using System.Reflection;
using LANBERO.Application.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using SQL.Persistence;
using SQL.Persistence.Common;
using SQL.Persistence.Data.Models;

namespace LANBERO.SQL.Persistence.Web;

public static class DependencyInjection
{
    public static IServiceCollection AddPersistenceServices(this IServiceCollection services, Action<DbConfig, DbContextOptionsBuilder<DbContextBase>>? configureDb = null)
    {
        services.AddScoped<IUnitOfWork, UnitOfWork>();
        services.AddScoped(typeof(IRepository<>), typeof(Repository<>));
        var optionsBuilder = new DbContextOptionsBuilder<DbContextBase>();
        var config = new DbConfig("dbo");
        // This is added before the callback runs, so the callback can see or extend the scanned
        // assemblies.
        config.EntityAssemblies.Add(Assembly.GetExecutingAssembly());
        if (configureDb != null)
        {
            configureDb(config, optionsBuilder);
        }

        services.AddScoped(_ => config);
        services.AddScoped<DbContextOptions<DbContextBase>>(sp =>
        {
            var interceptors = sp.GetServices<ISaveChangesInterceptor>();
            if (interceptors != null && interceptors.Any())
            {
                // Builds new options from the shared ones, so the captured builder stays unchanged
                // from scope to scope.
                return new DbContextOptionsBuilder<DbContextBase>(optionsBuilder.Options).AddInterceptors(interceptors).Options;
            }

            return optionsBuilder.Options;
        });

        services.AddDbContext<DbContextBase>();
        return services;
    }
}
