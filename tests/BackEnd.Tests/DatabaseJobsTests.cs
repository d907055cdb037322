/*
 * Checks the library's INI, counter, logging and login repositories as the application registers
 * them, using the shared "stack" fixture. Each test seeds or reads rows with raw SQL through
 * Stack.Sql and Stack.Scalar. It then resolves the service under test from the application's
 * container and asserts on its results or on the rows it wrote.
 */
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Model;
using APIUtils.Database.Smart.Repository;
using APIUtils.Exceptions;
using APIUtils.Settings;
using Microsoft.Extensions.DependencyInjection;

namespace BackEnd.Tests;

/// <summary>
/// The library's repositories on the contexts the application registers (UseSqlServer), against the
/// SQL Server stand-in.
/// </summary>
[Collection("stack")]
public class DatabaseJobsTests(StackFixture fixture)
{
    private Stack Stack => fixture.Stack;

    /// <summary>
    /// Each call opens a new DI scope, so services resolved by separate calls come from separate
    /// scopes.
    /// </summary>
    private T Service<T>() where T : notnull => Stack.App.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    [Fact]
    public async Task IniService_reads_typed_values_with_defaults()
    {
        // The seeded values cover a padded number (" 12 " must read as 12), "s"/"N" booleans, and
        // "talvez", which no typed lookup can parse.
        foreach (var (key, value) in new[] { ("TEXTO", "abc"), ("NUMERO", " 12 "), ("SIM", "s"), ("NAO", "N"), ("RUIM", "talvez") })
            await Stack.Sql("INSERT INTO INI VALUES ('TESTE', @p0, @p1)", key, value);
        var ini = Service<IIniService>();

        Assert.Equal("abc", await ini.FindBySectionAndKey("TESTE", "TEXTO", "padrao"));
        Assert.Equal("padrao", await ini.FindBySectionAndKey("TESTE", "FALTA", "padrao"));
        Assert.Equal(12, await ini.FindIntBySectionAndKey("TESTE", "NUMERO", 0));
        Assert.Equal(7, await ini.FindIntBySectionAndKey("TESTE", "FALTA", 7));
        Assert.True(await ini.FindBoolBySectionAndKey("TESTE", "SIM", false));
        Assert.False(await ini.FindBoolBySectionAndKey("TESTE", "NAO", true));
        // A failed parse throws IniParseException typed by the target, except the bool lookup,
        // which reports string.
        await Assert.ThrowsAsync<IniParseException<int>>(() => ini.FindIntBySectionAndKey("TESTE", "RUIM", 0));
        await Assert.ThrowsAsync<IniParseException<string>>(() => ini.FindBoolBySectionAndKey("TESTE", "RUIM", false));
        var error = await Assert.ThrowsAsync<IniParseException<decimal>>(() => ini.FindDecimalBySectionAndKey("TESTE", "RUIM", 0));
        Assert.Contains("talvez", error.Message);
    }

    [Fact]
    public async Task CntRepository_starts_a_missing_counter_at_one_and_counts_on()
    {
        var counters = Service<ICntRepository>();

        // Type TST, series 3 has no row yet, so the first call returns 1 and the second returns 2.
        Assert.Equal(1, await counters.GenerateNext("TST", 3));
        Assert.Equal(2, await counters.GenerateNext("TST", 3));
        // CNT_NUM holds the last number issued, not the next one.
        Assert.Equal(2, await Stack.Scalar("SELECT CNT_NUM FROM CNT WHERE CNT_TIPO = 'TST' AND CNT_SERIE = 3"));
    }

    [Fact]
    public async Task LoggerRepository_logs_a_request_and_its_response()
    {
        var logger = new LoggerRepository(Service<SmartDbContext>());

        // One call writes a REQUEST and a RESPONSE NWA row and an LWL row linking both.
        var lwl = await logger.InsertNwaLwl("http://servico/api", "POST", "<pedido/>", "<resposta/>", "TESTES", "USUARIO");
        // Commit is needed before the raw SQL query can see the rows.
        await logger.Commit();

        var rows = await Stack.Sql("SELECT e.NWA_DESCRICAO, e.NWA_XML, r.NWA_DESCRICAO, r.NWA_XML, l.LWL_USR_LOGIN FROM LWL l JOIN NWA e ON e.NWA_ID = l.LWL_NWA_ID_ENVIO JOIN NWA r ON r.NWA_ID = l.LWL_NWA_ID_RETORNO WHERE l.LWL_ID = @p0", lwl.LwlId);
        Assert.Equal(new object?[] { "REQUEST", "<pedido/>", "RESPONSE", "<resposta/>", "USUARIO" }, rows.Single());

        // Without an API name or login, the row is still saved.
        lwl = await logger.InsertNwaLwl("http://servico/api", "GET", "", "");
        await logger.Commit();
        // With no login given, the row is stored under ALNORA.
        Assert.Equal("ALNORA", await Stack.Scalar("SELECT LWL_USR_LOGIN FROM LWL WHERE LWL_ID = @p0", lwl.LwlId));
    }

    [Fact]
    public async Task LoginRepository_finds_the_tokens_it_inserts()
    {
        var logins = Service<ILoginRepository>();
        var login = new Grw { GrwGuid = "token-novo", GrwStatus = GrwStatus.Active, GrwUsrLogin = "ALNORA", GrwDthr = DateTime.Now, GrwApp = "TESTES", GrwGrwGuid = "token-novo" };

        Assert.Equal(1, await logins.Insert(login));

        // A freshly resolved repository confirms the token was saved, not just held by the
        // inserting instance.
        Assert.Equal("ALNORA", (await Service<ILoginRepository>().FindByToken("token-novo"))?.GrwUsrLogin);
        Assert.Null(await Service<ILoginRepository>().FindByToken("token-que-nao-existe"));
    }
}
