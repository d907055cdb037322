/*
 * Entry points keyed by company code: one sends a quotation Pedido, and the other fetches the
 * Bionexo return, where an empty id is the default. Both yield a BionexoResponse.
 */
using APIBionexo.Model;
using APIBionexo.ModelXml.Envio;

namespace APIBionexo.Service.Interface
{
    public interface IPreparaParametrosService
    {
        Task<BionexoResponse> EnviaPedidoCotacao(string codigoEmpresa, Pedido dados);
        Task<BionexoResponse> RecebeRetornoBionexo(string codigoEmpresa, string id = "");
    }
}
