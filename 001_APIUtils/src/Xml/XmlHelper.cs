/*
 * Extension method that serializes an object to indented XML with no XML declaration. Its
 * serializer is built from the static type T, not from the object's runtime type.
 */
using System.Xml;
using System.Xml.Serialization;

namespace APIUtils.Xml;

public static class XmlHelper
{
    public static string SerializeToXml<T>(this T obj)
    {
        var xmlSerializer = new XmlSerializer(typeof(T));
        var xmlWriterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
        var ns = new XmlSerializerNamespaces();
        // Mapping the empty prefix to the empty namespace stops the serializer from adding its
        // default xsi and xsd namespace attributes.
        ns.Add("", "");

        using var stringWriter = new StringWriter();
        using var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);
        xmlSerializer.Serialize(xmlWriter, obj, ns);

        return stringWriter.ToString();
    }
}
