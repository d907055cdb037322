// Stand-in for the marketplace's SOAP web service, which cannot be reached from here: it answers the
// `post` (send a quotation, operations WAS/WASE) and `request` (fetch the suppliers' answers,
// operation WEG) envelopes that APIBionexo builds, with `<return>STATUS;DATE;TEXT</return>`.
// Settings (appsettings.json beside it, or arguments): Accounts:<login>=<password>, the buyer
// accounts; AnswersFolder, a folder of Respostas XML files, one per quotation (by Cabecalho/PDC),
// written as the suppliers' side. Start: dotnet run -- --urls http://127.0.0.1:5080
using System.Net;
using System.Xml.Linq;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

XNamespace bionexo = "http://www.bionexo.com.br";
var accounts = app.Configuration.GetSection("Accounts").GetChildren().ToDictionary(a => a.Key, a => a.Value);
var answersFolder = Path.GetFullPath(app.Configuration["AnswersFolder"] ?? "answers", app.Environment.ContentRootPath);
var quotations = new Dictionary<int, XElement>();
var delivered = new HashSet<string>();
var gate = new object();

app.MapPost("/{**path}", async (HttpRequest request) =>
{
    var envelope = XDocument.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    var call = envelope.Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
    string Field(string name) => call.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value ?? "";

    var (status, text) = Answer(call.Name.LocalName, Field("login"), Field("password"), Field("operation"), Field("parameters"),
        call.Elements().FirstOrDefault(e => e.Name.LocalName == "xml")?.Element(bionexo + "Pedido"));

    var reply = $"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
        + $"<ns2:{call.Name.LocalName}Response xmlns:ns2=\"http://webservice.bionexo.com/\">"
        + $"<return>{status};{DateTime.Now:yyyy-MM-dd HH:mm:ss};{WebUtility.HtmlEncode(text)}</return>"
        + $"</ns2:{call.Name.LocalName}Response></soap:Body></soap:Envelope>";
    return Results.Content(reply, "text/xml");
});

app.Run();

(int Status, string Text) Answer(string call, string login, string password, string operation, string parameters, XElement? pedido)
{
    if (!accounts.TryGetValue(login, out var expected) || expected != password)
        return (-2, "Login ou senha inválidos.");

    if (call == "post" && operation is "WAS" or "WASE")
    {
        var cabecalho = pedido?.Element(bionexo + "Cabecalho");
        if (string.IsNullOrWhiteSpace(cabecalho?.Element(bionexo + "Requisicao")?.Value)
            || !pedido!.Descendants(bionexo + "Item_Requisicao").Any())
        {
            return (-1, "Pedido sem Cabecalho, Requisicao ou itens.");
        }

        lock (gate)
        {
            var pdc = quotations.Count + 1;
            quotations[pdc] = pedido;
            return (1, pdc.ToString());
        }
    }

    if (call == "request" && operation == "WEG")
    {
        var id = parameters.Split(';').Select(p => p.Split('=', 2)).FirstOrDefault(p => p[0] == "ID" && p.Length == 2)?[1];
        lock (gate)
        {
            var answers = Directory.Exists(answersFolder)
                ? Directory.GetFiles(answersFolder, "*.xml").OrderBy(File.GetLastWriteTimeUtc).ThenBy(f => f).ToList()
                : [];
            var file = id != null
                ? answers.FirstOrDefault(f => XDocument.Load(f).Root?.Element(bionexo + "Cabecalho")?.Element(bionexo + "PDC")?.Value == id)
                : answers.FirstOrDefault(f => !delivered.Contains(f));
            if (file == null)
                return (0, "");

            delivered.Add(file);
            return (1, File.ReadAllText(file));
        }
    }

    return (-1, $"Operação {operation} inválida.");
}
