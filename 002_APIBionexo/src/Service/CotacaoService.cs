/*
 * Imports one quoted item from a Bionexo return into the purchasing tables. It resolves the
 * supplier, loads or builds the quote row (Fic) for the matching collection item, fills in price,
 * quantity, delivery and payment data, and saves it. When the quotation and supplier have no
 * installments yet, it also creates them from the payment-form mappings and stamps that supplier's
 * quote rows with the installment count. Data problems become observations on the response with a
 * false result, and other errors are rethrown as OperacaoException.
 */
using System.Globalization;
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Exceptions;
using APIBionexo.Model;
using APIBionexo.ModelXml.Retorno;
using APIBionexo.Service.Interface;
using APIUtils.Constants;
using APIUtils.Exceptions;

namespace APIBionexo.Service
{
    public class CotacaoService(IIniBionexoService searchIniValuesService,
                       IFornecedorBionexoService fornecedorBionexoService,
                       IMatRepository matRepository,
                       IIcpRepository icpRepository,
                       IBioMapRepository bioMapRepository,
                       IFicRepository ficRepository,
                       ICpmRepository cpmRepository) : ICotacaoService
    {
        private readonly IIniBionexoService _searchIniValuesService = searchIniValuesService;
        private readonly IFornecedorBionexoService _fornecedorBionexoService = fornecedorBionexoService;
        private readonly IMatRepository _matRepository = matRepository;
        private readonly IIcpRepository _icpRepository = icpRepository;
        private readonly IBioMapRepository _bioMapRepository = bioMapRepository;
        private readonly IFicRepository _ficRepository = ficRepository;
        private readonly ICpmRepository _cpmRepository = cpmRepository;
        /// <summary>
        /// These fields hold the current import's state. ImportarCotacao sets them before calling
        /// the helpers, which read them, and BuscaFic sets insereFic.
        /// </summary>
        private int copSerie;
        private int copNum;
        private string idFornecedor = string.Empty;
        private string infoPedido = string.Empty;
        private bool insereFic;
        private BionexoResponse _response = null!;

        public async Task<bool> ImportarCotacao(BionexoResponse response, Item item, Fornecedor fornecedor, Cabecalho cabecalho, Resposta resposta)
        {
            try
            {
                _response = response;

                // Requisicao holds series and number separated by a dot, so "12.345" gives
                // copSerie 12 and copNum 345. A value with no dot, or with non-numbers, throws and
                // is rethrown as OperacaoException.
                var arrayCopPedido = cabecalho.Requisicao.Split('.');

                copSerie = int.Parse(arrayCopPedido[0]);
                copNum = int.Parse(arrayCopPedido[1]);

                infoPedido = "Pedido: " + cabecalho.Requisicao + " / " + "Código: " + item.CodProduto;

                idFornecedor = await _fornecedorBionexoService.AtualizaFaturamentoMinimoFornecedor(_response, infoPedido, fornecedor);

                // An empty supplier id makes the import return false before anything is saved.
                if (string.IsNullOrEmpty(idFornecedor))
                {
                    return false;
                }

                var fic = await BuscaFic(item, resposta);

                if (fic == null)
                {
                    return false;
                }

                fic.FicBionexoPdc = cabecalho.PDC;
                fic.FicPrazoEntrega = decimal.Parse(fornecedor.PrazoEntrega);
                fic.FicFrete = fornecedor.Frete;
                fic.FicValidProp = DateTime.Parse(fornecedor.ValidadeProposta, new CultureInfo("pt-br"));
                fic.FicUsrLoginCotacao = "ALNORA";

                if (!string.IsNullOrEmpty(fornecedor.IdFormaPagamento?.Trim()))
                {
                    fic.FicObsAf = "Forma Pgto (" + fornecedor.IdFormaPagamento + ") / ";
                }

                List<BioMap>? bioMaps = await _bioMapRepository.GetByFormaPagamento(fornecedor.IdFormaPagamento);

                // With no mapping, XmlBionexoException is thrown, and the catch below turns it
                // into an observation and false. One mapping sets the single installment's days
                // and criterion. Several mappings set the criterion "PC" and leave the split to
                // GerarCpm.
                switch (bioMaps.Count)
                {
                    case 0:
                        throw new XmlBionexoException(string.Format(Properties.Resources.BioMapNaoEncontrado, infoPedido, fornecedor.IdFormaPagamento));
                    case 1:
                        fic.FicParc1Dias = Convert.ToInt32(bioMaps[0].BioMapQtd);
                        fic.FicParc1Crit = bioMaps[0].BioMapTipo;
                        break;
                    default:
                        fic.FicParc1Crit = "PC";
                        break;
                }

                if (insereFic)
                {
                    _ficRepository.Add(fic);
                }
                else
                {
                    _ficRepository.Update(fic);
                }

                // The quote row is committed before the installments, so a later
                // XmlBionexoException from GerarCpm leaves it saved while the method returns
                // false.
                await _ficRepository.Commit();

                List<Cpm>? cpms = await _cpmRepository.GetByCopAndFornecedor(copSerie, copNum, idFornecedor);

                // Installments are generated only when none exist for this quotation and supplier,
                // and existing rows are left as they are.
                if (cpms.Count == 0)
                {
                    GerarCpm(bioMaps);

                    if (bioMaps.Count > 0)
                    {
                        List<Fic>? fics = await _ficRepository.GetListaByCopAndFornecedor(copSerie, copNum, idFornecedor);

                        // Every quote row of this quotation and supplier gets the installment
                        // count, not just the current one.
                        foreach (Fic ficItem in fics)
                        {
                            ficItem.FicNumParcelas = bioMaps.Count;
                            _ficRepository.Update(ficItem);
                        }
                    }
                }

                await _cpmRepository.Commit();
                return true;
            }
            catch(XmlBionexoException xmlEx)
            {
                // Only XmlBionexoException becomes an observation; anything else is wrapped with
                // the order info and rethrown.
                _response?.Obs.Add(infoPedido + ": " + xmlEx.Message);
                return false;
            }
            catch (Exception ex)
            {
                throw new OperacaoException("Erro " + infoPedido + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Creates one Cpm per mapping when there are two or more, and with a single mapping only
        /// records an observation. Each share is 1/n rounded to two places with Math.Round's
        /// default to-even rounding, times 100. So n=3 gives 33, 33 and 34, and n=8 gives seven
        /// shares of 12 and a last of 16.
        /// </summary>
        private void GerarCpm(List<BioMap> bioMaps)
        {
            decimal percValor = Math.Round(1m / bioMaps.Count, 2) * 100;
            // Due dates accumulate, because each mapping's days are added to the previous
            // installment's date. Mappings of 30 and 30 days give now+30 and now+60 days.
            DateTime cpmDthr = DateTime.Now;
            if (bioMaps.Count > 1)
            {
                foreach (BioMap bioMapItem in bioMaps)
                {
                    string cpmTipo = ObterCodigoPagamento(bioMapItem.BioMapTipo);
                    if (string.IsNullOrEmpty(cpmTipo))
                    {
                        // An unmapped payment type aborts the whole import, and installments
                        // already added in this loop are not committed by this method.
                        throw new XmlBionexoException(string.Format(Properties.Resources.CodigoPagamentoNaoEncontrado, infoPedido));
                    }
                    var cpmQtDias = Convert.ToInt32(bioMapItem.BioMapQtd);
                    cpmDthr = cpmDthr.AddDays(cpmQtDias);
                    // Rebuilding the value drops the DateTimeKind and the sub-second part.
                    cpmDthr = new DateTime(cpmDthr.Year, cpmDthr.Month, cpmDthr.Day, cpmDthr.Hour, cpmDthr.Minute, cpmDthr.Second, DateTimeKind.Unspecified);

                    Cpm newCpm = new()
                    {
                        CpmCopSerie = copSerie,
                        CpmCopNum = copNum,
                        CpmFneCod = idFornecedor,
                        CpmDthr = cpmDthr,
                        CpmQtDias = cpmQtDias,
                        CpmTipoDiasData = "Q",
                        // The last installment takes what the rounding leaves, so they add up to 100%.
                        CpmPerc = bioMapItem == bioMaps[^1] ? 100 - percValor * (bioMaps.Count - 1) : percValor,
                        CpmValor = 0,
                        CpmTipo = cpmTipo
                    };

                    _cpmRepository.Add(newCpm);
                }
            }
            else
            {
                _response?.Obs.Add(infoPedido + ": " + Properties.Resources.ErroParcelaUnica);
            }
        }

        /// <summary>
        /// Loads or creates the Fic for this item and fills it from the quoted answer. It returns
        /// null, with an observation, when the material or the collection item is missing, and sets
        /// insereFic so ImportarCotacao knows whether to add or update.
        /// </summary>
        private async Task<Fic?> BuscaFic(Item item, Resposta resposta)
        {
            var strQtdeCotada = item.Quantidade;

            // Only the integer part is kept, so "12.000" becomes "12" and then 12.
            if (item.Quantidade.Contains('.'))
            {
                strQtdeCotada = item.Quantidade.Substring(0, item.Quantidade.IndexOf('.'));
            }

            decimal qtdeCotada = int.Parse(strQtdeCotada);
            decimal precoCotado = decimal.Parse(resposta.PrecoUnitario);
            // A positive price is divided by 10000 after parsing with the current culture, so
            // "125000" becomes 12.5.
            if (precoCotado > 0)
            {
                precoCotado /= 10000;
            }

            var material = await _matRepository.GetByCodBionexo(item.CodProduto);

            if (material != null)
            {
                // With a conversion factor and MatBionexoUndEnt "N", the quantity is divided by
                // the factor and the price multiplied by it. With factor 6, 12 units at 12.5
                // become 2 at 75.
                if(material.MatFatConvSV > 0 && material.MatBionexoUndEnt == "N")
                {
                    qtdeCotada /= material.MatFatConvSV;
                    precoCotado *= material.MatFatConvSV;
                }
            }
            else
            {
                // As a fallback, the Bionexo code is used as the material key with no unit
                // conversion, and a non-numeric code throws.
                material = await _matRepository.GetByKey(int.Parse(item.CodProduto));
            }

            if (material == null)
            {
                _response?.Obs.Add(infoPedido + ": " + Properties.Resources.MaterialNaoEncontrado);
                return null;
            }

            var icp = await _icpRepository.GetByCopAndMaterial(copSerie, copNum, material.MatCod);

            if (icp == null)
            {
                _response?.Obs.Add(infoPedido + ": " + Properties.Resources.ColetaNaoEncontrada);
                return null;
            }

            // A different quantity is only reported, and the import goes on with the quoted value.
            if (icp.IcpQuant != qtdeCotada)
            {
                _response?.Obs.Add(infoPedido + ": " + string.Format(Properties.Resources.QtdeCotadaDiferenteImportada, material.MatCod, icp.IcpQuant, qtdeCotada));
            }

            insereFic = false;
            var fic = await _ficRepository.GetByKey(copSerie, copNum, idFornecedor.Trim(), icp.IcpSeq);
            if (fic == null)
            {
                insereFic = true;
                fic = new Fic
                {
                    FicCopSerie = copSerie,
                    FicCopNum = copNum,
                    FicFneCod = idFornecedor.Trim(),
                    FicIcpSeq = icp.IcpSeq,
                    FicId = 0,
                    FicMatCod = icp.IcpMatCod,
                    FicFatorConv = icp.IcpFatorConv,
                    FicDelLogica = BooleanChar.False
                };
            }


            fic.FicQtdeCotada = qtdeCotada;
            fic.FicPreco = precoCotado;
            fic.FicObs = resposta.Embalagem + "/" + resposta.Fabricante;
            fic.FicObs = fic.FicObs.Length > 250 ? fic.FicObs[..250] : fic.FicObs;
            fic.FicBionexoIdArtigo = item.IdArtigo;
            fic.FicSinteseCdCotacao = string.Empty;
            fic.FicSinteseMarca = string.Empty;
            fic.FicSinteseQtEmb = 0;
            fic.FicSinteseCdOferta = string.Empty;

            // These two use the unconverted integer quantity, not qtdeCotada after the factor.
            fic.FicQtdRegCompra = int.Parse(strQtdeCotada);
            fic.FicQtdePendente = int.Parse(strQtdeCotada);

            fic.FicSinteseCdOc = await _searchIniValuesService.GetOrdemCompra();
            fic.FicDthrCotacao = DateTime.Now;
            fic.FicDtPrevEntrega = null;

            return fic;
        }

        /// <summary>
        /// Maps a Bionexo payment type to the local code. Any other type returns an empty string,
        /// which GerarCpm rejects.
        /// </summary>
        private static string ObterCodigoPagamento(string codPagamento) => codPagamento switch
        {
            "DD" or "PC" => "P",
            "DA" => "F",
            "CE" => "E",
            "AT" => "A",
            _ => "",
        };
    }
}
