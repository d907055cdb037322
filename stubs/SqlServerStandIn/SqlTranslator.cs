// Part of the SQL Server stand-in (see Program.cs): from the T-SQL that EF Core writes to SQLite.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

/// <summary>
/// Splits T-SQL batches into statements and turns the T-SQL that EF Core writes into SQLite's dialect.
/// </summary>
public static partial class SqlTranslator
{
    /// <summary>
    /// Splits on ';' outside quotes, brackets and line comments.
    /// </summary>
    public static List<string> Split(string sql)
    {
        var statements = new List<string>();
        var current = new StringBuilder();
        for (var i = 0; i < sql.Length; i++)
        {
            var c = sql[i];
            if (c == '\'' || c == '[' || c == '"')
            {
                var end = QuotedEnd(sql, i);
                current.Append(sql, i, end - i + 1);
                i = end;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n')
                    i++;
            }
            else if (c == ';')
            {
                statements.Add(current.ToString());
                current.Clear();
            }
            else
            {
                current.Append(c);
            }
        }
        statements.Add(current.ToString());
        return statements.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()).ToList();
    }

    /// <summary>
    /// The index where the quoted text or bracketed name that opens at start closes (the last index
    /// when it never does). A doubled quote closes and opens again, which ends at the same place.
    /// </summary>
    private static int QuotedEnd(string sql, int start)
    {
        var end = sql.IndexOf(sql[start] == '[' ? ']' : sql[start], start + 1);
        return end < 0 ? sql.Length - 1 : end;
    }

    /// <summary>
    /// Gives the SQLite form of one statement, or null for a SET statement, which only changes the
    /// session (SET NOCOUNT sets noCount).
    /// </summary>
    public static string? Translate(string statement, ref bool noCount)
    {
        var set = SetRegex().Match(statement);
        if (set.Success)
        {
            if (set.Groups[1].Value.Equals("NOCOUNT", StringComparison.OrdinalIgnoreCase))
                noCount = set.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
            return null;
        }

        var sql = DropUnicodePrefix(statement);
        sql = MaxLengthRegex().Replace(sql, "");
        sql = RowCountRegex().Replace(sql, "SELECT changes()");

        var top = TopRegex().Match(sql);
        if (top.Success)
            sql = sql.Remove(top.Groups[2].Index, top.Groups[2].Length) + $" LIMIT {top.Groups[3].Value}";

        var output = OutputRegex().Match(sql);
        if (output.Success)
            sql = sql.Remove(output.Index, output.Length) + " RETURNING 1";

        return sql;
    }

    /// <summary>
    /// N'..' literals become '..'; text inside quotes and brackets is left as it is.
    /// </summary>
    private static string DropUnicodePrefix(string sql)
    {
        var result = new StringBuilder(sql.Length);
        var quote = '\0';
        for (var i = 0; i < sql.Length; i++)
        {
            var c = sql[i];
            if (quote != '\0')
            {
                if (c == quote)
                    quote = '\0';
            }
            else if (c == '\'' || c == '"')
            {
                quote = c;
            }
            else if (c == '[')
            {
                quote = ']';
            }
            else if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''
                     && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_'))
            {
                continue;
            }
            result.Append(c);
        }
        return result.ToString();
    }

    /// <summary>
    /// The items of a SELECT's select list, split on top-level commas; null for other statements.
    /// </summary>
    public static List<string>? SelectList(string sql)
    {
        if (!sql.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
            return null;

        var items = new List<string>();
        var depth = 0;
        var start = 6;
        for (var i = start; i <= sql.Length; i++)
        {
            if (i == sql.Length || depth == 0 && (sql[i] == ',' || FromRegex().IsMatch(sql.AsSpan(i))))
            {
                items.Add(sql[start..i]);
                if (i == sql.Length || sql[i] != ',')
                    break;
                start = i + 1;
                continue;
            }

            var c = sql[i];
            if (c == '\'' || c == '[' || c == '"')
            {
                i = QuotedEnd(sql, i);
            }
            else if (c == '(')
            {
                depth++;
            }
            else if (c == ')')
            {
                depth--;
            }
        }
        return items;
    }

    /// <summary>
    /// The names in an expression, bracketed or bare.
    /// </summary>
    public static IEnumerable<string> Identifiers(string expression) =>
        IdentifierRegex().Matches(expression).Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);

    /// <summary>
    /// True for a plain column, as in [t].[COL] or [t].[COL] AS [Alias].
    /// </summary>
    public static bool IsColumnReference(string expression) => ColumnReferenceRegex().IsMatch(expression);

    [GeneratedRegex(@"^\s+FROM\b", RegexOptions.IgnoreCase)]
    private static partial Regex FromRegex();

    [GeneratedRegex(@"\[([^\]]+)\]|\b([A-Za-z_]\w*)\b")]
    private static partial Regex IdentifierRegex();

    [GeneratedRegex(@"^\s*(?:[\w\[\]]+\.)?[\w\[\]]+(?:\s+AS\s+[\w\[\]]+)?\s*$", RegexOptions.IgnoreCase)]
    private static partial Regex ColumnReferenceRegex();

    [GeneratedRegex(@"^SET\s+(\w+)\s*(\w*)", RegexOptions.IgnoreCase)]
    private static partial Regex SetRegex();

    [GeneratedRegex(@"\(\s*MAX\s*\)", RegexOptions.IgnoreCase)]
    private static partial Regex MaxLengthRegex();

    [GeneratedRegex(@"SELECT\s+@@ROWCOUNT", RegexOptions.IgnoreCase)]
    private static partial Regex RowCountRegex();

    [GeneratedRegex(@"^(SELECT\s+(?:DISTINCT\s+)?)(TOP\s*\(([^)]*)\)\s*)", RegexOptions.IgnoreCase)]
    private static partial Regex TopRegex();

    [GeneratedRegex(@"\s+OUTPUT\s+1\b", RegexOptions.IgnoreCase)]
    private static partial Regex OutputRegex();
}
