/*
 * Holds process-wide configuration as static state: the configuration root and a database type.
 * Root must be assigned before any getter runs; ApplicationSetupBase does this at startup, and
 * each getter throws ArgumentNullException until then. Each getter reads either a top-level key or
 * a key inside a section. A missing key yields the type's default: false, 0 or null.
 */
using APIUtils.Database.Common;
using Microsoft.Extensions.Configuration;

namespace APIUtils.Settings;

public static class AppSettings
{
    public static DatabaseType DatabaseType { get; set; }
    /// <summary>
    /// The getter is private, so outside code can only replace the root and must read it through
    /// the typed getters.
    /// </summary>
    public static IConfigurationRoot Root { private get; set; } = null!;

    public static bool GetBool(string section, string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        // Reading key "Port" in section "Db" is the same as reading the flat key "Db:Port".
        return Root.GetSection(section).GetValue<bool>(key);
    }

    public static bool GetBool(string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        return Root.GetValue<bool>(key);
    }

    public static string? GetString(string section, string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        return Root.GetSection(section).GetValue<string>(key);
    }

    public static string? GetString(string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        return Root.GetValue<string>(key);
    }

    public static int GetInt(string section, string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        return Root.GetSection(section).GetValue<int>(key);
    }

    public static int GetInt(string key)
    {
        ArgumentNullException.ThrowIfNull(Root);

        return Root.GetValue<int>(key);
    }
}
