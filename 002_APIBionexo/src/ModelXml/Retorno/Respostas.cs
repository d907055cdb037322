/*
 * Root of a returned response, grouping header, suppliers and items; a section absent from the XML
 * stays null.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	[XmlRoot("Respostas", Namespace = "http://www.bionexo.com.br")]
	public class Respostas
	{
		public Cabecalho? Cabecalho { get; set; }
		public Fornecedores? Fornecedores { get; set; }
		public Itens? Itens { get; set; }
	}
}
