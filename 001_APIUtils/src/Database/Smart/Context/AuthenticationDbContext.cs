/*
 * Entity Framework Core context over the USR, GR_SES and GRW tables used for users, sessions and
 * logins.
 */
using APIUtils.Database.Smart.Model;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Context
{
    public class AuthenticationDbContext : DbContext
    {
        public AuthenticationDbContext() : base() { }

        public AuthenticationDbContext(DbContextOptions<AuthenticationDbContext> options) : base(options) { }

        public virtual DbSet<GrSes> Sessions { get; set; } = null!;

        public virtual DbSet<Grw> Logins { get; set; } = null!;

        public virtual DbSet<Usr> Users { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Usr>(entity =>
            {
                // Declaring the table's triggers tells EF Core not to rely on the OUTPUT clause
                // when saving, which SQL Server rejects on tables with triggers.
                entity.ToTable("USR", tb =>
                {
                    tb.HasTrigger("TG_TRAK_USR_FMS");
                    tb.HasTrigger("TG_USR_STATUS");
                    tb.HasTrigger("tg_usr_iu");
                });
            });

            modelBuilder.Entity<GrSes>(entity =>
            {
                entity.ToTable("GR_SES", tb => tb.HasTrigger("tg_Modulo_aberto"));
            });
        }
    }
}
