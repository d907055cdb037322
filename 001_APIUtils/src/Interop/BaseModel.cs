/*
 * Base for models passed to PowerBuilder: it serializes the instance by its runtime type to JSON
 * with web defaults, or flattens its public properties into a dictionary. The complex form, the
 * default, recurses into lists and unsealed class properties to build dotted keys. The simple form
 * maps bare top-level property names to their values.
 */
using System.Collections;
using System.Reflection;
using System.Text.Json;

namespace APIUtils.Interop;

public class BaseModel
{
    public JsonDocument ToJsonDocument()
    {
        // GetType() makes the derived class's properties serialize too, not only those of
        // BaseModel.
        return JsonDocument.Parse(JsonSerializer.Serialize(this, GetType(), JsonOptions));
    }

    public Dictionary<string, object> ToDictionary(bool isComplex = true)
    {
        if (isComplex)
        {
            return ToComplexDictionary(this);
        }

        // Nested objects stay as values here.
        var properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        return properties.ToDictionary(prop => prop.Name, prop => prop.GetValue(this, null));
    }

    private readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    static PropertyInfo[] GetAllPublicInstanceProperties(
        object entity
    ) => entity
        .GetType()
        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(prop => prop.GetIndexParameters().Length == 0)
        .ToArray();

    /// <summary>
    /// Keys are "ClassName.Prop" at the top level and "Prefix.Prop" below it. For example, an array
    /// or list property Items holding two objects yields keys starting with "Items1." and "Items2.",
    /// and one holding two texts or numbers yields "ClassName.Items1" and "ClassName.Items2".
    /// Indexers are skipped. A repeated key throws from Add.
    /// </summary>
    static Dictionary<string, dynamic?> ToComplexDictionary(
        object? entity,
        string? prefix = null)
    {
        if (entity == null)
        {
            return [];
        }

        string? position;
        var dictionary = new Dictionary<string, dynamic?>();
        var properties = GetAllPublicInstanceProperties(entity);
        foreach (var prop in properties)
        {
            // Top-level keys start with the runtime class name, since ReflectedType is the type
            // GetProperties was called on; deeper levels use the prefix instead.
            var classname = string.IsNullOrWhiteSpace(prefix) ? prop.ReflectedType!.Name : prefix;
            // Array and list elements are numbered from 1, not 0.
            if (typeof(IList).IsAssignableFrom(prop.PropertyType))
            {
                var arr = (IList?)prop.GetValue(entity);
                if (arr != null)
                {
                    for (int i = 0; i < arr.Count; i++)
                    {
                        // Text and value-type elements are stored directly; other elements recurse
                        // under positions such as "Items2" or "Order.Items2", and a null element
                        // adds no keys.
                        if (arr[i] is string or ValueType)
                        {
                            dictionary.Add($"{classname}.{prop.Name}{i + 1}", arr[i]);
                            continue;
                        }
                        position = string.IsNullOrWhiteSpace(prefix) ? $"{prop.Name}{i + 1}" : $"{prefix}.{prop.Name}{i + 1}";
                        foreach (var subitem in ToComplexDictionary(arr[i], position))
                        {
                            dictionary.Add(subitem.Key, subitem.Value);
                        }
                    }
                }
            }
            else if (prop.PropertyType.IsClass && !prop.PropertyType.IsSealed)
            {
                // A null object adds no keys; string is sealed and so is stored by the plain case
                // below.
                position = string.IsNullOrWhiteSpace(prefix) ? $"{prop.Name}" : $"{prefix}.{prop.Name}";
                foreach (var subitem in ToComplexDictionary(prop.GetValue(entity), position))
                {
                    dictionary.Add(subitem.Key, subitem.Value);
                }
            }
            else
            {
                // Value types, sealed classes and interfaces are stored as they are under
                // "classname.Prop".
                dictionary.Add($"{classname}.{prop.Name}", prop.GetValue(entity));
            }
        }

        return dictionary;
    }
}
