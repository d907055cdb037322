/*
 * Wrapper holding at most one requested item, with default XML element naming.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	public class ItensRequisicao
    {
		public ItemRequisicao? ItemRequisicao { get; set; }
	}
}
