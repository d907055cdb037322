/*
 * Reports query failures by formatting the ErroQuery resource with the method name and the error
 * text.
 */
using APIBionexo.Properties;

namespace APIBionexo.Exceptions
{
	public class BionexoSqlException : Exception
	{
		public BionexoSqlException(string methodBase, string mensagem) : base(string.Format(Resources.ErroQuery, methodBase, mensagem))
		{
		}
	}
}
