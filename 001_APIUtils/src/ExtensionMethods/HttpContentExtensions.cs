/*
 * Compares the Content-Type media type, without its parameters, exactly and case-sensitively;
 * content with no Content-Type header matches neither type.
 */
namespace APIUtils.ExtensionMethods;

public static class HttpContentExtensions
{
    public static bool IsJson(this HttpContent content) => content.HasType("application/json");
    public static bool IsPdf(this HttpContent content) => content.HasType("application/pdf");
    public static bool HasType(this HttpContent httpContent, string mediaType) => httpContent.Headers.ContentType?.MediaType == mediaType;
}
