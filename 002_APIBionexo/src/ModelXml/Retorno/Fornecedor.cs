/*
 * One supplier from a returned response. Every field, including amounts, dates and terms, is read
 * as raw text, so no parsing happens during deserialization. Razao_Social, CNPJ and Frete use
 * their property names as element names, and the others map to underscored names.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Retorno
{
	public class Fornecedor
	{
		public string Razao_Social { get; set; } = string.Empty;

		public string CNPJ { get; set; } = string.Empty;

		[XmlElement("Observacao_Confirmacao")]
		public string? ObservacaoConfirmacao { get; set; }

		[XmlElement("Faturamento_Minimo")]
		public string FaturamentoMinimo { get; set; } = string.Empty;

		[XmlElement("Prazo_Entrega")]
		public string PrazoEntrega { get; set; } = string.Empty;

		[XmlElement("Validade_Proposta")]
		public string ValidadeProposta { get; set; } = string.Empty;

		[XmlElement("Id_Forma_Pagamento")]
		public string IdFormaPagamento { get; set; } = string.Empty;

		public string Frete { get; set; } = string.Empty;

		[XmlElement("Data_Confirmacao")]
		public string DataConfirmacao { get; set; } = string.Empty;
	}
}
