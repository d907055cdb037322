/*
 * Reads a single supplier row by its code from the company database context.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Database.SmartContexto;
using APIBionexo.Exceptions;
using APIUtils.ExtensionMethods;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Repositories
{
    public class FneRepository : Repository<Fne>, IFneRepository
    {
        private EmpresaDbContext _context;

        public FneRepository(EmpresaDbContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// Unlike the other repositories, this method does not wrap failures, so the caller gets
        /// the raw exception. It returns null when no code matches.
        /// </summary>
        public async Task<Fne?> BuscaFneByKey(string fneCod)
        {
            return await _context.Fnes
                .Where(f => f.FneCod == fneCod)
                .FirstOrDefaultAsync();
        }
    }
}
