/*
 * Builds the JSON envelope that API endpoints return, and stamps the HTTP response while doing so.
 * Every public constructor first calls SetCommonFields, which sets the response's content type and
 * status code and fills the status fields. The constructor then fills the details list and the
 * result payload according to its overload. Null message, details and result are left out of JSON
 * output, and all five properties are excluded from XML serialization.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace APIUtils.Rest;

public class ApiResponse
{
    [XmlIgnore] public int StatusCodigo { get; private set; }
    [XmlIgnore] public string StatusDescricao { get; private set; } = null!;
    [XmlIgnore]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Mensagem { get; private set; }
    [XmlIgnore]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<string>? Detalhes { get; private set; }
    [XmlIgnore]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public object? Resultado { get; private set; }

    /// <summary>
    /// Uses default serializer options, but the JsonIgnore attributes still apply, so null members
    /// are omitted here too.
    /// </summary>
    public override string ToString() => JsonSerializer.Serialize(this);

    /// <summary>
    /// Touches no HttpResponse and sets no fields, so only derived types can create an envelope
    /// this way.
    /// </summary>
    protected ApiResponse()
    {
    }

    public ApiResponse(HttpResponse response, int statusCode, string? message)
    {
        SetCommonFields(response, statusCode, message);
        Detalhes = null;
        Resultado = null;
    }

    public ApiResponse(HttpResponse response, int statusCode, string? message, string detail)
    {
        SetCommonFields(response, statusCode, message);
        // A single detail string is wrapped in a one-element list, so clients always see Detalhes
        // as an array.
        Detalhes = new List<string> { detail };
        Resultado = null;
    }

    public ApiResponse(HttpResponse response, int statusCode, string? message, object result)
    {
        SetCommonFields(response, statusCode, message);
        Detalhes = null;
        Resultado = result;
    }

    public ApiResponse(HttpResponse response, int statusCode, string? message, string detail, object result)
    {
        SetCommonFields(response, statusCode, message);
        Detalhes = new List<string> { detail };
        Resultado = result;
    }

    public ApiResponse(HttpResponse response, int statusCode, string? message, List<string>? details, object result)
    {
        SetCommonFields(response, statusCode, message);
        Detalhes = details;
        Resultado = result;
    }
    
    private void SetCommonFields(HttpResponse response, int statusCode, string? message)
    {
        // Constructing the envelope changes the live response, so the status code sent is the one
        // passed here.
        response.ContentType = "application/json";
        response.StatusCode = statusCode;

        StatusCodigo = statusCode;
        // For example, 404 gives "Not Found"; a code ReasonPhrases does not know gives an empty
        // string.
        StatusDescricao = ReasonPhrases.GetReasonPhrase(statusCode);
        Mensagem = message;
    }
}
