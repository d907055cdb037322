/*
 * Extends the generic repository for Cop with single-record lookups by series and number, or by
 * pdc.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface ICopRepository : IRepository<Cop>
    {
        Task<Cop> GetByKey(int copSerie, int copNum);
        Task<Cop> GetByPdc(string pdc);
    }
}
