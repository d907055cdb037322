/*
 * Finds a GRW login by token, or inserts a new one.
 */
using System.Threading.Tasks;

using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository
{
    public interface ILoginRepository
    {
        Task<Grw?> FindByToken(string token);

        Task<int> Insert(Grw model);
    }
}
