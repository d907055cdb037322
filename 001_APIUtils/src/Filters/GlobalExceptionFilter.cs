/*
 * Turns an exception reaching MVC exception filters into a JSON ApiResponse with status 500, a
 * generic resource message and the exception's own message. It then marks the exception handled so
 * later handling does not treat it as unhandled.
 */
using APIUtils.Rest;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace APIUtils.Filters
{
    public class GlobalExceptionFilter : IExceptionFilter
    {
        public void OnException(ExceptionContext context)
        {
            var apiResponse = new ApiResponse(
                context.HttpContext.Response,
                StatusCodes.Status500InternalServerError,
                Resource.UnexpectedError,
                context.Exception.Message);

            context.Result = new JsonResult(apiResponse)
            {
                StatusCode = StatusCodes.Status500InternalServerError
            };

            context.ExceptionHandled = true;
        }
    }
}
