using APIUtils.Constants;
using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository;
using Microsoft.AspNetCore.Http;

namespace APIUtils.Middleware;

/// <summary>
/// Lets a checked request through only when its X-AUTH-TOKEN is a GRW row whose status is active.
/// </summary>
public class XAuthTokenValidationMiddleware(RequestDelegate next)
{
    public static List<string> PathSegmentsToCheck { get; set; } = [];
    public static List<string> PathSegmentsToIgnore { get; set; } = [];

    public async Task InvokeAsync(HttpContext context, ILoginRepository loginRepository)
    {
        if (XAuthTokenCheckMiddleware.IsChecked(context.Request.Path, PathSegmentsToCheck, PathSegmentsToIgnore))
        {
            var login = await loginRepository.FindByToken(context.Request.Headers[RequestParamNames.XAuthToken].ToString())
                ?? throw new UnauthorizedAccessException(Resource.XAuthTokenInvalid);

            if (login.GrwStatus != GrwStatus.Active)
                throw new UnauthorizedAccessException(Resource.XAuthTokenExpired);
        }

        await next(context);
    }
}
