/*
 * EF Core context over BIO_MAP, CPM, COP, FIC, ICP and MAT; IcpRepository and MatRepository query
 * it, and a Commit through any repository sharing the instance saves pending changes to all six
 * sets.
 */
using APIBionexo.Database.Models;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.SmartContexto
{
    public class EstoqueDbContext : DbContext
    {
        public EstoqueDbContext()
        {
        }

        public EstoqueDbContext(DbContextOptions<EstoqueDbContext> options)
            : base(options)
        {
        }

        public virtual DbSet<BioMap> BioMaps { get; set; }
        public virtual DbSet<Cpm> Cpms { get; set; }
        public virtual DbSet<Cop> Cops { get; set; }
        public virtual DbSet<Fic> Fics { get; set; }
        public virtual DbSet<Icp> Icps { get; set; }
        public virtual DbSet<Mat> Mats { get; set; }
    }
}
