/*
 * Fetches one Cop row, either by its composite key of series and number or by the PDC text stored
 * on it. Both lookups return the first match, or null when none exists, and rethrow failures as
 * the program's SQL exception with the method name and the formatted chain of messages.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
	public class CopRepository : Repository<Cop>, ICopRepository
	{
		private EstoqueDbContext _context;

		public CopRepository(EstoqueDbContext context) : base(context)
		{
			_context = context;
		}

		public async Task<Cop?> GetByKey(int copSerie, int copNum)
		{
			try
			{
				return await _context.Cops
					.Where(cop => cop.CopSerie == copSerie && cop.CopNum == copNum)
					.FirstOrDefaultAsync();
			}
			catch (Exception e)
			{
				throw new BionexoSqlException(nameof(GetByKey), e.GetFormattedExceptionChainMessage());
			}
		}

		public async Task<Cop?> GetByPdc(string pdc)
		{
			try
			{
				// No ordering is applied, so if several rows share a PDC, which one comes back is
				// not fixed.
				return await _context.Cops
					.Where(cop => cop.CopBionexoPdc == pdc)
					.FirstOrDefaultAsync();
			}
			catch (Exception e)
			{
				throw new BionexoSqlException(nameof(GetByPdc), e.GetFormattedExceptionChainMessage());
			}
		}
	}
}
