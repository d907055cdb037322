/*
 * Stages adds and updates in the DbContext change tracker; Commit saves every pending change in
 * that context, not only those of T, and Clear drops them unsaved.
 */
using APIBionexo.Database.Repositories.Interface;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories;

public class Repository<T> : IRepository<T> where T : class
{
    private readonly DbContext _context;

    public Repository(DbContext db)
    {
        _context = db;
    }

    public void Add(T model)
    {
        _context.Add(model);
    }

    public async Task Commit()
    {
        await _context.SaveChangesAsync();
    }

    public void Update(T model)
    {
        _context.Update(model);
    }

    public void Clear()
    {
        _context.ChangeTracker.Clear();
    }
}
