/*
 * Turns a raw web-service return string, tagged with an id, into a BionexoResponse.
 */
using APIBionexo.Model;

namespace APIBionexo.Service.Interface
{
    public interface IRetornoWsService
    {
        Task<BionexoResponse> LerXml(string id, string retornoWs);
    }
}
