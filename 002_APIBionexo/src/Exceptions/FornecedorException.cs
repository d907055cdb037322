/*
 * Builds its message by formatting the FornecedorNaoEncontrado resource with the given text.
 */
using APIBionexo.Properties;

namespace APIBionexo.Exceptions
{
	public class FornecedorException : Exception
	{
		public FornecedorException(string msg) : base(string.Format(Resources.FornecedorNaoEncontrado, msg))
		{
		}
	}
}
