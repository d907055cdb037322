using APIUtils.Constants;
using Microsoft.AspNetCore.Http;

namespace APIUtils.Rest;

/// <summary>
/// What the current request says about its caller: address, token and integration name.
/// </summary>
public class RequestContext(IHttpContextAccessor httpContextAccessor)
{
    private HttpContext? HttpContext => httpContextAccessor.HttpContext;

    public string? IpAddress => HttpContext?.Connection.RemoteIpAddress?.ToString();

    public string? XAuthToken => Header(RequestParamNames.XAuthToken);

    public string? Integracao => Header("Integracao");

    private string? Header(string name)
    {
        if (HttpContext == null || !HttpContext.Request.Headers.TryGetValue(name, out var value))
            return null;

        return value.ToString();
    }
}
