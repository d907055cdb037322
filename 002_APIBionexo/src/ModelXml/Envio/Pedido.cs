/*
 * Root of an outgoing order: one header plus items, written as Item_Requisicao elements inside one
 * Itens_Requisicao wrapper.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	[XmlRoot(ElementName = "Pedido", Namespace = "http://www.bionexo.com.br")]
	public class Pedido
	{
		[XmlElement(ElementName = "Cabecalho", Namespace = "http://www.bionexo.com.br")]
		public Cabecalho? Cabecalho { get; set; }

		/// <summary>
		/// The list starts empty, so an order without items still writes an empty wrapper element.
		/// </summary>
		[XmlArray("Itens_Requisicao", Namespace = "http://www.bionexo.com.br")]
		[XmlArrayItem("Item_Requisicao", Namespace = "http://www.bionexo.com.br")]
		public List<ItemRequisicao> ItensRequisicao { get; set; } = [];
	}
}
