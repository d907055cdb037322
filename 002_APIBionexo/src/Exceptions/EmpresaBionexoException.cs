/*
 * Formats the EmpresaBionexoNaoConfigurada resource with the given id to build its message.
 */
using APIBionexo.Properties;

namespace APIBionexo.Exceptions
{
	public class EmpresaBionexoException : Exception
	{
		public EmpresaBionexoException(string id) : base(string.Format(Resources.EmpresaBionexoNaoConfigurada, id))
		{

		}
	}
}
