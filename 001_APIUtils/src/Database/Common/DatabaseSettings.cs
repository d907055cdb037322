/*
 * Reads the encrypted Conexao section through AppSettings and Crypto.Decrypt to get the DBMS name
 * and connection string, then picks the DatabaseType. The constructor does all the work, so each
 * new instance reads the settings again, and it writes the chosen type back to the static
 * AppSettings.DatabaseType for other code to read.
 */
using System;

using APIUtils.Exceptions;
using APIUtils.CryptoUtils;
using APIUtils.Settings;

namespace APIUtils.Database.Common
{
    /// <summary>
    /// Loads database connection data from AppSettings.
    /// </summary>
    public class DatabaseSettings
    {
        /// <summary>
        /// The DBMS configured to use.
        /// </summary>
        public string Dbms { get; private set; } = "";

        /// <summary>
        /// The resulting database connection's type, result of the DBMS entry.
        /// </summary>
        public DatabaseType DatabaseType { get; private set; }

        /// <summary>
        /// Connection String provided.
        /// </summary>
        public string ConnectionString { get; private set; } = "";

        public static string? FilePath { get; private set; }

        private const string SectionConexao = "Conexao";

        private const string SqlServerDbms = "SQLSERVER";
        private const string OracleDbms = "ORACLE";

        public DatabaseSettings() {
            ReadDbConnectionFromEncryptedAppSettings();
            DatabaseType = DetermineDatabaseType(Dbms);
            AppSettings.DatabaseType = DatabaseType; // garante que AppSettings seja preenchido!
        }

        private void ReadDbConnectionFromEncryptedAppSettings() {
            // A missing DBMS entry throws; a present one is decrypted and upper-cased before
            // matching.
            var encryptedDbms = AppSettings.GetString(SectionConexao, "DBMS") ?? throw new AppSettingNotFoundException(Resource.AppSettingsEntryNotFound + "DBMS");
            Dbms = Crypto.Decrypt(encryptedDbms).ToUpper();

            // Matching is by substring, so any value containing SQLSERVER or ORACLE passes;
            // anything else throws DatabaseNotSupportedException.
            if (!Dbms.Contains(SqlServerDbms) && !Dbms.Contains(OracleDbms)) {
                throw new DatabaseNotSupportedException(Dbms);
            }

            var encryptedConnectionString = AppSettings.GetString(SectionConexao, "ConnectionString");
            // Unlike DBMS, an empty or whitespace connection string is also rejected.
            if (string.IsNullOrWhiteSpace(encryptedConnectionString)) {
                throw new AppSettingNotFoundException(Resource.AppSettingsEntryNotFound + "ConnectionString");
            }

            ConnectionString = Crypto.Decrypt(encryptedConnectionString);
        }

        private static DatabaseType DetermineDatabaseType(string dbms) {
            // SQL Server is checked first, so a value containing both names maps to SqlServer.
            if (dbms.Contains(SqlServerDbms, StringComparison.InvariantCultureIgnoreCase))
                return DatabaseType.SqlServer;

            else if (dbms.Contains(OracleDbms, StringComparison.InvariantCultureIgnoreCase))
                return DatabaseType.Oracle;

            else
                return DatabaseType.Invalid;
        }
    }
}
