/*
 * Extends the generic repository for Gcc with GetAllBionexo and a nullable lookup by string id.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IGccRepository : IRepository<Gcc>
    {
        Task<List<Gcc>> GetAllBionexo();
        Task<Gcc?> GetByKey(string id);
    }
}
