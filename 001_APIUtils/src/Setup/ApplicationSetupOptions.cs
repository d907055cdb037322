/*
 * Startup switches read by ApplicationSetupBase: whether to add the token middlewares and XML
 * formatters, and which path segments both token middlewares check or ignore.
 */
namespace APIUtils.Setup;

public class ApplicationSetupOptions
{
    public bool UseAuthToken { get; set; }
    public bool EnableXmlFormatters { get; set; }
    public List<string> AuthEndpointSegments { get; set; } = [];
    public List<string> IgnoreAuthEndpointSegments { get; set; } = [];
}
