/*
 * Polls Bionexo in the background while the "AtivaServicoBuscaSemId" setting is on. Each round
 * loads every Bionexo GCC from the company database. For each GCC in turn, it keeps asking the
 * parameter service for a Bionexo return until the response says to stop. Each response and its
 * observations are written as a log row tagged with the GCC code, and a three-minute wait follows
 * every request. Each round runs in its own DI scope, and the service resolved from that scope is
 * stored in a field that the per-GCC loop reads.
 */
using System.Text;
using APIBionexo.Database.Repositories;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Model;
using APIBionexo.Service.Interface;
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository;
using APIUtils.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace APIBionexo.Service
{
    public class BionexoXmlBackgroundService : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<BionexoXmlBackgroundService> _logger;
        private readonly TimeSpan intervalo;
        private CancellationToken _stoppingToken;
        /// <summary>
        /// Set by Executa before any PercorreEmpresasBionexo call, and replaced every round with
        /// the instance from that round's scope.
        /// </summary>
        private IPreparaParametrosService _bionexoService = null!;

        public BionexoXmlBackgroundService(IServiceProvider serviceProvider, ILogger<BionexoXmlBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            intervalo = TimeSpan.FromMinutes(3);
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _stoppingToken = stoppingToken;

            // When the setting is off, ExecuteAsync returns at once and the service does nothing
            // more.
            if (AppSettings.GetBool("AtivaServicoBuscaSemId"))
            {
                while (!_stoppingToken.IsCancellationRequested)
                {
                    await Executa();
                }
            }
        }

        private async Task Executa()
        {
            // A fresh scope per round gives new scoped contexts and services, while the hosted
            // service itself outlives any one scope.
            using var scope = _serviceProvider.CreateScope();
            {
                try
                {
                    var context = scope.ServiceProvider.GetRequiredService<EmpresaDbContext>();
                    var gccRepository = new GccRepository(context);
                    var gccList = await gccRepository.GetAllBionexo();

                    _bionexoService = scope.ServiceProvider.GetRequiredService<IPreparaParametrosService>();

                    foreach (var item in gccList)
                    {
                        await PercorreEmpresasBionexo(scope, item);
                    }

                }
                catch (Exception ex)
                {
                    // Any failure in a round is logged here, including cancellation during the
                    // wait, and the outer loop then checks the token again.
                    _logger.LogCritical(ex, "Erro na geração do log do serviço em background: {msg}", ex.Message);
                }
            }
        }

        private async Task PercorreEmpresasBionexo(IServiceScope scope, APIBionexo.Database.Models.Gcc gcc)
        {
            bool continuaRequisicao = true;
            do
            {
                BionexoResponse retorno = new();

                try
                {
                    retorno = await _bionexoService.RecebeRetornoBionexo(gcc.GccCod, "");
                }
                catch (Exception ex)
                {
                    // A failed request ends this GCC's loop after its error is logged below.
                    retorno.ContinuaRequisicao = false;
                    retorno.Obs.Add(ex.Message);
                }

                StringBuilder logRespostaWs = new();
                logRespostaWs.AppendLine(retorno.Retorno);

                foreach (var obs in retorno.Obs)
                {
                    logRespostaWs.AppendLine(obs);
                }

                var context = scope.ServiceProvider.GetRequiredService<SmartDbContext>();
                var loggerRepository = new LoggerRepository(context);
                var lwl = await loggerRepository.InsertNwaLwl("BackgroundService", "RecebimentoColeta - ApiBionexo",
                                                                "", logRespostaWs.ToString(), "BIONEXO", "ALNORA");

                lwl.LwlMsg = "GCC: " + gcc.GccCod;
                await loggerRepository.Commit();


                continuaRequisicao = retorno.ContinuaRequisicao;
                // The wait also follows the last request of a GCC, and a cancelled token makes it
                // throw.
                await Task.Delay(intervalo, _stoppingToken);
            } while (continuaRequisicao);
        }
    }
}
