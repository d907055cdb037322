using System;

using APIUtils.Rest;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace APIUtils.Controllers
{
    /// <summary>
    /// Base class for API controllers. Each helper sets a status code and wraps a localized message
    /// and a payload in an ApiResponse.
    /// </summary>
    public class BaseController : ControllerBase
    {
        public BaseController(IHttpContextAccessor httpContextAccessor) {
            // Each controller instance gets a new RequestContext, built from the accessor for the
            // current request.
            Context = new RequestContext(httpContextAccessor);
        }

        protected RequestContext Context { get; private set; }

        protected ApiResponse Success(object result) {
            // The message comes from Resource, so its language follows the current UI culture.
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.OK, Resource.Success, result);
        }

        /// <summary>
        /// When returning a specific exception and status code.
        /// </summary>
        /// <param name="ex">The exception which will be returned with the same message.</param>
        /// <param name="statusCode">When null a status 500 will be returned.</param>
        /// <param name="result">Is returned as a valid result.</param>
        protected ApiResponse Error(Exception ex, System.Net.HttpStatusCode? statusCode, object result = null) {
            // Unlike the helpers below, the exception text here is the message and result is the
            // payload.
            return new ApiResponse(Response, (int)(statusCode ?? System.Net.HttpStatusCode.InternalServerError), ex.Message, result);
        }

        /// <summary>
        /// For errors caused by the client request.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected ApiResponse BadRequest(Exception ex) {
            // Overloads ControllerBase.BadRequest. An Exception argument binds here, so callers
            // get this ApiResponse rather than the base method's result. The exception text goes
            // in the payload.
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.BadRequest, Resource.BadRequest, ex.Message);
        }

        /// <summary>
        /// Client is not logged in.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected ApiResponse Unauthorized(Exception ex) {
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.Unauthorized, Resource.Unauthorized, ex.Message);
        }

        /// <summary>
        /// Client request will be processed but not returned.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected ApiResponse Forbidden(Exception ex) {
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.Forbidden, Resource.Forbidden, ex.Message);
        }

        protected ApiResponse NotFound(Exception ex) {
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.NotFound, Resource.NotFound, ex.Message);
        }

        /// <summary>
        /// Client request is missing required data.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected ApiResponse MissingData(Exception ex) {
            // Returns 422 with the MissingData text, not the UnprocessableEntity resource.
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.UnprocessableEntity, Resource.MissingData, ex.Message);
        }

        /// <summary>
        /// Errors that were not handled elsewhere.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected ApiResponse UnexpectedError(Exception ex) {
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.InternalServerError, Resource.UnexpectedError, ex.Message);
        }

        /// <summary>
        /// Reports 500 like UnexpectedError, but with its own message.
        /// </summary>
        protected ApiResponse PowerBuilderError(Exception ex) {
            return new ApiResponse(Response, (int)System.Net.HttpStatusCode.InternalServerError, Resource.PowerBuilderError, ex.Message);
        }
    }
}
