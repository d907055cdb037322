/*
 * Base class that derived applications extend to build a configured WebApplication.
 * ConfigureAndBuildApplication runs a fixed sequence: it sets up the logger, loads
 * appsettings.json into AppSettings.Root, creates DbSettings, and adds MVC with filters and JSON
 * options. It then registers the common services and database contexts, each followed by an
 * abstract hook, and sets up OpenAPI. Last, it builds the app, records the environment flags, adds
 * middleware and maps endpoints. Any failure is logged as critical and rethrown as a plain
 * Exception carrying only the original message.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using APIUtils.Database.Common;
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Repository;
using APIUtils.JSONConverters;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.OpenApi;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.OpenApi.Models;
using Scalar.AspNetCore;
using static APIUtils.Resource;
using Microsoft.Extensions.Logging.EventLog;
using System.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using APIUtils.Filters;
using APIUtils.Middleware;
using APIUtils.Settings;
using Oracle.EntityFrameworkCore.Infrastructure;
using APIUtils.Docgen;
using System.ComponentModel.DataAnnotations;

namespace APIUtils.Setup;

public abstract class ApplicationSetupBase(string[] args, string apiName, string apiVersion,
    string apiDescription, ApplicationSetupOptions? setupOptions = null)
{
    private const string AppSettingsFilename = "appsettings.json";
    /// <summary>
    /// Assigned in ConfigureAndBuildApplication right after AppSettings.Root. ConnectionString and
    /// DefineConnectionString read it, so neither works before that point.
    /// </summary>
    protected DatabaseSettings DbSettings = null!;
    private readonly string ApiName = apiName;
    private readonly string ApiVersion = apiVersion;
    private readonly string ApiDescription = apiDescription;
    private readonly string[] Args = args;
    /// <summary>
    /// Without options, the token middlewares and XML formatters are off and both segment lists are
    /// empty.
    /// </summary>
    private readonly ApplicationSetupOptions SetupOptions = setupOptions ?? new ApplicationSetupOptions();
    /// <summary>
    /// Stays null until SetupWindowsEventLogger runs, and LogInfo and LogCritical do nothing while
    /// it is null. An empty ApiName therefore throws before anything is logged.
    /// </summary>
    private ILogger? logger;

    /// <summary>
    /// Each read runs GetConnectionString again, so an empty value throws and is logged every time
    /// it is read.
    /// </summary>
    protected string ConnectionString => GetConnectionString();

    /// <summary>
    /// These flags are set only in BuildWebApplication. The OpenAPI document transformer reads them
    /// later, when a document is generated.
    /// </summary>
    private bool IsProduction { get; set; }
    private bool IsStaging { get; set; }
    private bool IsDevelopment { get; set; }

    public WebApplication ConfigureAndBuildApplication()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(ApiName))
                throw new InvalidOperationException(Resource.ApiNameIsRequired);

            var builder = WebApplication.CreateBuilder(Args);

            logger = SetupWindowsEventLogger(builder.Logging);
            LogInfo(ApplicationIsStarting);

            builder.Logging.AddConsole();

            AppSettings.Root = LoadAppSettings(builder.Environment);

            DbSettings = new DatabaseSettings();

            // An empty connection string stops startup before any service is registered.
            if (string.IsNullOrEmpty(DbSettings.ConnectionString))
            {
                throw new KeyNotFoundException(Resource.ConnectionStringNotFound);
            }

            var services = builder.Services;

            // AddFilters and ConfigureJsonOptions are passed as delegates and run when the
            // framework configures MVC options.
            var mvcBuilder = services.AddControllers(AddFilters)
                .AddJsonOptions(ConfigureJsonOptions);

            if (SetupOptions.EnableXmlFormatters)
                mvcBuilder.AddXmlSerializerFormatters();

            services.AddEndpointsApiExplorer();
            RegisterCommonInjectedServices(services);
            RegisterCommonDatabaseContexts(services);
            SetupDocumentationGenerator(services);

            // Every service registration must come before this call, because the container is
            // fixed once the app is built.
            var applicationBuilt = BuildWebApplication(builder);
            LogInfo(ApplicationStartedSuccessfully);

            return applicationBuilt;
        }
        catch (Exception ex)
        {
            LogCritical(ex);

            // Callers receive a new Exception with only the original message; the original
            // exception is not attached as its inner exception.
            throw new Exception(ex.Message);
        }
    }

    private ILogger? SetupWindowsEventLogger(ILoggingBuilder builder)
    {
        // The Windows Event Log exists only on Windows; elsewhere startup logs go to the console.
        if (!OperatingSystem.IsWindows())
            return builder.Services.BuildServiceProvider().GetRequiredService<ILogger<ApplicationSetupBase>>();

        try
        {
            // SourceExists and CreateEventSource can throw SecurityException without
            // administrative rights; ignoring it lets startup continue.
            if (!EventLog.SourceExists(ApiName))
                EventLog.CreateEventSource(new EventSourceCreationData(ApiName, "Application"));
        }
        catch (SecurityException)
        {
            // ignored
        }

        builder.AddEventLog(settings => settings.SourceName = ApiName);

        // The logger comes from a separate provider built from the services registered so far, not
        // from the app's final container.
        return builder.Services.BuildServiceProvider().GetRequiredService<ILogger<ApplicationSetupBase>>();
    }

    private static IConfigurationRoot LoadAppSettings(IWebHostEnvironment environment)
    {
        // appsettings.json in the content root is required, and a missing file throws inside the
        // try in ConfigureAndBuildApplication. reloadOnChange keeps Root in step with edits to the
        // file.
        return new ConfigurationBuilder()
            .SetBasePath(environment.ContentRootPath)
            .AddJsonFile(AppSettingsFilename, optional: false, reloadOnChange: true)
            .Build();
    }

    private string GetConnectionString()
    {
        try
        {
            var value =  DbSettings.ConnectionString;

            if (string.IsNullOrEmpty(value))
            {
                throw new KeyNotFoundException(Resource.ConnectionStringNotFound);
            }

            return value;
        }
        catch (Exception ex)
        {
            LogCritical(ex);

            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Chooses the EF Core provider from DbSettings.DatabaseType. Only SqlServer and Oracle are
    /// handled; any other value adds no provider here.
    /// </summary>
    protected void DefineConnectionString(DbContextOptionsBuilder options)
    {
        if (DbSettings.DatabaseType == DatabaseType.SqlServer)
        {
            options.UseSqlServer(ConnectionString);
        }
        else if (DbSettings.DatabaseType == DatabaseType.Oracle)
        {
            options.UseOracle(ConnectionString);
        }
    }

    private void RegisterCommonDatabaseContexts(IServiceCollection services)
    {
        // Both contexts are scoped, so each request gets its own instance, and both use the same
        // connection string.
        services.AddDbContext<SmartDbContext>(DefineConnectionString, ServiceLifetime.Scoped);
        services.AddDbContext<AuthenticationDbContext>(DefineConnectionString, ServiceLifetime.Scoped);

        // The hook runs after the common contexts are registered.
        this.RegisterDatabaseContext(services);
    }

    private void RegisterCommonInjectedServices(IServiceCollection services)
    {
        services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
        // Everything here is scoped except HttpContextAccessor, which is a singleton.
        services.AddScoped<IIniRepository, IniRepository>();
        services.AddScoped<IIniService, IniService>();
        services.AddScoped<ICntRepository, CntRepository>();
        services.AddScoped<ILoginRepository, LoginRepository>();

        // The hook runs after the common registrations. A later registration of the same interface
        // wins when a single instance is resolved, so derived classes can override these.
        this.RegisterInjectedServices(services);
    }

    private static void ConfigureJsonOptions(JsonOptions options)
    {
        // Formatter error messages are exposed in 400 responses. Trailing commas are accepted,
        // property names match regardless of case, and numbers may arrive as strings, so "42"
        // binds to an int.
        options.AllowInputFormatterExceptionMessages = true;
        var jsonOptions = options.JsonSerializerOptions;
        jsonOptions.AllowTrailingCommas = true;
        jsonOptions.PropertyNameCaseInsensitive = true;
        jsonOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        jsonOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;

        options.JsonSerializerOptions.Converters.Add(new FlexibleStringConverter());
    }

    private void SetupDocumentationGenerator(IServiceCollection services)
    {
        services.AddOpenApi(options =>
        {
            // Runs each time a document is generated, so it sees the environment flags set after
            // the app is built.
            options.AddDocumentTransformer((document, _, _) =>
            {
                document.Info = new OpenApiInfo
                {
                    Title = ApiName,
                    Version = ApiVersion,
                    Description = ApiDescription
                };

                if (IsDevelopment || IsStaging)
                {
                    // In Development or Staging, the first server entry is removed, but only when
                    // at least two are listed.
                    if (document.Servers.Count >= 2)
                    {
                        document.Servers.RemoveAt(0);
                    }
                }
                else if (IsProduction)
                {
                    // With ApiName "Orders", the document gets a server URL of "/Orders".
                    var serverPath = new OpenApiServer() { Url = "/" + ApiName };
                    document.Servers.Add(serverPath);
                }

                var docTransformer = new OpenApiDocumentTransformer("docs/");
                docTransformer.ApplyMarkdown(document);

                return Task.CompletedTask;
            });
        });
    }

    private void SetupDocumentationOptions(ScalarOptions options)
    {
        options
            .WithTitle(ApiName)
            .WithDefaultHttpClient(ScalarTarget.Http, ScalarClient.Http11)
            .WithModels(true)
            .WithSidebar(true)
            .WithDarkMode(true)
            .WithTheme(ScalarTheme.Saturn);

        // Both branches set the route mapped by MapOpenApi in BuildWebApplication, and that
        // mapping exists only in Development.
        if (IsDevelopment || IsStaging)
        {
            options.WithOpenApiRoutePattern("/openapi/v1.json");
        }
        else if (IsProduction)
        {
            options.WithOpenApiRoutePattern("/openapi/v1.json");
        }
    }

    /// <summary>
    /// Exception handling is added first, so it wraps the token middlewares, any custom middleware
    /// and the controllers. The segment lists are stored in static properties, which all instances
    /// of each middleware share.
    /// </summary>
    private void AddMiddleware(WebApplication app)
    {
        // ##### EXCEPTION HANDLING ##### //
        app.UseMiddleware<ExceptionHandlingMiddleware>();

        if (SetupOptions.UseAuthToken)
        {
            // ##### TOKEN ##### //
            XAuthTokenCheckMiddleware.PathSegmentsToCheck = SetupOptions.AuthEndpointSegments;
            XAuthTokenCheckMiddleware.PathSegmentsToIgnore = SetupOptions.IgnoreAuthEndpointSegments;
            // The token check is registered before token validation, so requests pass through it
            // first.
            app.UseMiddleware<XAuthTokenCheckMiddleware>();

            // ##### TOKEN VALIDATION ##### //
            XAuthTokenValidationMiddleware.PathSegmentsToCheck = SetupOptions.AuthEndpointSegments;
            XAuthTokenValidationMiddleware.PathSegmentsToIgnore = SetupOptions.IgnoreAuthEndpointSegments;
            app.UseMiddleware<XAuthTokenValidationMiddleware>();
        }
        
        // Custom middleware runs after the built-in middleware in the pipeline.
        AddCustomMiddleware(app);
    }
    
    private void AddFilters(MvcOptions options)
    {
        // The global exception filter is added before any custom filters.
        options.Filters.Add<GlobalExceptionFilter>();

        AddCustomFilters(options);
    }

    private WebApplication BuildWebApplication(WebApplicationBuilder builder)
    {
        var webApplication = builder.Build();
        
        // The flags come from the hosting environment name and must be set before the
        // documentation mapping below.
        IsProduction = webApplication.Environment.IsProduction();
        IsStaging = webApplication.Environment.IsStaging();
        IsDevelopment = webApplication.Environment.IsDevelopment();

        AddMiddleware(webApplication);
        
        // Documentation generation setup
        if (IsDevelopment)
        {
            // OpenAPI JSON and the Scalar reference page are mapped only in Development.
            webApplication.MapOpenApi("/openapi/{documentName}.json");
            webApplication.MapScalarApiReference(SetupDocumentationOptions);
        }
        
        webApplication.MapControllers();
        return webApplication;
    }

    /// <summary>
    /// The framework calls AddCustomFilters when MVC options are configured.
    /// RegisterInjectedServices and RegisterDatabaseContext run during registration, and
    /// AddCustomMiddleware runs after the build.
    /// </summary>
    protected abstract void RegisterInjectedServices(IServiceCollection services);
    protected abstract void RegisterDatabaseContext(IServiceCollection services);
    protected abstract void AddCustomMiddleware(WebApplication app);
    protected abstract void AddCustomFilters(MvcOptions options);

    protected void LogInfo(string info) => logger?.LogInformation("{Message}", info);

    protected void LogCritical(Exception ex)
    {
        // Logs with the exception attached and the critical-initialization resource text as the
        // prefix.
        logger?.LogCritical(ex, "{UnexpectedError}: {Message}", CriticalInitializationError, ex.Message);
    }
}
