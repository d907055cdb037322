namespace APIUtils.Constants
{
    /// <summary>
    /// One-letter strings, not bools. Compare them with case-sensitive string equality.
    /// </summary>
    public static class BooleanChar
    {
        /// <summary>
        /// Usado quando o campo do banco armazena "S" ("S"im).
        /// </summary>
        public const string True = "S";

        /// <summary>
        /// Usado quando o campo do banco armazena "N" ("N"ão).
        /// </summary>
        public const string False = "N";
    }
}
