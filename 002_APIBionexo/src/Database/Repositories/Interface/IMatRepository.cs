/*
 * Extends the generic repository for Mat with nullable lookups by a matCod that may itself be
 * null, or by Bionexo code.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IMatRepository : IRepository<Mat>
    {
        Task<Mat?> GetByKey(int? matCod);
        Task<Mat?> GetByCodBionexo(string matCodBionexo);
    }
}
