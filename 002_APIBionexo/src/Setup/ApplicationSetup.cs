/*
 * Wires the service into ApplicationSetupBase by registering the repositories and services as
 * scoped, adding the background poller as a hosted service, and registering EstoqueDbContext and
 * EmpresaDbContext through the base's DefineConnectionString. The middleware and filter hooks are
 * empty, so only what the base adds applies.
 */
using APIBionexo.Database.Repositories;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Service;
using APIBionexo.Service.Interface;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace APIBionexo.Setup
{
    public class ApplicationSetup(string[] args, string apiName, string apiVersion, string apiDescription, ApplicationSetupOptions options)
    : ApplicationSetupBase(args, apiName, apiVersion, apiDescription, options)
    {
        protected override void RegisterInjectedServices(IServiceCollection services)
        {
            // Scoped registrations give one instance per request or per created scope.
            // CotacaoService relies on this, since it keeps per-import state in fields.
            services.AddScoped<IBioMapRepository, BioMapRepository>();
            services.AddScoped<ICpmRepository, CpmRepository>();
            services.AddScoped<ICopRepository, CopRepository>();
            services.AddScoped<IEmpRepository, EmpRepository>();
            services.AddScoped<IGccRepository, GccRepository>();
            services.AddScoped<IFicRepository, FicRepository>();
            services.AddScoped<IFneRepository, FneRepository>();
            services.AddScoped<IIcpRepository, IcpRepository>();
            services.AddScoped<IMatRepository, MatRepository>();
            services.AddScoped<ISendReceiveService, SendReceiveService>();
            services.AddScoped<IPreparaParametrosService, PreparaParametrosService>();
            services.AddScoped<IFornecedorBionexoService, FornecedorService>();
            services.AddScoped<ICotacaoService, CotacaoService>();
            services.AddScoped<IRetornoWsService, RetornoWsService>();
            services.AddScoped<IIniBionexoService, IniBionexoService>();
            services.AddScoped<IStatusService, StatusService>();

            // A hosted service lives for the whole application, so it opens its own scope each
            // round to use these scoped registrations.
            services.AddHostedService<BionexoXmlBackgroundService>();
        }

        protected override void RegisterDatabaseContext(IServiceCollection services)
        {
            services.AddDbContext<EstoqueDbContext>(DefineConnectionString);
            services.AddDbContext<EmpresaDbContext>(DefineConnectionString);
        }

        protected override void AddCustomMiddleware(WebApplication app) { }

        protected override void AddCustomFilters(MvcOptions options) { }
    }
}
