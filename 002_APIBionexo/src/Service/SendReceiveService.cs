/*
 * Sends requests to the Bionexo web service and hands the answers on to IRetornoWsService. The
 * public methods first store the URL, operation and company in fields, which SendXml and
 * CriaPostModel then read, so these must be set before SendXml runs. SendToWs returns the raw
 * answer, while ReceiveFromWs parses it through LerXml.
 */
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Exceptions;
using APIBionexo.Model;
using APIBionexo.ModelXml.Envio;
using APIBionexo.Properties;
using APIBionexo.Rest;
using APIBionexo.Service.Interface;
using APIBionexo.Util;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="ISendReceiveService" />
    public class SendReceiveService(IGccRepository gccRepository, IRetornoWsService retornoWsService, IStatusService statusService) : ISendReceiveService
    {
        private string _url = string.Empty;
        private string _operacao = string.Empty;
        /// <summary>
        /// This is set only by SendToWs; ReceiveFromWs leaves it as it is. StructureSoapXml ignores
        /// it for the WEG operation.
        /// </summary>
        private Pedido? _pedido;
        private string _idEmpresa = string.Empty;

        /// <inheritdoc />
        public async Task<BionexoResponse> SendToWs(string idEmpresa, string url, string operacao, Pedido pedido)
        {
            _url = url;
            _operacao = operacao;
            _pedido = pedido;
            _idEmpresa = idEmpresa;

            // The Cop status is set to sent before the operation is checked, so a rejected
            // operation still leaves that status.
            await statusService.AtualizaStatusCopByPedido(pedido, EnumBionexo.StatusImportacaoEnviado);

            // Only the exact, case-sensitive values WAS and WASE pass. Anything else throws
            // OperacaoException carrying the value.
            List<string> operacoes = ["WAS", "WASE"];
            if (!operacoes.Contains(_operacao))
            {
                throw new OperacaoException(_operacao);
            }
            return new BionexoResponse
            {
                Retorno = await SendXml("LAYOUT=WA")
            };
        }

        /// <inheritdoc />
        public async Task<BionexoResponse> ReceiveFromWs(string idEmpresa, string id, string url, string operacao, string parametro)
        {
            _url = url;
            _operacao = operacao;
            _idEmpresa = idEmpresa;

            string retornoApi = await SendXml(parametro);
            // The status moves to processing only after a non-empty answer has come back; a failed
            // call throws before this line.
            await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoProcessando);
            return await retornoWsService.LerXml(id, retornoApi);
        }

        private async Task<string> SendXml(string parametro)
        {
            ParametrosPostModel parametrosPostModel = await CriaPostModel(parametro);
            StructureSoapXml structureSoapXml = new();
            string xml = structureSoapXml.CreateXml(parametrosPostModel, _pedido);
            string retornoApi = await SoapApiCallRest.ApiSend(_url, xml);
            if (string.IsNullOrEmpty(retornoApi))
            {
                throw new SendException(Resources.ErroRetornoApi);
            }
            return retornoApi;
        }

        private async Task<ParametrosPostModel> CriaPostModel(string parametro)
        {
            // Credentials come from the company's Gcc record. A missing record, or an empty user
            // or password, throws EmpresaBionexoException with the company key.
            Database.Models.Gcc gcc = await gccRepository.GetByKey(_idEmpresa) ?? throw new EmpresaBionexoException(_idEmpresa);
            string usuario = gcc.GccBionexoUser ?? "";
            string senha = gcc.GccBionexoPassword ?? "";
            if (string.IsNullOrEmpty(usuario) || string.IsNullOrEmpty(senha))
            {
                throw new EmpresaBionexoException(_idEmpresa);
            }
            return new ParametrosPostModel
            {
                Login = usuario,
                Password = senha,
                Operation = _operacao,
                Parameters = parametro
            };
        }
    }
}
