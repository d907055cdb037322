/*
 * Imports one quotation answer from the BionexoResponse together with the Item, Fornecedor,
 * Cabecalho and Resposta types from the ModelXml.Retorno namespace, and reports the outcome as a
 * bool.
 */
using APIBionexo.Model;
using APIBionexo.ModelXml.Retorno;

namespace APIBionexo.Service.Interface
{
    public interface ICotacaoService
    {
        Task<bool> ImportarCotacao(BionexoResponse response,
                                    Item item,
                                    Fornecedor fornecedor,
                                    Cabecalho cabecalho,
                                    Resposta resposta);
    }
}
