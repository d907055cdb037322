/*
 * Hands out sequential integers per type and series by reading the matching CNT row, creating it
 * at zero when absent, then incrementing and saving it.
 */
using System.Threading.Tasks;
using APIUtils.Database.Smart.Context;

namespace APIUtils.Database.Smart.Repository;

public class CntRepository : ICntRepository
{
    private readonly SmartDbContext db;

    public CntRepository(SmartDbContext db)
    {
        this.db = db;
    }

    public async Task<int> GenerateNext(string cntTipo, short cntSerie)
    {
        var cnt = db.Cnts.FirstOrDefault(cnt => cnt.CntTipo == cntTipo && cnt.CntSerie == cntSerie);
        if (cnt == null)
        {
            cnt = new Model.Cnt
            {
                CntTipo = cntTipo,
                CntSerie = cntSerie,
                CntNum = 0
            };

            db.Cnts.Add(cnt);
            // The new row is saved before the increment, so a first call saves twice.
            await db.SaveChangesAsync();
        }

        // A null, zero or negative stored number gives 1; a stored 5 gives 6.
        var next = (cnt.CntNum ?? 0) > 0 ? (int)cnt.CntNum! + 1 : 1;
        cnt.CntNum = next;
        db.Update(cnt);
        await db.SaveChangesAsync();
        return next;
    }
}
