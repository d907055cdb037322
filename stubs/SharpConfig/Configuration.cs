// Stand-in for the SharpConfig library, which no registry here serves: only the members that
// APIUtils.Settings.IniFile calls, reading and writing INI files through the served package
// ini-parser-netstandard.
using System.Globalization;
using IniParser.Model;
using IniParser.Parser;

namespace SharpConfig;

public class Configuration
{
    /// <summary>
    /// When true, a ';' or '#' inside a value is part of the value; only whole comment lines are
    /// comments.
    /// </summary>
    public static bool IgnoreInlineComments { get; set; }

    private readonly IniData data;

    public Configuration() : this(new IniData()) { }

    private Configuration(IniData data) => this.data = data;

    public Section this[string name]
    {
        get
        {
            if (!data.Sections.ContainsSection(name))
                data.Sections.AddSection(name);
            return new Section(data[name]);
        }
    }

    public static Configuration LoadFromFile(string path)
    {
        var parser = new IniDataParser();
        var lines = File.ReadAllLines(path);
        if (IgnoreInlineComments)
        {
            // The parser strips a comment wherever it starts, so comment lines are dropped here
            // and the parser is given a comment mark that no text holds.
            parser.Configuration.CommentString = "\u0001";
            lines = lines.Where(l => !l.TrimStart().StartsWith(';') && !l.TrimStart().StartsWith('#')).ToArray();
        }
        return new Configuration(parser.Parse(string.Join("\n", lines)));
    }

    public void SaveToFile(string path) => File.WriteAllText(path, data.ToString());
}

public class Section(KeyDataCollection keys)
{
    public Setting this[string name]
    {
        get
        {
            if (!keys.ContainsKey(name))
                keys.AddKey(name, "");
            return new Setting(keys.GetKeyData(name));
        }
    }
}

public class Setting(KeyData key)
{
    public string StringValue => key.Value;

    public int IntValue => int.Parse(key.Value, CultureInfo.InvariantCulture);

    public bool BoolValue => bool.Parse(key.Value);

    public void SetValue(object value) => key.Value = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
}
