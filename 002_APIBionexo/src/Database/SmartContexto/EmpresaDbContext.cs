/*
 * EF Core context exposing the EMP, FNE and GCC tables; the options constructor takes provider
 * settings from its caller, while the parameterless one sets none here.
 */
using APIBionexo.Database.Models;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.SmartContexto;

public class EmpresaDbContext : DbContext
{
    public EmpresaDbContext()
    {
    }

    public EmpresaDbContext(DbContextOptions<EmpresaDbContext> options)
        : base(options)
    {
    }

    public virtual DbSet<Emp> Emps { get; set; }

    public virtual DbSet<Fne> Fnes { get; set; }

    public virtual DbSet<Gcc> Gccs { get; set; }
}
