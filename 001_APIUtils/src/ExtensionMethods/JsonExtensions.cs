/*
 * Reads typed properties from a JSON object, and each reader has one overload for a document's
 * root element and one for an element. OrExcept readers throw KeyNotFoundException naming the
 * property when it is absent or of the wrong kind. OrNull readers return null in those cases, and
 * the int and double readers also accept numbers written as text.
 */
using System.Globalization;
using System.Text.Json;

namespace APIUtils.ExtensionMethods
{
    public static class JsonExtensions
    {
        public static JsonElement? GetObjectOrExcept(this JsonDocument json, string property) => GetObjectOrExcept(json.RootElement, property);
        /// <summary>
        /// The kind is checked first, so a non-object element also throws KeyNotFoundException; the
        /// value may be of any kind and is never null despite the nullable return type.
        /// </summary>
        public static JsonElement? GetObjectOrExcept(this JsonElement e, string property)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                throw new KeyNotFoundException(property);
            }

            if (!e.TryGetProperty(property, out JsonElement value))
            {
                throw new KeyNotFoundException(property);
            }

            return value;
        }
        public static string GetStringOrExcept(this JsonDocument json, string property) => GetStringOrExcept(json.RootElement, property);
        /// <summary>
        /// Unlike GetObjectOrExcept there is no kind check on e, so a non-object makes
        /// TryGetProperty throw InvalidOperationException; a JSON null value counts as the wrong
        /// kind.
        /// </summary>
        public static string? GetStringOrExcept(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                throw new KeyNotFoundException(property);
            }

            if (value.ValueKind != JsonValueKind.String)
            {
                throw new KeyNotFoundException(property);
            }

            return value.GetString();
        }

        public static JsonElement? GetObjectOrNull(this JsonDocument json, string property) => GetObjectOrNull(json.RootElement, property);
        /// <summary>
        /// Only a nested object is returned; an array, text or JSON null value gives null just as
        /// an absent property does, while a non-object e still throws from TryGetProperty.
        /// </summary>
        public static JsonElement? GetObjectOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                return null;
            }

            if (value.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            return value;
        }

        public static string? GetStringOrNull(this JsonDocument json, string property) => GetStringOrNull(json.RootElement, property);
        public static string? GetStringOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                return null;
            }

            if (value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            return value.GetString();
        }

        public static int? GetIntOrNull(this JsonDocument json, string property) => GetIntOrNull(json.RootElement, property);
        public static int? GetIntOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                return null;
            }

            if (value.ValueKind == JsonValueKind.Number)
            {
                // GetInt32 throws FormatException for a fraction such as 1.5 or a number outside
                // int range, rather than returning null.
                return value.GetInt32();
            }

            if (value.ValueKind == JsonValueKind.String)
            {
                // Text is parsed with the current culture: "42" gives 42, while "4.2" or "abc"
                // fall through to null.
                if (int.TryParse(value.GetString()!, out var intValue))
                {
                    return intValue;
                }
            }

            return null;
        }
        
        public static int[]? GetIntArrayOrNull(this JsonDocument json, string property) => GetIntArrayOrNull(json.RootElement, property);
        public static int[]? GetIntArrayOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
                return null;
            
            // Every element must be a whole number within int range; a text, fractional or null
            // element makes GetInt32 throw, and a non-array value gives null.
            if (value.ValueKind == JsonValueKind.Array)
            {
                var list = new List<int>();
                foreach (var item in value.EnumerateArray())
                {
                    list.Add(item.GetInt32());
                }
                return list.ToArray();
            }
            return null;
        }

        public static double? GetDoubleOrNull(this JsonDocument json, string property) => GetDoubleOrNull(json.RootElement, property);
        public static double? GetDoubleOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                return null;
            }

            // Numeric strings are parsed with the invariant culture, as JSON numbers are, so a dot
            // is the decimal separator on every server.
            if (value.ValueKind == JsonValueKind.Number)
            {
                return value.GetDouble();
            }

            if (value.ValueKind == JsonValueKind.String)
            {
                // With AllowThousands, "1,234.5" parses as 1234.5; unparsable text gives null.
                if (double.TryParse(value.GetString()!, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var doubleValue))
                {
                    return doubleValue;
                }
            }

            return null;
        }

        public static DateTime? GetDateTimeOrNull(this JsonDocument json, string property) => GetDateTimeOrNull(json.RootElement, property);
        public static DateTime? GetDateTimeOrNull(this JsonElement e, string property)
        {
            if (!e.TryGetProperty(property, out JsonElement value))
            {
                return null;
            }

            if (value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            // GetDateTime throws FormatException when the text is not an ISO 8601 date, so a
            // present but malformed string throws instead of giving null.
            return value.GetDateTime();
        }
    }
}
