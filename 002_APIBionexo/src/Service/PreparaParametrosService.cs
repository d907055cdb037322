/*
 * Builds the parameters for the two web service calls and hands them to ISendReceiveService.
 * EnviaPedidoCotacao sends a quotation request with the configured operation, and
 * RecebeRetornoBionexo fetches answers with the WEG operation. Before fetching, the Cop status is
 * checked and then moved, so that a request that is already being fetched or processed is not
 * fetched twice.
 */
using APIBionexo.Model;
using APIBionexo.ModelXml.Envio;
using APIBionexo.Service.Interface;
using APIBionexo.Util;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="IPreparaParametrosService" />
    public class PreparaParametrosService(IIniBionexoService iniBionexoService, ISendReceiveService sendReceiveService, IStatusService statusService) : IPreparaParametrosService
    {
        /// <inheritdoc />
        public async Task<BionexoResponse> EnviaPedidoCotacao(string codigoEmpresa, Pedido dados)
        {
            string url = await iniBionexoService.GetUrlWs();
            string operacao = await iniBionexoService.GetOperacao();
            return await sendReceiveService.SendToWs(codigoEmpresa, url, operacao, dados);
        }

        /// <inheritdoc />
        public async Task<BionexoResponse> RecebeRetornoBionexo(string codigoEmpresa, string id = "")
        {
            if (!string.IsNullOrEmpty(id))
            {
                bool realizaImportacao = await statusService.RealizaImportacao(id);
                if (!realizaImportacao)
                {
                    // RealizaImportacao is also false when no Cop has this id, so an unknown id
                    // gets the same answer as one already in progress: ProcessandoCotacao is true
                    // and nothing is sent.
                    return new BionexoResponse { ProcessandoCotacao = true };
                }
            }
            await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoBuscandoRequisicaoApi);

            try
            {
                string url = await iniBionexoService.GetUrlWs();
                string lay = "WEG";
                string layout = lay[..2];
                // The layout is the first two letters of the operation. With id "abc" the
                // parameter becomes "LAYOUT=WE;ID=abc;ISO=1", and with no id it becomes
                // "LAYOUT=WE;ISO=1".
                string parametro = $"LAYOUT={layout};";
                if (!string.IsNullOrEmpty(id))
                {
                    parametro += $"ID={id};";
                }
                parametro += "ISO=1";
                return await sendReceiveService.ReceiveFromWs(codigoEmpresa, id, url, lay, parametro);
            }
            catch
            {
                // A failed fetch ends at status 7, as a failed import does, so the request is not
                // left at 3 and can be fetched again.
                await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoErro);
                throw;
            }
        }
    }
}
