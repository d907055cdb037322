/*
 * Walks an exception and its inner exceptions, outermost first, flattening each message to one
 * line and joining them with spaces.
 */
namespace APIUtils.ExtensionMethods;

public static class ExceptionExtensions
{
    public static IEnumerable<Exception> GetExceptionChain(this Exception ex)
    {
        while (ex is not null)
        {
            yield return ex;
            // The loop ends once InnerException is null.
            ex = ex.InnerException!;
        }
    }
    
    public static IEnumerable<string> GetExceptionChainMessages(
        this Exception ex
    ) => ex
        .GetExceptionChain()
        .Select(e => e.Message.Replace("\r", "").Replace("\n", " "));
    
    public static string GetFormattedExceptionChainMessage(
        this Exception ex
    ) => string.Join(" ", ex.GetExceptionChainMessages());
}
