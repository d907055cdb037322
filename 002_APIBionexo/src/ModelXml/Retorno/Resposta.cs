/*
 * A supplier's answer for one item: CNPJ, maker, packaging, unit price, total price and comment,
 * all kept as text. The prices arrive as strings, so any conversion to numbers happens in the
 * caller.
 */
using System.Xml.Serialization;
using APIBionexo.ModelXml.Common;

namespace APIBionexo.ModelXml.Retorno
{
	public class Resposta
	{
		public string CNPJ { get; set; } = string.Empty;

		public string Fabricante { get; set; } = string.Empty;

		public string Embalagem { get; set; } = string.Empty;

		[XmlElement("Preco_Unitario")]
		public string PrecoUnitario { get; set; } = string.Empty;

		[XmlElement("Preco_Total")]
		public string PrecoTotal { get; set; } = string.Empty;
		
		public string? Comentario { get; set; }

		[XmlElement("Campo_Extra")]
		public CampoExtra? CampoExtra { get; set; }
	}
}
