/*
 * Its message is a resource format string filled with the given DBMS name.
 */
namespace APIUtils.Exceptions
{
    public class DatabaseNotSupportedException : Exception
    {
        public DatabaseNotSupportedException(string dbms) : base(string.Format(Resource.DatabaseNotSupported, dbms)) { }
    }
}
