/*
 * Formats the OperacaoInvalida resource with the given text to build its message.
 */
using APIBionexo.Properties;

namespace APIBionexo.Exceptions
{
	public class OperacaoException : Exception
	{
		public OperacaoException(string msg) : base(string.Format(Resources.OperacaoInvalida, msg))
		{
		}
	}
}
