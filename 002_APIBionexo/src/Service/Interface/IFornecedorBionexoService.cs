/*
 * Updates a Fornecedor's minimum billing using a BionexoResponse and an order-info string, and
 * returns a string result.
 */
using APIBionexo.Model;
using APIBionexo.ModelXml.Retorno;

namespace APIBionexo.Service.Interface
{
    public interface IFornecedorBionexoService
    {
        Task<string> AtualizaFaturamentoMinimoFornecedor(BionexoResponse response, string infoPedido, Fornecedor fornecedor);
    }
}
