/*
 * Extends the generic repository for Fne with a single-record lookup by fneCod.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IFneRepository : IRepository<Fne>
    {
        Task<Fne> BuscaFneByKey(string fneCod);
    }
}
