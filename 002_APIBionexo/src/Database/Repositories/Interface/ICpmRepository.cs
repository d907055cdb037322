/*
 * Extends the generic repository for Cpm with a list query filtered by Cop series, number and
 * fneCod.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface ICpmRepository : IRepository<Cpm>
    {
        Task<List<Cpm>> GetByCopAndFornecedor(int copSerie, int copNum, string fneCod);
    }
}
