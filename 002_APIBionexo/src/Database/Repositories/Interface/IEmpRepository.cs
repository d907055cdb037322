/*
 * Extends the generic repository for Emp with a CNPJ lookup that may return null.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IEmpRepository : IRepository<Emp>
    {
        Task<Emp?> GetByCnpj(string cnpj);
    }
}
