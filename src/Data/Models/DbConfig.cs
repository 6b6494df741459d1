/*
 * Holds the default schema, the assemblies to scan for entity configurations and extra model
 * callbacks, which DbContextBase applies when it builds the model.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace SQL.Persistence.Data.Models;

public class DbConfig(string defaultSchema)
{
    public string DefaultSchema { get; set; } = defaultSchema;

    /// <summary>
    /// Fill these before the first context is used, because EF builds the model once per context
    /// type and caches it.
    /// </summary>
    public List<Assembly> EntityAssemblies { get; } = [];

    public List<Action<ModelBuilder>> ModelBuilders { get; } = [];

    /// <summary>
    /// Appends, so callbacks run in the order they were added.
    /// </summary>
    public void InsertModelBuilder(Action<ModelBuilder> modelBuilder) => ModelBuilders.Add(modelBuilder);

    public void AddAssemblies(params Assembly[] assemblies) => EntityAssemblies.AddRange(assemblies);
}
