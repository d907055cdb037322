/*
 * Sets a status string on a Cop, found by Pedido, by series and number, or by pdc.
 * RealizaImportacao returns a bool for a pdc.
 */
using APIBionexo.ModelXml.Envio;

namespace APIBionexo.Service.Interface
{
    public interface IStatusService
    {
        Task AtualizaStatusCopByPedido(Pedido dados, string status);
        Task AtualizaStatusCopByKey(int serie, int numero, string status);
        Task AtualizaByPdc(string pdc, string status);
        Task<bool> RealizaImportacao(string pdc);
    }
}
