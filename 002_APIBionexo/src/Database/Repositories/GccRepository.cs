/*
 * Reads GCC rows through EmpresaDbContext and rethrows any query failure as BionexoSqlException,
 * carrying the method name and the formatted exception chain; the controller turns that into
 * BadRequest.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.Constants;
using Microsoft.EntityFrameworkCore;
using APIUtils.ExtensionMethods;

namespace APIBionexo.Database.Repositories;

public class GccRepository : Repository<Models.Gcc>, IGccRepository
{
    /// <summary>
    /// Kept alongside the base class copy because that one is private and typed as plain DbContext,
    /// which has no Gccs set.
    /// </summary>
    private readonly EmpresaDbContext _contextEmp;

    public GccRepository(EmpresaDbContext context) : base(context)
    {
        _contextEmp = context;
    }

    public async Task<List<Models.Gcc>> GetAllBionexo()
    {
        try
        {
            return await _contextEmp.Gccs
                .Where(g => g.GccDelLogica == BooleanChar.False
                            && !string.IsNullOrEmpty(g.GccBionexoUser)
                            && !string.IsNullOrEmpty(g.GccBionexoPassword))
                .ToListAsync();
        }
        catch (Exception e)
        {
            throw new BionexoSqlException("GetAllBionexo", e.GetFormattedExceptionChainMessage());
        }
    }

    /// <summary>
    /// No GccDelLogica or credential filter is applied here, so a row is returned whatever those
    /// columns hold; the result is null when no code matches.
    /// </summary>
    public async Task<Models.Gcc?> GetByKey(string id)
    {
        try
        {
            return await _contextEmp.Gccs
                .FirstOrDefaultAsync(e => e.GccCod == id);
        }
        catch (Exception e)
        {
            throw new BionexoSqlException("GetByKey", e.GetFormattedExceptionChainMessage());
        }
    }
}
