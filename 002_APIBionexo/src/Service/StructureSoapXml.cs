/*
 * Builds the SOAP envelope text for a web service call from the login parameters and, for
 * operations other than WEG, the serialized order.
 */
using System.Text;
using System.Xml;
using APIBionexo.ModelXml.Envio;
using APIUtils.Settings;
using APIUtils.Xml;

namespace APIBionexo.Service
{
	public class StructureSoapXml
	{
		private readonly string prefixSoapEnv = "soapEnv";
		private readonly string prefixXmlns = "xmlns";

		public string CreateXml(ParametrosPostModel parametrosPostModel, Pedido? pedido)
		{
			StringBuilder envelope = new();
			// With no order, the xml element is left empty when it is written.
			string xmlEnvio = pedido == null ? string.Empty : pedido.SerializeToXml();
			// Define as opções de serialização do XmlWriter
			XmlWriterSettings settings = new()
			{
				Indent = true,
				IndentChars = "  ",
				NewLineHandling = NewLineHandling.None,
				OmitXmlDeclaration = true
			};
			using (XmlWriter writer = XmlWriter.Create(envelope, settings))
			{
				// Escrevendo o elemento Envelope com o prefixo
				writer.WriteStartElement(prefixSoapEnv, "Envelope", AppSettings.GetString("UrlSoapEnvelope"));

				// Adicionando atributo xmlns com o prefixo
				writer.WriteAttributeString(prefixXmlns, prefixSoapEnv, null, AppSettings.GetString("UrlSoapEnvelope"));
				writer.WriteAttributeString(prefixXmlns, "web", null, AppSettings.GetString("UrlWebServiceBionexo"));

				// Escrevendo elementos filhos com o mesmo prefixo
				writer.WriteStartElement(prefixSoapEnv, "Header", null);
				writer.WriteEndElement();

				writer.WriteStartElement(prefixSoapEnv, "Body", null);
				// The operation picks the body element. WEG writes web:request with no xml child,
				// and any other value writes web:post followed by the order XML.
				if (parametrosPostModel.Operation != "WEG")
				{
					writer.WriteStartElement("web", "post", null);
				}
				else
				{
					writer.WriteStartElement("web", "request", null);
				}

				writer.WriteElementString("login", parametrosPostModel.Login);
				writer.WriteElementString("password", parametrosPostModel.Password);
				writer.WriteElementString("operation", parametrosPostModel.Operation);
				writer.WriteElementString("parameters", parametrosPostModel.Parameters);

				// Adicionando a tag com o XML do pedido
				if (parametrosPostModel.Operation != "WEG")
				{
					writer.WriteStartElement("xml");
					// WriteRaw inserts the serialized order as markup, without escaping.
					writer.WriteRaw(xmlEnvio);
					writer.WriteEndElement();
				}

				// These close web:post or web:request, then Body, then Envelope.
				writer.WriteEndElement();
				writer.WriteEndElement();

				writer.WriteEndElement();
			}

			// Line breaks are removed but the two-space indentation stays, so the whole envelope
			// becomes one line. A line break inside the order XML or any element value is removed
			// as well.
			return envelope.ToString().Replace("\r\n", "").Replace("\n", "");
		}
	}
}
