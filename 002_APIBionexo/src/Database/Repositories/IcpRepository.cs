/*
 * Looks up ICP rows through EstoqueDbContext and wraps any query failure in BionexoSqlException
 * tagged with the method name.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using Microsoft.EntityFrameworkCore;
using APIUtils.ExtensionMethods;

namespace APIBionexo.Database.Repositories;

public class IcpRepository : Repository<Models.Icp>, IIcpRepository
{
    private readonly EstoqueDbContext _contextEst;

    public IcpRepository(EstoqueDbContext context) : base(context)
    {
        _contextEst = context;
    }

    public async Task<Models.Icp?> GetByCopAndMaterial(int copSerie, int copNum, int matCod)
    {
        try
        {
            // This filter is not the table key, so several rows with different IcpSeq can match;
            // with no OrderBy, which one comes back is not fixed, and null means no match.
            return await _contextEst.Icps
                .Where(icp => icp.IcpCopSerie == copSerie && icp.IcpCopNum == copNum && icp.IcpMatCod == matCod)
                .FirstOrDefaultAsync();
        }
        catch (Exception e)
        {
            throw new BionexoSqlException("GetByCopAndMaterial", e.GetFormattedExceptionChainMessage());
        }
    }
}
