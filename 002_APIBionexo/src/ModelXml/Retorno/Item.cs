/*
 * One returned item: article id, product code and quantity as text, plus an optional extra field
 * and a supplier answer. When the Campo_Extra or Resposta element is missing, that property stays
 * null.
 */
using APIBionexo.ModelXml.Common;
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	public class Item
	{
		[XmlElement("Id_Artigo")]
		public string IdArtigo { get; set; } = string.Empty;

		[XmlElement("Cod_Produto")]
		public string CodProduto { get; set; } = string.Empty;

		public string Quantidade { get; set; } = string.Empty;

		[XmlElement("Campo_Extra")]
		public CampoExtra? CampoExtra { get; set; }

		[XmlElement("Resposta")]
		public Resposta? Resposta { get; set; }
    }
}
