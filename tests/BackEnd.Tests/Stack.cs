/*
 * Starts the external processes the API depends on, seeds their data, then builds and starts the
 * API itself, so tests reach it over loopback HTTP. Start runs the database process first, because
 * its port goes into the connection string, then the marketplace process, whose port is written
 * into the INI settings. The API is built only after the seeding and the optional before callback.
 * Sql and Scalar reach the database directly for setup and checks, and DisposeAsync stops
 * everything and deletes the temporary folder. Test parallelization is off for the assembly, so a
 * stack never overlaps another.
 */
using System.Diagnostics;
using System.Text.Json;
using System.Text.RegularExpressions;
using APIBionexo.Setup;
using APIUtils.CryptoUtils;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.SqlClient;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests;

/// <summary>
/// The SQL Server stand-in and the marketplace stand-in, each in its own process on a free loopback
/// port, and the API built by the real ApplicationSetup against them.
/// </summary>
public sealed class Stack : IAsyncDisposable
{
    /// <summary>
    /// Inserted as an active GRW row and sent with every request made through Client.
    /// </summary>
    public const string Token = "token-ativo";
    private static readonly string Root = FindRoot();
    /// <summary>
    /// Holds the build configuration folder: a base directory such as .../bin/Debug/net10.0/ loses
    /// its trailing slash, its parent is .../bin/Debug, and the name taken is Debug. Run uses it to
    /// locate the compiled helper processes.
    /// </summary>
    private static readonly string Build = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/'))!);
    private readonly List<Process> processes = [];

    /// <summary>
    /// Each stack has its own temporary folder, holding the database file, the answers and the
    /// API's content root.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory("backend-tests-").FullName;
    public string AnswersFolder => Path.Combine(Folder, "answers");
    public string ConnectionString { get; private set; } = "";
    public WebApplication App { get; private set; } = null!;
    public HttpClient Client { get; private set; } = null!;

    public static async Task<Stack> Start(bool polling = false, Func<Stack, Task>? before = null)
    {
        var stack = new Stack();
        // Port 0 lets the process pick a free port, which Run reads back from its ready line; the
        // SQLite file and both schema scripts are passed as arguments.
        var sqlPort = await stack.Run("SqlServerStandIn", "listening on 127.0.0.1:", "0", Path.Combine(stack.Folder, "db.sqlite"),
            Path.Combine(Root, "001_APIUtils/database/schema.sql"), Path.Combine(Root, "002_APIBionexo/database/schema.sql"));
        stack.ConnectionString = $"Server=127.0.0.1,{sqlPort};Database=TESTES;User Id=sa;Password=x;Encrypt=False";
        // The account given here is the one GCC row 01 uses; any other password is refused.
        var bionexoPort = await stack.Run("BionexoStandIn", "Now listening on: http://127.0.0.1:", "--urls", "http://127.0.0.1:0",
            "--Accounts:comprador=senha", "--AnswersFolder", stack.AnswersFolder);

        // Points the API's INI settings at the marketplace process on the port it chose.
        foreach (var (key, value) in new[] { ("BIOAMB", "1"), ("BIOWSHOM", $"http://127.0.0.1:{bionexoPort}/"), ("BIO_OP_WA", "WAS") })
            await stack.Sql("INSERT INTO INI VALUES ('COMPRAS', @p0, @p1)", key, value);
        await stack.Sql("INSERT INTO GCC VALUES ('01', 'N', 'comprador', 'senha')");
        await stack.Sql("INSERT INTO GRW (GRW_GUID, GRW_STATUS, GRW_USR_LOGIN, GRW_DTHR, GRW_APP, GRW_GRW_GUID) VALUES (@p0, 'A', 'ALNORA', @p1, 'TESTES', @p0)", Token, DateTime.Now);
        // Loads the shared reference data from data/cadastros.sql before any test adds rows.
        await stack.Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/cadastros.sql")));

        if (before != null)
            await before(stack);

        // The API is built last, so everything it reads at startup, including rows from the before
        // callback, is already in place.
        stack.App = BuildApi(Path.Combine(stack.Folder, "api"), "SQLSERVER", stack.ConnectionString, polling);
        await stack.App.StartAsync();
        // After StartAsync, App.Urls holds the real bound address rather than port 0.
        stack.Client = new HttpClient { BaseAddress = new Uri(stack.App.Urls.First()) };
        stack.Client.DefaultRequestHeaders.Add("X-AUTH-TOKEN", Token);
        return stack;
    }

    /// <summary>
    /// Builds the API as Program.Main does, from a content root holding its appsettings.json.
    /// </summary>
    public static WebApplication BuildApi(string contentRoot, string dbms, string connectionString, bool polling = false)
    {
        Directory.CreateDirectory(contentRoot);
        // The connection settings are written encrypted, since ApplicationSetup reads them back
        // through Crypto.
        File.WriteAllText(Path.Combine(contentRoot, "appsettings.json"), JsonSerializer.Serialize(new
        {
            Conexao = new { DBMS = Crypto.Encrypt(dbms), ConnectionString = Crypto.Encrypt(connectionString) },
            UrlSoapEnvelope = "http://schemas.xmlsoap.org/soap/envelope/",
            UrlWebServiceBionexo = "http://webservice.bionexo.com/",
            AtivaServicoBuscaSemId = polling
        }));
        var options = new ApplicationSetupOptions { UseAuthToken = true, AuthEndpointSegments = ["/api/"], EnableXmlFormatters = true };
        string[] args = ["--contentRoot", contentRoot, "--urls", "http://127.0.0.1:0", "--environment", "Development",
            "--applicationName", "APIBionexo", "--Logging:LogLevel:Default=Warning"];
        return new ApplicationSetup(args, "APIBionexo", "v1", "API de Envio para Bionexo", options).ConfigureAndBuildApplication();
    }

    /// <summary>
    /// Runs SQL through the SQL Server stand-in, values as @p0, @p1...; returns the rows read.
    /// </summary>
    public async Task<List<object?[]>> Sql(string sql, params object?[] values)
    {
        await using var connection = new SqlConnection(ConnectionString);
        await connection.OpenAsync();
        await using var command = new SqlCommand(sql, connection);
        // Values bind by position to @p0, @p1 and so on, and null is sent as DBNull.
        for (var i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue($"@p{i}", values[i] ?? DBNull.Value);
        // A reader also serves statements with no result set, which then give an empty list.
        await using var reader = await command.ExecuteReaderAsync();
        var rows = new List<object?[]>();
        while (await reader.ReadAsync())
        {
            var row = new object?[reader.FieldCount];
            reader.GetValues(row);
            // DBNull cells come back as null, so tests can compare rows with plain arrays.
            rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
        }
        return rows;
    }

    /// <summary>
    /// Gives the first column of the first row, or null when no row comes back.
    /// </summary>
    public async Task<object?> Scalar(string sql, params object?[] values) => (await Sql(sql, values)).FirstOrDefault()?[0];

    /// <summary>
    /// Writes the suppliers' answers for a quotation, from data/respostas.xml.
    /// </summary>
    public void WriteAnswers(string pdc, string requisicao, string formaPagamento, string cnpj)
    {
        Directory.CreateDirectory(AnswersFolder);
        // Fills the placeholders in the template and names the file after the PDC, the name the
        // marketplace process looks up.
        var xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/respostas.xml"))
            .Replace("{PDC}", pdc).Replace("{REQUISICAO}", requisicao).Replace("{PAGAMENTO}", formaPagamento).Replace("{CNPJ}", cnpj);
        File.WriteAllText(Path.Combine(AnswersFolder, $"{pdc}.xml"), xml);
    }

    private async Task<string> Run(string name, string readyText, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = Path.Combine(Root, "stubs", name) };
        start.ArgumentList.Add(Path.Combine(Root, "stubs", name, "bin", Build, "net10.0", $"{name}.dll"));
        foreach (var arg in args)
            start.ArgumentList.Add(arg);
        var process = Process.Start(start)!;
        processes.Add(process);
        // Reads standard output until the ready text appears; if the stream ends first, the
        // process counts as failed.
        while (await process.StandardOutput.ReadLineAsync() is { } line)
        {
            if (line.Contains(readyText))
            {
                // Keeps draining the output in the background so the child never blocks on a full
                // pipe.
                _ = process.StandardOutput.ReadToEndAsync();
                return Regex.Match(line, @"127\.0\.0\.1:(\d+)").Groups[1].Value;
            }
        }
        throw new InvalidOperationException($"{name} did not start.");
    }

    private static string FindRoot()
    {
        var folder = AppContext.BaseDirectory;
        // Walks up from the test binaries to the folder holding BackEnd.slnx.
        while (!File.Exists(Path.Combine(folder, "BackEnd.slnx")))
            folder = Path.GetDirectoryName(folder)!;
        return folder;
    }

    public async ValueTask DisposeAsync()
    {
        // Each process is killed together with its children.
        foreach (var process in processes)
            process.Kill(true);
        Client?.Dispose();
        if (App != null)
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
        // Drops pooled connections to the stopped database process before the folder holding its
        // file is deleted.
        SqlConnection.ClearAllPools();
        Directory.Delete(Folder, true);
    }
}

/// <summary>
/// One stack shared by the tests of the "stack" collection.
/// </summary>
public sealed class StackFixture : IAsyncLifetime
{
    public Stack Stack { get; private set; } = null!;

    /// <summary>
    /// Starts one stack before the first test of the collection and disposes it after the last.
    /// </summary>
    public async Task InitializeAsync() => Stack = await Stack.Start();

    public async Task DisposeAsync() => await Stack.DisposeAsync();
}

[CollectionDefinition("stack")]
public class StackCollection : ICollectionFixture<StackFixture>;
