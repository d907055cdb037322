/*
 * Turns the public instance properties of a derived object into a URL query string. Null-valued
 * properties are skipped, and names are camel-cased. Both names and values are percent-escaped.
 */
using System;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace APIUtils.Rest;

public abstract class QueryStringObject
{
    public string ToQueryString()
    {
        var sb = new StringBuilder();

        foreach (var prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var value = prop.GetValue(this);
            if (value == null)
                continue;
            
            if (sb.Length > 0)
                sb.Append('&');
            
            sb.Append(Uri.EscapeDataString(ToCamelCase(prop.Name)));
            sb.Append('=');
            sb.Append(Uri.EscapeDataString(value.ToString() ?? string.Empty));
        }
        
        // The '?' is added only when at least one pair was written. With Page=2 and Name=null the
        // result is "?page=2"; with every property null it is "".
        if (sb.Length > 0)
            sb.Insert(0, '?');

        return sb.ToString();
    }

    private static string ToCamelCase(string input)
    {
        if (string.IsNullOrEmpty(input) || char.IsLower(input[0]))
            return input;

        // Only the first character is lowered, so "PageSize" becomes "pageSize" and "ID" becomes
        // "iD".
        return char.ToLower(input[0]) + input[1..];
    }
}
