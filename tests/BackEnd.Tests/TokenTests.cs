/*
 * Checks token authentication on the API routes through the shared stack, and checks the exception
 * middleware on its own. Each failure reason has its own 401 detail, and only a token with an
 * active GRW row lets a request reach the controller.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using APIUtils.Middleware;
using Microsoft.AspNetCore.Http;

namespace BackEnd.Tests;

[Collection("stack")]
public class TokenTests(StackFixture fixture)
{
    private Stack Stack => fixture.Stack;

    [Fact]
    public async Task Api_calls_need_an_active_token()
    {
        // Adds a second token row with status I, to get the expired reply.
        await Stack.Sql("INSERT INTO GRW (GRW_GUID, GRW_STATUS, GRW_USR_LOGIN, GRW_DTHR, GRW_APP, GRW_GRW_GUID) VALUES ('token-inativo', 'I', 'ALNORA', @p0, 'TESTES', 'token-inativo')", DateTime.Now);
        // This client lacks the default header, so each call sets its own token or none.
        using var client = new HttpClient { BaseAddress = Stack.Client.BaseAddress };

        async Task<(HttpStatusCode, JsonElement)> Call(string? token)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, "/api/v1/Bionexo/RecebimentoColeta?idEmpresa=01&id=NENHUM");
            if (token != null)
                request.Headers.Add("X-AUTH-TOKEN", token);
            var response = await client.SendAsync(request);
            return (response.StatusCode, await response.Content.ReadFromJsonAsync<JsonElement>());
        }

        // A blank token counts as missing, an unknown one as invalid and an inactive one as
        // expired.
        foreach (var (token, detail) in new[] { ((string?)null, "The X-AUTH-TOKEN header was not provided."), (" ", "The X-AUTH-TOKEN header was not provided."),
                     ("token-desconhecido", "The X-AUTH-TOKEN is invalid."), ("token-inativo", "The X-AUTH-TOKEN is expired.") })
        {
            var (status, body) = await Call(token);
            Assert.Equal(HttpStatusCode.Unauthorized, status);
            Assert.Equal(detail, body.GetProperty("detalhes")[0].GetString());
        }

        var (activeStatus, active) = await Call(Stack.Token);
        Assert.Equal(HttpStatusCode.OK, activeStatus);
        // With the active token the request reaches the controller and gets its normal reply.
        Assert.True(active.GetProperty("resultado").GetProperty("processandoCotacao").GetBoolean());
    }

    [Fact]
    public async Task An_exception_from_the_pipeline_becomes_a_500_api_response()
    {
        var context = new DefaultHttpContext();
        // The default response body discards writes, so a MemoryStream captures what the
        // middleware writes.
        context.Response.Body = new MemoryStream();

        await new ExceptionHandlingMiddleware(_ => throw new InvalidOperationException("falhou")).InvokeAsync(context);

        // Rewinds the stream before reading back the JSON the middleware wrote.
        context.Response.Body.Position = 0;
        var body = await JsonSerializer.DeserializeAsync<JsonElement>(context.Response.Body);
        Assert.Equal(500, context.Response.StatusCode);
        Assert.Equal(500, body.GetProperty("statusCodigo").GetInt32());
        Assert.Equal("falhou", body.GetProperty("detalhes")[0].GetString());
    }
}
