namespace APIUtils.Exceptions
{
    public class InvalidConnectionStringException : Exception
    {
        /// <summary>
        /// The connection string is appended to the message, so it appears wherever the message is
        /// logged or returned.
        /// </summary>
        public InvalidConnectionStringException(string connectionString) : base($"{Resource.InvalidConnectionString}{connectionString}") { }
    }
}
