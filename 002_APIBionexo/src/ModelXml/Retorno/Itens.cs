/*
 * Gathers the repeated Item elements inline into a list that starts empty.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	public class Itens
	{
		[XmlElement("Item")]
		public List<Item> Item { get; set; } = [];
    }
}
