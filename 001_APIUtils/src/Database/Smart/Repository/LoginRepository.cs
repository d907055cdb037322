/*
 * Reads and inserts login records (Grw) in the authentication database, finding them by token as
 * primary key, and rethrows EF Core update failures as DatabaseException with the original kept as
 * inner exception.
 */
using System.Threading.Tasks;
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Model;
using APIUtils.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Repository;

public class LoginRepository : ILoginRepository
{
    private readonly AuthenticationDbContext db;

    public LoginRepository(AuthenticationDbContext db)
    {
        this.db = db;
    }

    public async Task<Grw?> FindByToken(string token)
    {
        try
        {
            return await db.Logins.FindAsync(token);
        }
        catch (DbUpdateException ex)
        {
            throw new DatabaseException(ex);
        }
    }

    public async Task<int> Insert(Grw model)
    {
        try
        {
            db.Logins.Add(model);
            // Returns the number of entries SaveChangesAsync wrote.
            return await db.SaveChangesAsync();
        }
        catch (DbUpdateException ex)
        {
            throw new DatabaseException(ex);
        }
    }
}
