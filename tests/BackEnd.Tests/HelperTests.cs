/*
 * Exercises the shared helper library one helper at a time, with no server or database: JSON
 * readers, model flattening, conversions, exception chains, content types, query strings, XML,
 * registration by type name, OpenAPI markdown, the API response and the exception filter. Each
 * test builds its input in memory. Only two tests touch outside state: the markdown test writes
 * and deletes a temporary folder, and the JSON test switches the thread's culture and then sets it
 * back.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using APIUtils.Database.Smart.Context;
using APIUtils.Docgen;
using APIUtils.ExtensionMethods;
using APIUtils.Filters;
using APIUtils.Interop;
using APIUtils.Rest;
using APIUtils.Xml;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;

namespace BackEnd.Tests;

public class HelperTests
{
    [Fact]
    public void JsonExtensions_get_values_or_throw_or_give_null()
    {
        using var json = JsonDocument.Parse("""{"nome":"Ana","idade":"42","peso":70,"endereco":{"rua":"A"},"notas":[1,2]}""");

        Assert.Equal("Ana", json.GetStringOrExcept("nome"));
        // The OrExcept readers throw KeyNotFoundException for a value of the wrong kind as well as
        // for a missing name; here the property holds a number where a string is asked for.
        Assert.Throws<KeyNotFoundException>(() => json.GetStringOrExcept("peso"));
        Assert.Throws<KeyNotFoundException>(() => json.GetObjectOrExcept("falta"));
        // The OrNull readers give null for a wrong kind instead of throwing.
        Assert.Null(json.GetStringOrNull("peso"));
        Assert.Null(json.GetObjectOrNull("nome"));
        Assert.Equal("A", json.GetObjectOrNull("endereco")!.Value.GetStringOrNull("rua"));
        // GetIntOrNull parses a numeric string, so "42" reads as 42, while a non-numeric string
        // like "Ana" gives null rather than an error.
        Assert.Equal(42, json.GetIntOrNull("idade"));
        Assert.Null(json.GetIntOrNull("nome"));
        Assert.Equal([1, 2], json.GetIntArrayOrNull("notas"));

        // A numeric string reads with a dot as its decimal separator on a server in Portuguese too.
        var culture = CultureInfo.CurrentCulture;
        // In pt-BR the dot is the group separator, so a culture-bound double parse would turn
        // "1.75" into 175; the assert shows the reader does not depend on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        using var medida = JsonDocument.Parse("""{"altura":"1.75"}""");
        Assert.Equal(1.75, medida.GetDoubleOrNull("altura"));
        // Restores the culture so later tests on the same thread parse with the original settings.
        CultureInfo.CurrentCulture = culture;
    }

    public class Item { public string? Codigo { get; set; } }

    public class Endereco { public string? Rua { get; set; } }

    /// <summary>
    /// Holds a nested object, an array and a list of objects, and a string array, so the flattening
    /// covers each naming case.
    /// </summary>
    public class Pedido : BaseModel
    {
        public string? NomeCliente { get; set; }
        public Endereco? Endereco { get; set; }
        public Item[]? Itens { get; set; }
        public List<Item>? Lista { get; set; }
        public string[]? Etiquetas { get; set; }
    }

    [Fact]
    public void BaseModel_gives_camel_case_json_and_a_flattened_dictionary()
    {
        var pedido = new Pedido { NomeCliente = "Ana", Endereco = new Endereco { Rua = "A" }, Itens = [new Item { Codigo = "x" }, new Item { Codigo = "y" }],
            Lista = [new Item { Codigo = "z" }], Etiquetas = ["urgente"] };

        Assert.Equal("Ana", pedido.ToJsonDocument().RootElement.GetProperty("nomeCliente").GetString());
        // A top-level scalar key is prefixed with the class name and a nested object's key with
        // its property name. Collection elements are numbered from 1, so Itens[0] becomes Itens1
        // and the string array's only element becomes Pedido.Etiquetas1; the JSON form above uses
        // camel case instead.
        Assert.Equal(new Dictionary<string, object>
        {
            ["Pedido.NomeCliente"] = "Ana", ["Endereco.Rua"] = "A", ["Itens1.Codigo"] = "x", ["Itens2.Codigo"] = "y",
            ["Lista1.Codigo"] = "z", ["Pedido.Etiquetas1"] = "urgente"
        }, pedido.ToDictionary());
    }

    [Fact]
    public void CommonExtensions_convert_truncate_and_compare_dates()
    {
        // 12.345 scaled by 10^2 is 1234.5, and the result is 1234.
        Assert.Equal(1234, 12.345m.DecimalToInt(2));
        Assert.Equal("abc", "abcdef".Truncate(3));
        // A string shorter than the limit comes back unchanged.
        Assert.Equal("ab", "ab".Truncate(3));

        var today = DateTime.Today;
        Assert.Equal(30, ((DateTime?)today.AddYears(-30)).CalcularIdade());
        // One day short of the thirtieth birthday the age is still 29; a null date gives 0.
        Assert.Equal(29, ((DateTime?)today.AddYears(-30).AddDays(1)).CalcularIdade());
        Assert.Equal(0, ((DateTime?)null).CalcularIdade());

        // Both ends of the range count as inside.
        Assert.True(today.IsBetween(today, today.AddDays(1)));
        Assert.True(today.IsBetween(today.AddDays(-1), today));
        Assert.False(today.IsBetween(today.AddDays(1), today.AddDays(2)));
    }

    [Fact]
    public void ExceptionExtensions_give_the_chain_on_one_line()
    {
        var error = new Exception("fora", new InvalidOperationException("meio\r\nlinha", new Exception("dentro")));

        // The messages of the exception and each inner one are joined with spaces, and the CR LF
        // inside a message becomes a single space.
        Assert.Equal("fora meio linha dentro", error.GetFormattedExceptionChainMessage());
    }

    [Fact]
    public void HttpContentExtensions_match_the_media_type()
    {
        var content = new StringContent("{}", Encoding.UTF8, "application/json");

        Assert.True(content.IsJson());
        Assert.False(content.IsPdf());
        // With no Content-Type header there is nothing to match, so IsJson is false.
        content.Headers.ContentType = null;
        Assert.False(content.IsJson());
    }

    public class Filtro : QueryStringObject
    {
        public string? NomeCliente { get; set; }
        public int? Pagina { get; set; }
        public string? Vazio { get; set; }
    }

    [Fact]
    public void QueryStringObject_writes_the_set_properties()
    {
        // Names are camel-cased and values escaped ("&" as %26, space as %20), and the null
        // property is left out.
        Assert.Equal("?nomeCliente=Ana%20%26%20Bia&pagina=2", new Filtro { NomeCliente = "Ana & Bia", Pagina = 2 }.ToQueryString());
        // With nothing set the result is empty, without even the leading question mark.
        Assert.Equal("", new Filtro().ToQueryString());
    }

    [Fact]
    public void XmlHelper_serializes_without_namespace_declarations()
    {
        var xml = new Endereco { Rua = "A" }.SerializeToXml();

        // The output has no namespace declarations, no XML declaration and two-space indentation;
        // line endings are normalized so the check holds on any OS.
        Assert.Equal("<Endereco>\n  <Rua>A</Rua>\n</Endereco>", xml.ReplaceLineEndings("\n"));
    }

    [Fact]
    public void ServiceCollectionExtensions_register_by_type_name()
    {
        var services = new ServiceCollection();
        var contract = typeof(IComparable).AssemblyQualifiedName!;

        // Both types are resolved from assembly-qualified names, and string implements
        // IComparable, so the registration succeeds.
        services.AddScopedByType(contract, typeof(string).AssemblyQualifiedName!);

        Assert.Equal(typeof(string), services.Single().ImplementationType);
        // An unknown contract name throws ArgumentException, and so does an implementation that
        // does not implement the contract, as HelperTests does not implement IComparable.
        Assert.Throws<ArgumentException>(() => services.AddScopedByType("Nao.Existe", typeof(string).AssemblyQualifiedName!));
        Assert.Throws<ArgumentException>(() => services.AddScopedByType(contract, typeof(HelperTests).AssemblyQualifiedName!));

        // The DbContext variant registers the context type itself as the service.
        services.AddDbContextByType(typeof(SmartDbContext).AssemblyQualifiedName!, _ => { });
        Assert.Contains(services, service => service.ServiceType == typeof(SmartDbContext));
    }

    [Fact]
    public void OpenApiDocumentTransformer_fills_only_empty_texts_from_markdown()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // The file is matched to an operation by its OperationId: the first line feeds the
        // summary, and the rest, from the newline on, feeds the description.
        File.WriteAllText(Path.Combine(folder, "Enviar.md"), "Resumo\nDescrição");
        File.WriteAllText(Path.Combine(folder, "Receber.md"), "Outro resumo\nOutra descrição");
        var enviar = new OpenApiOperation { OperationId = "Enviar" };
        var receber = new OpenApiOperation { OperationId = "Receber", Summary = "Do código" };
        var document = new OpenApiDocument
        {
            Paths = new OpenApiPaths
            {
                ["/enviar"] = new OpenApiPathItem { Operations = { [OperationType.Post] = enviar } },
                ["/receber"] = new OpenApiPathItem { Operations = { [OperationType.Get] = receber } }
            }
        };

        new OpenApiDocumentTransformer(folder).ApplyMarkdown(document);

        Assert.Equal(("Resumo", "\nDescrição"), (enviar.Summary, enviar.Description));
        // An operation that already has a summary keeps it; only its empty description is filled
        // from the file.
        Assert.Equal(("Do código", "\nOutra descrição"), (receber.Summary, receber.Description));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void ApiResponse_sets_the_response_and_leaves_null_fields_out()
    {
        var context = new DefaultHttpContext();

        // The constructor writes the status code and the JSON content type to the response at
        // once.
        var response = new ApiResponse(context.Response, 201, "Criado");

        Assert.Equal((201, "application/json"), (context.Response.StatusCode, context.Response.ContentType));
        // Names stay in PascalCase, and the description comes from the code (201 gives "Created").
        // Null fields such as Detalhes are omitted.
        Assert.Equal("""{"StatusCodigo":201,"StatusDescricao":"Created","Mensagem":"Criado"}""", response.ToString());
    }

    [Fact]
    public void GlobalExceptionFilter_turns_an_action_exception_into_a_500()
    {
        var actionContext = new ActionContext(new DefaultHttpContext(), new RouteData(), new ActionDescriptor());
        // An ExceptionContext with no filters, holding the exception an action would throw.
        var context = new ExceptionContext(actionContext, []) { Exception = new InvalidOperationException("falhou") };

        new GlobalExceptionFilter().OnException(context);

        var result = Assert.IsType<JsonResult>(context.Result);
        var response = Assert.IsType<ApiResponse>(result.Value);
        // Marking the exception handled stops it from propagating past the filter, and its message
        // goes into Detalhes.
        Assert.True(context.ExceptionHandled);
        Assert.Equal((500, 500), (result.StatusCode, response.StatusCodigo));
        Assert.Equal(["falhou"], response.Detalhes!);
    }
}
