/*
 * Looks up one INI row by section and key, or returns null.
 */
using System.Threading.Tasks;

using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository
{
    public interface IIniRepository
    {
        Task<Ini?> FindBySectionAndKey(string section, string key);
    }
}
