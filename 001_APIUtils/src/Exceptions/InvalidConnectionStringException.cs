using System.Text.RegularExpressions;

namespace APIUtils.Exceptions
{
    public class InvalidConnectionStringException : Exception
    {
        /// <summary>
        /// The connection string is appended to the message with its password masked, as it appears
        /// wherever the message is logged or returned.
        /// </summary>
        public InvalidConnectionStringException(string connectionString) : base($"{Resource.InvalidConnectionString}{Regex.Replace(connectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***")}") { }
    }
}
