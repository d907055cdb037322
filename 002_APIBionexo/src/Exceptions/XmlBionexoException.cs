/*
 * Exception type whose message is passed through exactly as the caller gives it.
 */
namespace APIBionexo.Exceptions
{
	public class XmlBionexoException : Exception
	{
		public XmlBionexoException(string msg) : base(msg)
		{
		}
	}
}
