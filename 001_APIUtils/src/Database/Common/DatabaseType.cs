namespace APIUtils.Database.Common
{
    /// <summary>
    /// The potential database types supported by this API.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// Invalid.
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// Microsoft SQL Server.
        /// </summary>
        SqlServer = 1,

        /// <summary>
        /// Oracle.
        /// </summary>
        Oracle = 2,

        /// <summary>
        /// MaxDB.
        /// </summary>
        MaxDB = 3
    }
}
