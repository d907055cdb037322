/*
 * Reads Fic lines of a Cop from the stock database in three ways: value totals per supplier, one
 * line by its full key, and the lines of one supplier that have no AFT series. Each method
 * rethrows failures as the program's SQL exception.
 */
using APIBionexo.Database.DTO;
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
	public class FicRepository : Repository<Fic>, IFicRepository
	{
        private EstoqueDbContext _context;

        public FicRepository(EstoqueDbContext context) : base(context)
        {
            _context = context;
        }

        public async Task<List<FicValorPorFneCodDto>> GetValoresPorFornecedorByCop(int copSerie, int copNum)
        {
            try
            {
                // The filtering, grouping and summing run in the database: rows of one Cop are
                // grouped by supplier code, and each group's value is the sum of price times
                // FicQtdRegCompra; for example, lines of 2.50×4 and 1.00×10 for one supplier give
                // 20.00.
                var query = _context.Fics
                    .Where(f => f.FicCopSerie == copSerie && f.FicCopNum == copNum)
                    .GroupBy(f => f.FicFneCod)
                    .Select(g => new FicValorPorFneCodDto()
                    {
                        FneCod = g.Key,
                        Valor = g.Sum(f => f.FicPreco * f.FicQtdRegCompra)
                    });

                return await query.ToListAsync();
            }
            catch (Exception e)
            {
                throw new BionexoSqlException(nameof(GetValoresPorFornecedorByCop), e.GetFormattedExceptionChainMessage());
            }
        }

        public async Task<Fic?> GetByKey(int copSerie, int copNum, string fneCod, int icpSeq)
        {
            try
            {
                // The supplier code is trimmed before the comparison, so " 123 " finds 123, and
                // only rows whose FicId is 0 qualify.
                return await _context.Fics
                    .Where(f => f.FicCopSerie == copSerie && f.FicCopNum == copNum && f.FicFneCod == fneCod.Trim() && f.FicIcpSeq == icpSeq && f.FicId == 0)
                    .FirstOrDefaultAsync();
            }
            catch (Exception e)
            {
                throw new BionexoSqlException(nameof(GetByKey), e.GetFormattedExceptionChainMessage());
            }
        }

        public async Task<List<Fic>?> GetListaByCopAndFornecedor(int copSerie, int copNum, string fneCod)
        {
            try
            {
                // Only lines without an FicAftSerie are returned; the list is empty, not null,
                // when none match.
                return await _context.Fics
                    .Where(f => f.FicCopSerie == copSerie && f.FicCopNum == copNum && f.FicFneCod == fneCod && f.FicAftSerie == null)
                    .ToListAsync();
            }
            catch (Exception e)
            {
                throw new BionexoSqlException(nameof(GetListaByCopAndFornecedor), e.GetFormattedExceptionChainMessage());
            }
        }
	}
}
