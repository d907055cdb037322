/*
 * Extends the generic repository for Fic with queries scoped to a Cop series and number:
 * FicValorPorFneCodDto rows, one nullable Fic by full key including fneCod and icpSeq, or the list
 * for one fneCod.
 */
using APIBionexo.Database.DTO;
using APIBionexo.Database.Models;

namespace APIBionexo.Database.Repositories.Interface
{
    public interface IFicRepository : IRepository<Fic>
    {
        Task<List<FicValorPorFneCodDto>> GetValoresPorFornecedorByCop(int copSerie, int copNum);
        Task<Fic?> GetByKey(int copSerie, int copNum, string fneCod, int icpSeq);
        Task<List<Fic>> GetListaByCopAndFornecedor(int copSerie, int copNum, string fneCod);
    }
}
