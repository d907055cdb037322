/*
 * Checks what ApplicationSetup produces against the shared stack: an open health route, the
 * OpenAPI document and its page in Development, and refusal of an unsupported DBMS. It also checks
 * Crypto, IniFile and FlexibleStringConverter on their own.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using APIUtils.CryptoUtils;
using APIUtils.Exceptions;
using APIUtils.JSONConverters;
using APIUtils.Settings;

namespace BackEnd.Tests;

[Collection("stack")]
public class StartupTests(StackFixture fixture)
{
    private Stack Stack => fixture.Stack;

    [Fact]
    public async Task Teste_answers_ok_without_a_token()
    {
        // A fresh client carries no X-AUTH-TOKEN header, which shows /Teste sits outside the token
        // check.
        using var client = new HttpClient { BaseAddress = Stack.Client.BaseAddress };

        var response = await client.GetAsync("/Teste");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("OK!", (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("mensagem").GetString());
    }

    [Fact]
    public async Task Development_serves_the_openapi_document_and_the_scalar_page()
    {
        var document = await Stack.Client.GetFromJsonAsync<JsonElement>("/openapi/v1.json");
        var paths = document.GetProperty("paths");

        Assert.Equal("APIBionexo", document.GetProperty("info").GetProperty("title").GetString());
        Assert.True(paths.TryGetProperty("/Teste", out _));
        Assert.True(paths.TryGetProperty("/api/v1/Bionexo/EnvioColeta", out _));
        Assert.Equal(HttpStatusCode.OK, (await Stack.Client.GetAsync("/scalar/v1")).StatusCode);
    }

    [Fact]
    public void An_unsupported_dbms_stops_the_start_with_its_message()
    {
        // Builds in its own content root under the stack folder, so the shared API's
        // appsettings.json is left untouched; the failure comes as a plain Exception.
        var error = Assert.Throws<Exception>(() => Stack.BuildApi(Path.Combine(Stack.Folder, "mysql"), "MYSQL", "Server=x"));

        Assert.Equal("The database MYSQL is not supported.", error.Message);
        // The message of InvalidConnectionStringException must not carry the password from the
        // connection string.
        Assert.DoesNotContain("segredo", new InvalidConnectionStringException("Server=x;Password=segredo").Message);
    }

    [Fact]
    public void Crypto_decrypts_what_it_encrypts_and_refuses_a_malformed_value()
    {
        const string text = "Server=127.0.0.1;Password=çã|x";

        Assert.Equal(text, Crypto.Decrypt(Crypto.Encrypt(text)));
        // A Base64 value that decodes to text without the expected delimiter is refused.
        Assert.ThrowsAny<Exception>(() => Crypto.Decrypt(Convert.ToBase64String("sem delimitador"u8.ToArray())));
    }

    [Fact]
    public void IniFile_writes_a_file_and_reads_it_back()
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.ini");
        var file = new IniFile(path);
        // A value containing a semicolon must come back whole.
        file.Write("Banco", "Servidor", "127.0.0.1;porta");
        file.Write("Banco", "Porta", 1433);
        file.Write("Banco", "Ativo", true);
        file.Save();

        var read = new IniFile(path);

        Assert.Equal("127.0.0.1;porta", read.ReadString("Banco", "Servidor"));
        Assert.Equal(1433, read.ReadInt("Banco", "Porta"));
        Assert.True(read.ReadBool("Banco", "Ativo"));
        File.Delete(path);
    }

    private record Pessoa(string Nome, string Codigo, string Ativo);

    [Fact]
    public void FlexibleStringConverter_reads_numbers_and_booleans_as_text()
    {
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new FlexibleStringConverter() } };

        var pessoa = JsonSerializer.Deserialize<Pessoa>("""{"nome":"Ana","codigo":12.50,"ativo":true}""", options)!;

        // The number keeps its original text, trailing zero included, and true becomes "true";
        // serialization then writes both as strings under the record's PascalCase names.
        Assert.Equal(new Pessoa("Ana", "12.50", "true"), pessoa);
        Assert.Equal("""{"Nome":"Ana","Codigo":"12.50","Ativo":"true"}""", JsonSerializer.Serialize(pessoa, options));
    }
}
