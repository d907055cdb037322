/*
 * Lists the Cpm rows of one Cop, given by series and number, for one supplier code. An empty list,
 * not null, comes back when nothing matches, and query failures are rethrown as the program's SQL
 * exception.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
	public class CpmRepository : Repository<Cpm>, ICpmRepository
	{
		private EstoqueDbContext _context;

		public CpmRepository(EstoqueDbContext context) : base(context)
		{
			_context = context;
		}

		public async Task<List<Cpm>> GetByCopAndFornecedor(int copSerie, int copNum, string fneCod)
        {
			try
			{
				// The supplier code is compared exactly as passed in, with no trimming.
				return await _context.Cpms
					.Where(c => c.CpmCopSerie == copSerie && c.CpmCopNum == copNum && c.CpmFneCod == fneCod)
					.ToListAsync();
			}
			catch (Exception e)
			{
				throw new BionexoSqlException(nameof(GetByCopAndFornecedor), e.GetFormattedExceptionChainMessage());
			}
		}
	}
}
