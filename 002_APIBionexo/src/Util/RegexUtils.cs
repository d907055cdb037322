/*
 * Source-generated regex helpers that strip characters from input and locate a return element.
 */
using System.Text.RegularExpressions;

namespace APIBionexo.Util;

public static partial class RegexUtils
{
    [GeneratedRegex(@"[^a-zA-Z0-9\s]")]
    private static partial Regex CleanRegex();

    public static string CleanInput(string input) => CleanRegex().Replace(input, "");


    [GeneratedRegex(@"<return>(.*?)</return>", RegexOptions.Singleline)]
    private static partial Regex ReturnTagRegex();

    /// <summary>
    /// Returns only the first, shortest match, and Groups[1] holds the inner text, which may span
    /// lines.
    /// </summary>
    public static Match ReturnTagRegex(string input) => ReturnTagRegex().Match(input);
}
