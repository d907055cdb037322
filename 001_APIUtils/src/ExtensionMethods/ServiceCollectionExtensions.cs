using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace APIUtils.ExtensionMethods;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Names are resolved with Type.GetType, so types outside the calling or core assembly need
    /// assembly-qualified names or they come back null.
    /// </summary>
    public static void AddScopedByType(this IServiceCollection services, string interfaceName, string className)
    {
        // Get the interface and class types
        var interfaceType = Type.GetType(interfaceName);
        var classType = Type.GetType(className);
        if (interfaceType == null)
        {
            throw new ArgumentException($"Interface type '{interfaceName}' was not found.");
        }

        if (classType == null)
        {
            throw new ArgumentException($"Class type '{className}' was not found.");
        }

        // Validate if the class implements the interface
        if (!interfaceType.IsAssignableFrom(classType))
        {
            throw new ArgumentException($"Class type '{className}' does not implement interface '{interfaceName}'.");
        }

        // Register the service with Scoped lifetime
        services.AddScoped(interfaceType, classType);
    }

    /// <summary>
    /// The DbContext type is known only at run time, so the generic AddDbContext is closed over it
    /// by reflection. Exceptions thrown inside it arrive wrapped in TargetInvocationException.
    /// </summary>
    public static void AddDbContextByType(this IServiceCollection services, string dbContextClassName, Action<DbContextOptionsBuilder> optionsAction)
    {
        // Get the DbContext type
        Type dbContextType = Type.GetType(dbContextClassName) ?? throw new ArgumentException($"DbContext type '{dbContextClassName}' was not found.");

        if (!typeof(DbContext).IsAssignableFrom(dbContextType))
        {
            throw new ArgumentException($"Type '{dbContextClassName}' is not a valid DbContext.");
        }

        // Get the AddDbContext method with one generic type; its two lifetimes are optional
        var method = typeof(EntityFrameworkServiceCollectionExtensions)
            .GetMethod("AddDbContext", 1, [typeof(IServiceCollection), typeof(Action<DbContextOptionsBuilder>), typeof(ServiceLifetime), typeof(ServiceLifetime)])
            ?? throw new InvalidOperationException("AddDbContext method not found.");

        // Create a generic method with the specific DbContext type
        var genericMethod = method.MakeGenericMethod(dbContextType);

        // Invoke the method with the DbContext registration and the default lifetimes
        genericMethod.Invoke(null, [services, optionsAction, ServiceLifetime.Scoped, ServiceLifetime.Scoped]);
    }
}
