/*
 * Gives EF Core design-time tools a SQL Server DbContextBase. It takes the connection string from
 * an environment variable or a fixed fallback, places migrations in SQL.Persistence.Web, and scans
 * this assembly for entities while ignoring DomainEntity.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using System.Reflection;
using LANBERO.Domain.Common;
using SQL.Persistence;
using SQL.Persistence.Data.Models;

namespace LANBERO.SQL.Persistence.Web
{
    public class SqlWebDesignContextFactory : IDesignTimeDbContextFactory<DbContextBase>
    {
        public SqlWebDesignContextFactory() { }

        public DbContextBase CreateDbContext(string[] args)
        {
            DbContextOptionsBuilder<DbContextBase> optionsBuilder = new DbContextOptionsBuilder<DbContextBase>();
            
            var connectionString = Environment.GetEnvironmentVariable("DESIGN_TIME_CONNECTION_STRING"); 
            
            // The fallback applies only when the variable is unset; an empty value is kept as it
            // is.
            connectionString ??= "Server=203.0.113.10,1433;Database=LANBERODemo;User Id=app_user;Password=<password>;TrustServerCertificate=True";
                
            // Migrations are generated into, and read from, the named assembly.
            optionsBuilder.UseSqlServer(connectionString, builder => builder.MigrationsAssembly("SQL.Persistence.Web"));
            
            DbConfig config = new DbConfig("dbo");
            config.InsertModelBuilder(m => m.Ignore<DomainEntity>());
            config.AddAssemblies(Assembly.GetExecutingAssembly());
            
            return new DbContextBase(optionsBuilder.Options, config, null);
        }
    }
}
