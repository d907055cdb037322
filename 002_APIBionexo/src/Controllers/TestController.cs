/*
 * Exposes one GET endpoint under the Teste route that returns an ApiResponse with status 200 and
 * the message "OK!", without touching any database or service.
 */
using APIUtils.Controllers;
using APIUtils.Rest;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace APIBionexo.Controllers
{
    [ApiController]
    [Tags("Teste")]
    [Route("Teste")]
    public class TestController : BaseController
    {
        public TestController(IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor) { }

        [HttpGet]
        public ApiResponse Teste()
        {
            return new ApiResponse(Response, StatusCodes.Status200OK, "OK!");
        }
    }
}
