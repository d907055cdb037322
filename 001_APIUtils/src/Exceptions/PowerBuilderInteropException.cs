/*
 * Thrown by the PowerBuilder wrapper for failed COM calls and unsuccessful results.
 */
namespace APIUtils.Exceptions
{
    public class PowerBuilderInteropException : Exception
    {
        public PowerBuilderInteropException() { }
        public PowerBuilderInteropException(string message) : base(message) { }
    }
}
