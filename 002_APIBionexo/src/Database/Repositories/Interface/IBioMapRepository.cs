/*
 * Extends the generic repository for BioMap with a list lookup by idFormaPagamento.
 */
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IBioMapRepository : IRepository<BioMap>
    {
        Task<List<BioMap>> GetByFormaPagamento(string idFormaPagamento);
    }
}
