/*
 * Asynchronously supplies string settings for the web service, with one getter per value, such as
 * its URL and user.
 */
namespace APIBionexo.Service.Interface
{
    public interface IIniBionexoService
    {
        Task<string> GetUrlWs();
        Task<string> GetUsrWs();
        Task<string> GetPwdUrsWs();
        Task<string> GetOperacao();
        Task<string> GetOrdemCompra();
    }
}
