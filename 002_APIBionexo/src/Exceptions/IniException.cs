/*
 * Plain exception whose message is the caller's text, passed through unformatted.
 */
namespace APIBionexo.Exceptions
{
	public class IniException : Exception
    {
		public IniException(string msg) : base(msg)
		{
		}
	}
}
