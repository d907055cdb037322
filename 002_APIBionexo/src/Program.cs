/*
 * Starts the service by passing the API's name, version, description and options (token
 * authentication with "/api/" as the auth endpoint segment, plus XML formatters) to
 * ApplicationSetup, which builds the application and runs it until shutdown.
 */
using APIBionexo.Setup;
using APIUtils.Setup;

internal class Program
{
    static async Task Main(string[] args)
    {
        var apiName = "APIBionexo";
        var apiVersion = "v1";
        var apiDescription = "API de Envio para Bionexo";

        var options = new ApplicationSetupOptions
        {
            UseAuthToken = true,
            AuthEndpointSegments = new List<string> { "/api/" },
            EnableXmlFormatters = true
        };

        await new ApplicationSetup(args, apiName, apiVersion, apiDescription, options)
                    .ConfigureAndBuildApplication().RunAsync();
    }
}
