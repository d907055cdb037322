/*
 * Header of a returned response: PDC, requisition, due date and due time, all read as strings. PDC
 * and Requisicao use their property names as element names.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	public class Cabecalho
	{
		public string PDC { get; set; } = string.Empty;

		public string Requisicao { get; set; } = string.Empty;

		[XmlElement("Data_Vencimento")]
		public string DataVencimento { get; set; } =  string.Empty;

		[XmlElement("Hora_Vencimento")]
		public string HoraVencimento { get; set; } = string.Empty;
	}
}
