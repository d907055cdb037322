/*
 * Declares asynchronous lookups of a setting by section and key, with one method for each result
 * type (string, int, bool, double and decimal), each taking a default value.
 */
using System.Threading.Tasks;

namespace APIUtils.Settings
{
    public interface IIniService
    {
        Task<string> FindBySectionAndKey(string section, string key, string defaultValue);

        Task<int> FindIntBySectionAndKey(string section, string key, int defaultValue);

        Task<bool> FindBoolBySectionAndKey(string section, string key, bool defaultValue);

        Task<double> FindDoubleBySectionAndKey(string section, string key, double defaultValue);

        Task<decimal> FindDecimalBySectionAndKey(string section, string key, decimal defaultValue);
    }
}
