/*
 * Generic contract extended by every repository interface here, offering Add, Update, an awaitable
 * Commit and Clear.
 */
namespace APIBionexo.Database.Repositories.Interface
{
    public interface IRepository<T>
    {
        void Add(T model);
        void Update(T model);
        Task Commit();
        void Clear();
    }
}
