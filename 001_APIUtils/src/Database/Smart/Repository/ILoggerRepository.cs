/*
 * Inserts LWL log rows from request and response data, with Commit to save them.
 */
using System.Threading.Tasks;

using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository
{
    public interface ILoggerRepository
    {
        Task<Lwl> InsertNwaLwl(string url, string method, string requestBody, string responseBody, string? apiName = null, string? login = null);

        Task Commit();
    }
}
