/*
 * Finds one setting row whose IniIngCod equals the section and whose IniCod equals the key,
 * returning null when none matches. The query runs asynchronously in the database.
 */
using System.Threading.Tasks;
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Model;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Repository;

public class IniRepository : IIniRepository
{
    private readonly SmartDbContext db;

    public IniRepository(SmartDbContext db)
    {
        this.db = db;
    }

    public async Task<Ini?> FindBySectionAndKey(string section, string key)
    {
        return await (
            from ini in db.Inis
            where ini.IniIngCod == section && ini.IniCod == key
            select ini
        ).FirstOrDefaultAsync();
    }
}
