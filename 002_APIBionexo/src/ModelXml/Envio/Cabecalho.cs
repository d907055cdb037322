/*
 * Header of an outgoing order, serialized by XmlSerializer, with each property mapped to an
 * underscored element name such as Titulo_Pdc. Dates and times are held as preformatted strings
 * rather than DateTime values, so the caller sets their text format.
 */
using APIBionexo.ModelXml.Common;
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	public class Cabecalho
	{
		[XmlElement(ElementName = "Requisicao")]
		public string Requisicao { get; set; } = string.Empty;

		[XmlElement(ElementName = "Titulo_Pdc")]
		public string TituloPdc { get; set; } = string.Empty;

		[XmlElement(ElementName = "Id_Forma_Pagamento")]
		public string FormaPagamento { get; set; } = string.Empty;

		[XmlElement(ElementName = "Data_Vencimento")]
		public string DataVencimento { get; set; } = string.Empty;

		[XmlElement(ElementName = "Hora_Vencimento")]
		public string HoraVencimento { get; set; } = string.Empty;

		/// <summary>
		/// Observacao and CampoExtra are nullable, so XmlSerializer omits them when null, while the
		/// empty-string defaults of the other properties still produce empty elements.
		/// </summary>
		[XmlElement(ElementName = "Observacao")]
		public string? Observacao { get; set; }

		[XmlElement(ElementName = "Moeda")]
		public string Moeda { get; set; } = string.Empty;

		[XmlElement(ElementName = "Tipo_Cotacao")]
		public string TipoCotacao { get; set; } = string.Empty;

        [XmlElement(ElementName = "Campo_Extra")]
        public CampoExtra? CampoExtra { get; set; }
    }
}
