/*
 * Entity Framework Core context over the Ini, Cnt, Lwl and Nwa entities.
 */
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Context
{
    using APIUtils.Database.Smart.Model;

    public class SmartDbContext : DbContext
    {
        public SmartDbContext() : base() { }

        public SmartDbContext(DbContextOptions<SmartDbContext> options) : base(options) { }

        public virtual DbSet<Ini> Inis { get; set; } = null!;

        public virtual DbSet<Cnt> Cnts { get; set; } = null!;

        public virtual DbSet<Lwl> Lwls { get; set; } = null!;

        public virtual DbSet<Nwa> Nwas { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Lwl>(entity =>
            {
                // Declaring both LWL triggers makes EF Core save without the OUTPUT clause that
                // SQL Server refuses on triggered tables; dropping them can make inserts fail.
                entity.ToTable("LWL", tb =>
                {
                    tb.HasTrigger("TG_LWL_ATUALIZA_FLE");
                    tb.HasTrigger("TG_LWL_ATUALIZA_FLE_DEV");
                });
            });
        }
    }
}
