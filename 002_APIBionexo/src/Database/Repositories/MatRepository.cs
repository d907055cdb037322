/*
 * Reads MAT rows through EstoqueDbContext, returning only rows whose MatDelLogica equals
 * BooleanChar.False, and rethrows query failures as BionexoSqlException tagged with the method
 * name.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.Constants;
using Microsoft.EntityFrameworkCore;
using APIUtils.ExtensionMethods;

namespace APIBionexo.Database.Repositories;

public class MatRepository : Repository<Models.Mat>, IMatRepository
{
    private readonly EstoqueDbContext _cont;

    public MatRepository(EstoqueDbContext context) : base(context)
    {
        _cont = context;
    }

    /// <summary>
    /// A null matCod matches no row, because MatCod is a non-nullable int, so the result is null,
    /// just as for an unknown or excluded code.
    /// </summary>
    public async Task<Models.Mat?> GetByKey(int? matCod)
    {
        try
        {
            return await _cont.Mats
                .Where(mat => mat.MatCod == matCod && mat.MatDelLogica == BooleanChar.False)
                .FirstOrDefaultAsync();
        }
        catch (Exception e)
        {
            throw new BionexoSqlException("GetByKey", e.GetFormattedExceptionChainMessage());
        }
    }

    public async Task<Models.Mat?> GetByCodBionexo(string matCodBionexo)
    {
        try
        {
            // MatCodBionexo is not the key, so if several rows share it, FirstOrDefaultAsync
            // returns one of them in no fixed order.
            return await _cont.Mats
                .Where(mat => mat.MatCodBionexo == matCodBionexo && mat.MatDelLogica == BooleanChar.False)
                .FirstOrDefaultAsync();
        }
        catch (Exception e)
        {
            throw new BionexoSqlException("GetByCodBionexo", e.GetFormattedExceptionChainMessage());
        }
    }
}
