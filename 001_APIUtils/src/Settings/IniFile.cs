/*
 * Wraps a SharpConfig configuration loaded once from the given path. A missing file gives an empty
 * configuration. Write changes only the in-memory copy until Save writes it back to the same path.
 */
using SharpConfig;

namespace APIUtils.Settings;

public class IniFile(string path)
{
    private Configuration config = Load(path);

    private static Configuration Load(string path)
    {
        // This is a static SharpConfig setting, so it applies to every configuration the process
        // loads afterwards, not just this file.
        Configuration.IgnoreInlineComments = true;

        if (File.Exists(path))
            return Configuration.LoadFromFile(path);

        return new Configuration(); // empty
    }

    public void Save() => config.SaveToFile(path);

    public void Write(string section, string key, object value)
    {
        config ??= new Configuration();

        config[section][key].SetValue(value);
    }

    private Setting Read(string section, string key)
    {
        config ??= new Configuration();

        return config[section][key];
    }

    public string ReadString(string section, string key) => Read(section, key).StringValue;
    public int ReadInt(string section, string key) => Read(section, key).IntValue;
    public bool ReadBool(string section, string key) => Read(section, key).BoolValue;
}
