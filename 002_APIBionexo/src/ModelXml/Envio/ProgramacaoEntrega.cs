/*
 * Delivery schedule entry: a date kept as text and an optional quantity.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	public class ProgramacaoEntrega
    {
		[XmlElement(ElementName = "Data")]
		public string? Data { get; set; }
		[XmlElement(ElementName = "Quantidade")]
		public int? Quantidade { get; set; }
	}
}
