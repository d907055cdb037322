/*
 * Drives the quotation endpoints end to end. Requests go through the API's HTTP client, the
 * marketplace process answers from files written by WriteAnswers, and results are checked by
 * reading the tables back through Stack.Sql. Tests in the "stack" collection share one Stack, so
 * the rows they insert persist across tests. Each test therefore uses its own COP series and PDC
 * identifiers, which keeps it independent of the others and of their order. PollingTests starts
 * its own Stack with polling enabled.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using APIBionexo.Exceptions;
using APIBionexo.Service.Interface;
using Microsoft.Extensions.DependencyInjection;

namespace BackEnd.Tests;

[Collection("stack")]
public class QuotationTests(StackFixture fixture)
{
    private Stack Stack => fixture.Stack;

    /// <summary>
    /// Builds the XML order sent to EnvioColeta; the requisition number ties it to a COP row, as
    /// "2.200" pairs with the row inserted with 2 and 200.
    /// </summary>
    private static StringContent Pedido(string requisicao) => new($"""
        <Pedido xmlns="http://www.bionexo.com.br">
          <Cabecalho><Requisicao>{requisicao}</Requisicao><Titulo_Pdc>Luvas</Titulo_Pdc><Id_Forma_Pagamento>30</Id_Forma_Pagamento>
            <Data_Vencimento>31/12/2026</Data_Vencimento><Hora_Vencimento>12:00</Hora_Vencimento><Moeda>Real</Moeda><Tipo_Cotacao>1</Tipo_Cotacao></Cabecalho>
          <Itens_Requisicao><Item_Requisicao><Codigo_Produto>10</Codigo_Produto><Descricao_Produto>Luva</Descricao_Produto><Quantidade>5</Quantidade></Item_Requisicao></Itens_Requisicao>
        </Pedido>
        """, Encoding.UTF8, "application/xml");

    private async Task<(HttpStatusCode Status, JsonElement Body)> Post(string path, HttpContent? content = null)
    {
        var response = await Stack.Client.PostAsync($"/api/v1/Bionexo/{path}", content);
        // Every reply is read as JSON, including error replies, whose details sit under
        // "detalhes".
        return (response.StatusCode, await response.Content.ReadFromJsonAsync<JsonElement>());
    }

    /// <summary>
    /// The status column holds text, so it is compared against strings such as "1".
    /// </summary>
    private async Task<object?> CopStatus(int serie) => await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_SERIE = @p0", serie);

    [Fact]
    public async Task EnvioColeta_sends_the_quotation_and_marks_it_sent()
    {
        await Stack.Sql("INSERT INTO COP VALUES (2, 200, NULL, NULL)");

        var (status, body) = await Post("EnvioColeta?idEmpresa=01", Pedido("2.200"));

        Assert.Equal(HttpStatusCode.OK, status);
        // A successful send comes back as a return of 1 followed by two more semicolon-separated
        // fields, the last one numeric.
        Assert.Matches(@"<return>1;[^;]+;\d+</return>", body.GetProperty("resultado").GetProperty("retorno").GetString());
        Assert.Equal("1", await CopStatus(2));

        // A company code with no configured account is refused with 400, and the detail names the
        // code.
        var (unknownCompany, error) = await Post("EnvioColeta?idEmpresa=XX", Pedido("2.200"));
        Assert.Equal(HttpStatusCode.BadRequest, unknownCompany);
        Assert.Contains("XX", error.GetProperty("detalhes")[0].GetString());
    }

    [Fact]
    public async Task RecebimentoColeta_imports_the_suppliers_answers()
    {
        await Stack.Sql("INSERT INTO COP VALUES (3, 300, '1', 'P300')");
        await Stack.Sql("INSERT INTO ICP VALUES (3, 300, 1, 10, 5, 1), (3, 300, 2, 20, 3, 1)");
        // Places the suppliers' answers for P300 where the marketplace process reads them, with
        // payment code 30 and a CNPJ not yet registered.
        Stack.WriteAnswers("P300", "3.300", "30", "22.222.222/0001-22");

        var (status, _) = await Post("RecebimentoColeta?idEmpresa=01&id=P300");

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("6", await CopStatus(3));
        // The unknown CNPJ is stored without punctuation and creates a supplier whose code starts
        // with "FB", flagged in EMP_OBS.
        var newSupplier = (string)(await Stack.Scalar("SELECT EMP_FNE_COD FROM EMP WHERE EMP_CGC = '22222222000122' AND EMP_OBS = 'IMPORTADO PELO BIONEXO'"))!;
        Assert.StartsWith("FB", newSupplier);
        Assert.Equal("BETA LTDA", await Stack.Scalar("SELECT FNE_NOME_FANTASIA FROM FNE WHERE FNE_COD = @p0", newSupplier));
        // The existing supplier F1 gets its minimum invoice set to 150 from the answers.
        Assert.Equal(150m, await Stack.Scalar("SELECT FNE_FATURA_MIN FROM FNE WHERE FNE_COD = 'F1'"));

        // One payment mapping gives the first installment's rule; several give "PC" and CPM rows.
        var fics = await Stack.Sql("SELECT FIC_FNE_COD, FIC_PRECO, FIC_QTDE_COTADA, FIC_PARC1_CRIT, FIC_PARC1_DIAS, FIC_NUM_PARCELAS FROM FIC WHERE FIC_COP_SERIE = 3 ORDER BY FIC_ICP_SEQ");
        Assert.Equal(new object?[] { "F1", 12.5m, 5m, "DD", 30m, 1m }, fics[0]);
        // With several installments the FIC row has no day count, because the days live in the CPM
        // rows.
        Assert.Equal(new object?[] { newSupplier, 2m, 3m, "PC", null, 2m }, fics[1]);
        var cpms = await Stack.Sql("SELECT CPM_QT_DIAS, CPM_PERC, CPM_VALOR, CPM_TIPO FROM CPM WHERE CPM_COP_SERIE = 3 AND CPM_FNE_COD = @p0 ORDER BY CPM_DTHR", newSupplier);
        // There are two installments of 50%, at 30 and 60 days; each value of 3 is half of price 2
        // times quantity 3.
        Assert.Equal([new object?[] { 30, 50m, 3m, "P" }, new object?[] { 60, 50m, 3m, "P" }], cpms);
    }

    [Fact]
    public async Task RecebimentoColeta_answers_the_marketplace_status_codes()
    {
        await Stack.Sql("INSERT INTO COP VALUES (4, 1, '1', 'P401'), (4, 2, '1', 'P402'), (4, 3, '1', 'P403')");
        // Account 02 uses a password the marketplace process was not started with.
        await Stack.Sql("INSERT INTO GCC VALUES ('02', 'N', 'comprador', 'senha-errada')");

        // 0: nothing new for the quotation.
        var (status, body) = await Post("RecebimentoColeta?idEmpresa=01&id=P401");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("Sem novas importações no Bionexo", body.GetProperty("resultado").GetProperty("obs")[0].GetString());
        // With nothing new, the quotation moves to status 5 and the reply is still 200, with the
        // reason in obs.
        Assert.Equal("5", await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_BIONEXO_PDC = 'P401'"));

        // -2: the account is refused.
        (status, _) = await Post("RecebimentoColeta?idEmpresa=02&id=P402");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal("7", await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_BIONEXO_PDC = 'P402'"));

        // A company without an account fails before the call, and the quotation is not left at 3.
        (status, _) = await Post("RecebimentoColeta?idEmpresa=XX&id=P403");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        // Status 7 is also set when the account lookup fails before any call, so the quotation is
        // not stuck at an in-progress status.
        Assert.Equal("7", await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_BIONEXO_PDC = 'P403'"));

        // -1: the marketplace could not process the request.
        await Stack.Sql("UPDATE COP SET COP_BIONEXO_STATUS = '1' WHERE COP_SERIE = 4");
        // The reply reader is taken from a scope because it is registered per scope. Calling
        // LerXml directly lets the test feed a -1 reply that the marketplace process does not
        // produce.
        using var scope = Stack.App.Services.CreateScope();
        var error = await Assert.ThrowsAsync<XmlBionexoException>(() =>
            scope.ServiceProvider.GetRequiredService<IRetornoWsService>().LerXml("P401", "<return>-1;2026-12-14 10:00:00;Layout inválido</return>"));
        // The reply text after the timestamp becomes the exception message.
        Assert.Contains("Layout inválido", error.Message);
        Assert.Equal("7", await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_BIONEXO_PDC = 'P401'"));
    }

    [Fact]
    public async Task RecebimentoColeta_splits_the_payment_into_installments_adding_up_to_100()
    {
        await Stack.Sql("INSERT INTO COP VALUES (7, 700, '1', 'P700')");
        await Stack.Sql("INSERT INTO ICP VALUES (7, 700, 1, 10, 5, 1)");
        Stack.WriteAnswers("P700", "7.700", "33", "22.222.222/0001-22");

        await Post("RecebimentoColeta?idEmpresa=01&id=P700");

        var percs = await Stack.Sql("SELECT CPM_PERC FROM CPM WHERE CPM_COP_SERIE = 7 AND CPM_FNE_COD = 'F1' ORDER BY CPM_DTHR");
        // Splitting 100% three ways gives 33.33..., so two installments get 33 and the last gets
        // 34, and the percentages add up to exactly 100.
        Assert.Equal([33m, 33m, 34m], percs.Select(row => (decimal)row[0]!));
    }

    [Fact]
    public async Task RecebimentoColeta_skips_quotations_in_progress_and_unmapped_payments()
    {
        // The test treats statuses 3 and 4 as quotations in progress; for those the call reports
        // processandoCotacao instead of importing.
        await Stack.Sql("INSERT INTO COP VALUES (5, 3, '3', 'P503'), (5, 4, '4', 'P504'), (5, 5, '1', 'P505')");
        foreach (var pdc in new[] { "P503", "P504" })
        {
            var (_, inProgress) = await Post($"RecebimentoColeta?idEmpresa=01&id={pdc}");
            Assert.True(inProgress.GetProperty("resultado").GetProperty("processandoCotacao").GetBoolean());
        }

        // A payment method with no BIO_MAP row leaves its item out and the quotation at 7.
        await Stack.Sql("INSERT INTO ICP VALUES (5, 5, 1, 10, 5, 1), (5, 5, 2, 20, 3, 1)");
        Stack.WriteAnswers("P505", "5.5", "77", "33.333.333/0001-33");
        var (status, body) = await Post("RecebimentoColeta?idEmpresa=01&id=P505");

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("BioMap", body.GetProperty("resultado").GetProperty("obs")[0].GetString());
        Assert.Equal("7", await Stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_SERIE = 5 AND COP_NUM = 5"));
        // Only one FIC row is written for the two items, because the item answered with the
        // unmapped payment is left out.
        Assert.Equal(1, await Stack.Scalar("SELECT COUNT(*) FROM FIC WHERE FIC_COP_SERIE = 5"));
    }
}

public class PollingTests
{
    [Fact]
    public async Task Polling_imports_the_oldest_answers_and_logs_the_reply()
    {
        // polling: true switches on AtivaServicoBuscaSemId. The before callback seeds the
        // quotation before the API starts, so the first polling pass already finds it.
        await using var stack = await Stack.Start(polling: true, before: async s =>
        {
            await s.Sql("INSERT INTO COP VALUES (6, 600, '1', 'P600')");
            await s.Sql("INSERT INTO ICP VALUES (6, 600, 1, 10, 5, 1), (6, 600, 2, 20, 3, 1)");
            s.WriteAnswers("P600", "6.600", "30", "22.222.222/0001-22");
        });

        List<object?[]> logs = [];
        // Waits up to 100 rounds of 200 ms, about 20 seconds, for the log row that the polling
        // pass writes for account 01.
        for (var i = 0; i < 100 && logs.Count == 0; i++)
        {
            await Task.Delay(200);
            // Each log row points at the stored reply XML through LWL_NWA_ID_RETORNO.
            logs = await stack.Sql("SELECT n.NWA_XML FROM LWL l JOIN NWA n ON n.NWA_ID = l.LWL_NWA_ID_RETORNO WHERE l.LWL_MSG = 'GCC: 01'");
        }

        Assert.Contains("<return>1;", (string)logs.Single()[0]!);
        Assert.Equal("6", await stack.Scalar("SELECT COP_BIONEXO_STATUS FROM COP WHERE COP_SERIE = 6"));
    }
}
