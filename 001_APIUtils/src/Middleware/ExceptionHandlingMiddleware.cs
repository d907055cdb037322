using APIUtils.Exceptions;
using APIUtils.Rest;
using Microsoft.AspNetCore.Http;

namespace APIUtils.Middleware;

/// <summary>
/// Answers an exception that leaves the rest of the pipeline with an ApiResponse whose one detail is
/// the exception's message: 401 for a missing or refused token, 500 for anything else.
/// </summary>
public class ExceptionHandlingMiddleware(RequestDelegate next)
{
    public async Task InvokeAsync(HttpContext context)
    {
        try
        {
            await next(context);
        }
        catch (Exception ex) when (ex is XAuthTokenNotProvidedException or UnauthorizedAccessException)
        {
            await WriteApiResponse(context, StatusCodes.Status401Unauthorized, Resource.Unauthorized, ex);
        }
        catch (Exception ex)
        {
            await WriteApiResponse(context, StatusCodes.Status500InternalServerError, Resource.UnexpectedError, ex);
        }
    }

    private static Task WriteApiResponse(HttpContext context, int statusCode, string message, Exception ex)
    {
        var apiResponse = new ApiResponse(context.Response, statusCode, message, ex.Message);
        return context.Response.WriteAsJsonAsync(apiResponse);
    }
}
