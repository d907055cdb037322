/*
 * Web-service exchange for a company: SendToWs sends a Pedido to a URL and operation, and
 * ReceiveFromWs fetches by id, passing a parameter string.
 */
using APIBionexo.Model;
using APIBionexo.ModelXml.Envio;

namespace APIBionexo.Service.Interface
{
    public interface ISendReceiveService
    {
        Task<BionexoResponse> SendToWs(string idEmpresa, string url, string operacao, Pedido pedido);
        Task<BionexoResponse> ReceiveFromWs(string idEmpresa, string id, string url, string operacao, string parametro);
    }
}
