namespace APIUtils.Exceptions;

/// <summary>
/// Raised when an INI table value cannot be read as T.
/// </summary>
public class IniParseException<T>(string section, string key, string value)
    : Exception(string.Format(Resource.IniParseError, section, key, value))
{
}
