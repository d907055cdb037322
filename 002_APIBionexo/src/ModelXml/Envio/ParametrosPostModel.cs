/*
 * Holds the four string values of a web-service request: login, password, operation name and
 * parameters. Each value defaults to empty and carries a SOAP element name.
 */
using System.Xml.Serialization;

namespace APIBionexo.ModelXml.Envio
{
	[XmlRoot("request", Namespace = "http://webservice.bionexo.com/")]
    public class ParametrosPostModel
    {
		[SoapElement("teste")]
		public string Login { get; set; } = string.Empty;
		[SoapElement("password")]
		public string Password { get; set; } = string.Empty;
		[SoapElement("operation")]
		public string Operation { get; set; } = string.Empty;
		[SoapElement("parameters")]
		public string Parameters { get; set; } = string.Empty;
    }
}
