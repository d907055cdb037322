/*
 * Extends the generic repository for Icp with a nullable lookup by Cop series, number and matCod.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IIcpRepository : IRepository<Icp>
    {
        Task<Icp?> GetByCopAndMaterial(int copSerie, int copNum, int matCod);
    }
}
