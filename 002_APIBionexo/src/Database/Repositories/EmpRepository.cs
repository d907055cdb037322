/*
 * Looks up a company by CNPJ in the company database context, matched against the EmpCgc column.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
	public class EmpRepository : Repository<Emp>, IEmpRepository
	{
		private EmpresaDbContext _context;

		public EmpRepository(EmpresaDbContext context) : base(context)
		{
			_context = context;
		}

		public async Task<Emp?> GetByCnpj(string cnpj)
		{
			try
			{
				// Companies with no EmpFneCod are skipped, so a CNPJ that exists without a linked
				// supplier code still yields null.
				return await _context.Emps
					.Where(e => e.EmpCgc == cnpj && e.EmpFneCod != null)
					.FirstOrDefaultAsync();
			}
			catch (Exception e)
			{
				throw new BionexoSqlException(nameof(GetByCnpj), e.GetFormattedExceptionChainMessage());
			}
		}
	}
}
