/*
 * Finds payment-method mapping rows from one identifier that may be either a code or a
 * description. The method decides which column the identifier targets, leaves the other column as
 * a wildcard, and rethrows any query failure as the program's SQL exception.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
	public class BioMapRepository : Repository<BioMap>, IBioMapRepository
    {
		private EstoqueDbContext _context;

		public BioMapRepository(EstoqueDbContext context) : base(context)
		{
			_context = context;
		}

		public async Task<List<BioMap>?> GetByFormaPagamento(string idFormaPagamento)
		{
			try
			{
				var descPag = idFormaPagamento;
				var codigoPag = "%";

				// A value that parses as a decimal, such as "12", is matched against
				// BioMapCodPagAlfa while BioMapDescPag takes "%"; text such as "Boleto" goes the
				// other way round.
				if (IsNumber(idFormaPagamento ?? ""))
				{
					codigoPag = idFormaPagamento;
					descPag = "%";
				}

				// Both columns are compared with LIKE, so % or _ inside the input act as
				// wildcards.
				return await _context.BioMaps
					.Where(b => EF.Functions.Like(b.BioMapDescPag, descPag) && EF.Functions.Like(b.BioMapCodPagAlfa, codigoPag))
					.ToListAsync();
			}
			catch (Exception e)
			{
				throw new BionexoSqlException(nameof(GetByFormaPagamento), e.GetFormattedExceptionChainMessage());
			}
		}

		private static bool IsNumber(string valor)
		{
			return decimal.TryParse(valor, out var _);
		}
	}
}
