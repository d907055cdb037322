using APIUtils.Constants;
using APIUtils.Exceptions;
using Microsoft.AspNetCore.Http;

namespace APIUtils.Middleware;

/// <summary>
/// Refuses a checked request that carries no X-AUTH-TOKEN header, or a blank one.
/// </summary>
public class XAuthTokenCheckMiddleware(RequestDelegate next)
{
    public static List<string> PathSegmentsToCheck { get; set; } = [];
    public static List<string> PathSegmentsToIgnore { get; set; } = [];

    public async Task InvokeAsync(HttpContext context)
    {
        if (IsChecked(context.Request.Path, PathSegmentsToCheck, PathSegmentsToIgnore)
            && string.IsNullOrWhiteSpace(context.Request.Headers[RequestParamNames.XAuthToken]))
        {
            throw new XAuthTokenNotProvidedException();
        }

        await next(context);
    }

    /// <summary>
    /// A path is checked when it contains one of the segments to check and none of those to
    /// ignore, ignoring case.
    /// </summary>
    internal static bool IsChecked(PathString path, List<string> segmentsToCheck, List<string> segmentsToIgnore)
    {
        var value = path.Value ?? "";
        return segmentsToCheck.Any(s => value.Contains(s, StringComparison.OrdinalIgnoreCase))
            && !segmentsToIgnore.Any(s => value.Contains(s, StringComparison.OrdinalIgnoreCase));
    }
}
