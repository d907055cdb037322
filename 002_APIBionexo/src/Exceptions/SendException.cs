/*
 * Exception that carries the caller's message unchanged, with no resource formatting.
 */
namespace APIBionexo.Exceptions
{
	public class SendException : Exception 
	{
		public SendException(string msg) : base(msg)
		{
		}
	}
}
