/*
 * Reads settings stored through IIniRepository by section and key, and returns the caller's
 * default when no record is found. The typed variants turn the default into a string and run it
 * through the same parsing as stored values. A value that cannot be parsed throws
 * IniParseException.
 */
using System.ComponentModel.DataAnnotations;
using APIUtils.Database.Smart.Repository;
using APIUtils.Exceptions;

namespace APIUtils.Settings;

public class IniService(IIniRepository iniRepositorio) : IIniService
{
    public async Task<string> FindBySectionAndKey(string section, string key, string defaultValue)
    {
        var ini = await iniRepositorio.FindBySectionAndKey(section, key);
        
        if (ini != null)
        {
            return ini.IniValor;
        }

        return defaultValue;
    }

    public async Task<int> FindIntBySectionAndKey(string section, string key, int defaultValue)
    {
        // A default of 30 becomes "30" and parses back to 30; a stored " 45 " is trimmed and
        // parses to 45.
        var iniValorString = await FindBySectionAndKey(section, key, defaultValue.ToString());
        if (!int.TryParse(iniValorString.Trim(), out int iniValor))
        {
            throw new IniParseException<int>(section, key, iniValorString);
        }

        return iniValor;
    }

    public async Task<double> FindDoubleBySectionAndKey(string section, string key, double defaultValue)
    {
        var iniValorString = await FindBySectionAndKey(section, key, defaultValue.ToString());
        // ToString and TryParse both use the current culture, so a default round-trips cleanly.
        // Stored values must use that culture's decimal separator.
        if (!double.TryParse(iniValorString.Trim(), out double iniValor))
        {
            throw new IniParseException<double>(section, key, iniValorString);
        }

        return iniValor;
    }

    public async Task<decimal> FindDecimalBySectionAndKey(string section, string key, decimal defaultValue)
    {
        var iniValorString = await FindBySectionAndKey(section, key, defaultValue.ToString());
        if (!decimal.TryParse(iniValorString.Trim(), out decimal iniValor))
        {
            throw new IniParseException<decimal>(section, key, iniValorString);
        }

        return iniValor;
    }

    public async Task<bool> FindBoolBySectionAndKey(string section, string key, bool defaultValue)
    {
        // Flags are stored as "S" or "N", and the default is mapped to one of them before the
        // lookup.
        const string trueValue = "S";
        const string falseValue = "N";

        var iniValorString = await FindBySectionAndKey(section, key, defaultValue ? trueValue : falseValue);
        // Case and spaces are normalized, so " s " becomes "S" and returns true; "Y" or "1"
        // throws.
        iniValorString = iniValorString.Trim().ToUpperInvariant();
        if (iniValorString != trueValue && iniValorString != falseValue)
        {
            throw new IniParseException<string>(section, key, iniValorString);
        }

        return iniValorString == trueValue;
    }
}
