/*
 * Collects the repeated Fornecedor elements inline, with no extra wrapper element around them.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	public class Fornecedores
	{
		[XmlElement("Fornecedor")]
		public List<Fornecedor> Fornecedor { get; set; } = [];
	}
}
