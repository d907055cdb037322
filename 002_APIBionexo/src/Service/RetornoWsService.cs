/*
 * Parses the web service answer and imports each quoted item. LerXml pulls the return tag out of
 * the raw answer, reads its status, date and payload, and sets the Cop status for the error and
 * no-news cases. Otherwise it decodes the payload into Respostas and passes it to PercorreItens.
 * PercorreItens imports each item through ICotacaoService and then spreads each supplier's total
 * over its Cpm rows. The single BionexoResponse field is filled by both methods and by
 * ImportarCotacao, and it is what LerXml returns.
 */
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using APIBionexo.Database.DTO;
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Exceptions;
using APIBionexo.Model;
using APIBionexo.ModelXml.Retorno;
using APIBionexo.Properties;
using APIBionexo.Service.Interface;
using APIBionexo.Util;
using System.Web;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="IRetornoWsService" />
    public class RetornoWsService(ICotacaoService cotacaoBionexoService, IFicRepository ficRepository, ICpmRepository cpmRepository, IStatusService statusService) : IRetornoWsService
    {
        private readonly BionexoResponse response = new();

        /// <inheritdoc />
        public async Task<BionexoResponse> LerXml(string id, string retornoWs)
        {
            Match xmlMatch = RegexUtils.ReturnTagRegex(retornoWs);
            // When the tag is not found, Retorno becomes an empty string and the response is
            // returned with no status change.
            response.Retorno = xmlMatch.ToString();
            if (xmlMatch.Success)
            {
                string xmlTag = xmlMatch.Groups[1].Value.Trim();
                // The split makes at most three parts, so any further semicolons stay in the
                // payload: "1;d;a;b" gives status 1, date "d" and payload "a;b".
                string[] result = xmlTag.Split(";", 3);
                if (result.Length == 0)
                {
                    throw new XmlBionexoException(string.Format(Resources.ValorNaoEncontrado, "Status"));
                }
                int status = int.Parse(result[0].Trim());
                // The date is only checked for presence and is then discarded.
                _ = result.Length > 1 ? result[1].Trim() : throw new XmlBionexoException(string.Format(Resources.ValorNaoEncontrado, "Data"));
                string retorno = result.Length > 2 ? result[2].Trim() : throw new XmlBionexoException(string.Format(Resources.ValorNaoEncontrado, "Retorno"));

                bool haNovasCotacoes = true;
                switch (status)
                {
                    case (int)EnumBionexo.Status.ErroProcessamento:
                        await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoErro);
                        throw new XmlBionexoException(string.Format(Resources.ErroProcessarXmlRetornoBionexo, retorno));
                    case (int)EnumBionexo.Status.ErroRetorno:
                        await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoErro);
                        throw new XmlBionexoException(string.Format(Resources.ErroRetornoWsBionexo, retorno));
                    case (int)EnumBionexo.Status.SemNovasCotacoes:
                        await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoSemItens);
                        response.Obs.Add(Resources.SemNovasImportacoes);
                        // ContinuaRequisicao set to false tells the caller there is nothing more
                        // to fetch, and no XML is parsed.
                        response.ContinuaRequisicao = false;
                        haNovasCotacoes = false;
                        break;
                }
                if (haNovasCotacoes)
                {
                    try
                    {
                        XmlSerializer xmlSerializer = new(typeof(Respostas));
                        // The payload is HTML-decoded first, so entities such as &lt; become
                        // markup before deserializing.
                        retorno = HttpUtility.HtmlDecode(retorno);
                        using TextReader xmlReader = new StringReader(retorno);

                        Respostas? respostas = xmlSerializer.Deserialize(xmlReader) as Respostas;
                        await PercorreItens(respostas);
                    }
                    catch (InvalidOperationException)
                    {
                        // XmlSerializer reports malformed XML as InvalidOperationException. In
                        // both catches the Cpm repository is cleared and the Cop is marked as
                        // error before rethrowing. Any OperacaoException from PercorreItens ends
                        // up wrapped in XmlBionexoException, which keeps its message.
                        cpmRepository.Clear();
                        await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoErro);
                        throw new InvalidOperationException(Resources.DeserializacaoNaoCompletada);
                    }
                    catch (Exception e)
                    {
                        cpmRepository.Clear();
                        await statusService.AtualizaByPdc(id, EnumBionexo.StatusImportacaoErro);
                        throw new XmlBionexoException(string.Format(Resources.ErroRetornoWsBionexo, e.Message));
                    }
                }
            }
            return response;
        }

        private async Task PercorreItens(Respostas? respostas)
        {
            if (respostas == null || respostas.Itens == null || respostas.Itens.Item == null || respostas.Itens.Item.Count == 0)
            {
                throw new XmlBionexoException(Resources.SemItensParaImportar);
            }
            // Requisicao holds the serie and number joined by a dot, so "12.345" gives serie 12
            // and number 345. Text with no dot fails on the second index.
            string[]? idParts = respostas.Cabecalho?.Requisicao.Split('.');
            if (idParts == null)
            {
                throw new XmlBionexoException(Resources.SemItensParaImportar);
            }
            int copSerie = int.Parse(idParts[0].Trim());
            int copNum = int.Parse(idParts[1].Trim());
            await statusService.AtualizaStatusCopByKey(copSerie, copNum, EnumBionexo.StatusImportacaoProcessando);

            bool retorno = true;
            string erro = string.Empty;
            foreach (Item item in respostas.Itens.Item)
            {
                // Items without a Resposta, or whose CNPJ has no supplier entry, are skipped
                // without failing the import. The latter case leaves a note in Obs.
                if (item == null || item.Resposta == null)
                {
                    continue;
                }
                string infoPedido = "Pedido: " + respostas.Cabecalho?.Requisicao + " / Código: " + item.CodProduto;

                Fornecedor? fornecedor = GetFornecedor(respostas, item.Resposta.CNPJ);
                if (fornecedor == null)
                {
                    response.Obs.Add(infoPedido + ": " + string.Format(Resources.FornecedorNaoEncontrado, item.Resposta.CNPJ));
                    continue;
                }
                if (respostas.Cabecalho == null)
                {
                    return;
                }
                bool importado;
                try
                {
                    // A false result or an OperacaoException marks the whole Cop as error at the
                    // end, but the loop goes on with the next item. Only the last exception
                    // message is kept, and it is rethrown after the status update.
                    importado = await cotacaoBionexoService.ImportarCotacao(response, item, fornecedor, respostas.Cabecalho, item.Resposta);
                    if (!importado)
                    {
                        retorno = false;
                    }
                }
                catch (OperacaoException e)
                {
                    erro = e.Message;
                    retorno = false;
                    continue;
                }

                // After each imported item, the totals are read again for the whole Cop. Each
                // supplier's total is split evenly over its Cpm rows and rounded to 10 places, so
                // a total of 90 over 3 rows gives 30 each. A supplier with no rows never enters
                // the inner loop, so there is no division by zero.
                List<FicValorPorFneCodDto> valores = await ficRepository.GetValoresPorFornecedorByCop(copSerie, copNum);
                foreach (FicValorPorFneCodDto f in valores)
                {
                    List<Cpm> cpms = await cpmRepository.GetByCopAndFornecedor(copSerie, copNum, f.FneCod);
                    foreach (Cpm cpm in cpms)
                    {
                        cpm.CpmValor = decimal.Round(Convert.ToDecimal(f.Valor / cpms.Count), 10);
                        cpmRepository.Update(cpm);
                    }
                    await cpmRepository.Commit();
                }
            }
            await AtualizaStatusCop(copSerie, copNum, retorno);
            if (!string.IsNullOrEmpty(erro))
            {
                throw new OperacaoException(erro);
            }
        }

        private async Task AtualizaStatusCop(int serie, int num, bool retorno)
        {
            string status = retorno ? EnumBionexo.StatusImportacaoSucesso : EnumBionexo.StatusImportacaoErro;
            await statusService.AtualizaStatusCopByKey(serie, num, status);
        }

        private static Fornecedor? GetFornecedor(Respostas respostas, string cnpj)
        {
            Fornecedores? fornecedores = respostas.Fornecedores;
            // Returns the first supplier whose CNPJ equals the given text exactly, or null when
            // there is no supplier list.
            return fornecedores?.Fornecedor.FirstOrDefault(f => f.CNPJ == cnpj);
        }
    }
}
