/*
 * Carries an HTTP status, either copied (possibly null) from the wrapped HttpRequestException,
 * whose URL and message fill a resource format, or BadRequest for a plain message.
 */
using System.Net;
using System.Net.Http;

namespace APIUtils.Exceptions;

public class RestClientException : Exception
{
    public HttpStatusCode? StatusCode { get; private set; }

    public RestClientException(string url, HttpRequestException ex) : base(string.Format(Resource.RestClientError, url, ex.Message), ex)
    {
        StatusCode = ex.StatusCode;
    }

    public RestClientException(string msg) : base(msg)
    {
        StatusCode = HttpStatusCode.BadRequest;
    }
}
