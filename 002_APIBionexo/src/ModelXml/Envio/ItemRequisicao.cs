/*
 * One requested product line of an outgoing order: product code, description, integer quantity and
 * an optional delivery schedule.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	public class ItemRequisicao
	{
		[XmlElement(ElementName = "Codigo_Produto", Namespace = "http://www.bionexo.com.br")]
		public int CodigoProduto { get; set; }

		[XmlElement(ElementName = "Descricao_Produto", Namespace = "http://www.bionexo.com.br")]
		public string? DescricaoProduto { get; set; }

		[XmlElement(ElementName = "Quantidade", Namespace = "http://www.bionexo.com.br")]
		public int Quantidade { get; set; }

		/// <summary>
		/// Holds a single ProgramacaoEntrega, written as one Programacao_Entrega element or left
		/// out when null.
		/// </summary>
		[XmlElement("Programacao_Entrega", Namespace = "http://www.bionexo.com.br")]
		public ProgramacaoEntrega? ProgramacoesEntrega { get; set; }
    }
}
