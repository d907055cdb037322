/*
 * Wraps database errors: a SqlException's message gets its inner message appended after " Detalhe:
 * ", while a DbUpdateException is kept as inner exception.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Exceptions
{
    public class DatabaseException : Exception
    {
        public DatabaseException(SqlException sqlex) : base($"{sqlex.Message}{(sqlex.InnerException != null ? $" Detalhe: {sqlex.InnerException.Message}" : "")}")
        {
        }
        public DatabaseException(DbUpdateException dbuex) : base($"{dbuex.Message}", dbuex)
        {
        }
    }
}
