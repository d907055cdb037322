/*
 * Maps table FIC, one row per combination of serie, number, FneCod and FicIcpSeq. No navigation
 * properties are declared, so links to other tables exist only as plain columns and have to be
 * written into queries. Most numeric columns are nullable decimals whose Precision attributes fix
 * the SQL type. Several string columns are named for Bionexo and Sintese identifiers.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("FIC")]
[PrimaryKey(nameof(FicCopSerie), nameof(FicCopNum), nameof(FicFneCod), nameof(FicIcpSeq))]
public class Fic
{
    [Column("FIC_COP_SERIE")]
    public int FicCopSerie { get; set; }

    [Column("FIC_COP_NUM")]
    public int FicCopNum { get; set; }

    [Column("FIC_MAT_COD")]
    public int FicMatCod { get; set; }

    [Column("FIC_FNE_COD")]
    public string FicFneCod { get; set; } = null!;

    /// <summary>
    /// Precision(20, 10) keeps ten fractional digits, so a price such as 12.3456789012 fits as long
    /// as its integer part stays within ten digits.
    /// </summary>
    [Column("FIC_PRECO")]
    [Precision(20, 10)]
    public decimal? FicPreco { get; set; }

    /// <summary>
    /// Precision(7, 0) holds whole numbers only, up to 9999999. Unlike the other day and count
    /// columns this one is not nullable, so a NULL in the database cannot be materialized into it.
    /// </summary>
    [Column("FIC_PRAZO_ENTREGA")]
    [Precision(7, 0)]
    public decimal FicPrazoEntrega { get; set; }

    [Column("FIC_QTDE_COTADA")]
    [Precision(20, 10)]
    public decimal? FicQtdeCotada { get; set; }

    [Column("FIC_NUM_PARCELAS")]
    [Precision(7, 0)]
    public decimal? FicNumParcelas { get; set; }

    [Column("FIC_PARC1_CRIT")]
    public string? FicParc1Crit { get; set; }

    [Column("FIC_PARC1_DIAS")]
    [Precision(7, 0)]
    public decimal? FicParc1Dias { get; set; }

    /// <summary>
    /// Precision(23, 3) keeps only three decimals, fewer than the ten kept by the other quantity
    /// columns.
    /// </summary>
    [Column("FIC_QTD_REG_COMPRA")]
    [Precision(23, 3)]
    public decimal? FicQtdRegCompra { get; set; }

    [Column("FIC_QTDE_PENDENTE")]
    [Precision(20, 10)]
    public decimal? FicQtdePendente { get; set; }

    [Column("FIC_FRETE")]
    public string? FicFrete { get; set; }

    [Column("FIC_OBS")]
    public string? FicObs { get; set; }

    [Column("FIC_FATOR_CONV")]
    [Precision(10, 0)]
    public decimal? FicFatorConv { get; set; }

    [Column("FIC_VALID_PROP")]
    public DateTime? FicValidProp { get; set; }

    [Column("FIC_AFT_SERIE")]
    public int? FicAftSerie { get; set; }

    [Column("FIC_AFT_NUM")]
    public int? FicAftNum { get; set; }

    [Column("FIC_DT_PREV_ENTREGA")]
    public DateTime? FicDtPrevEntrega { get; set; }

    [Column("FIC_ICP_SEQ")]
    public int FicIcpSeq { get; set; }

    [Column("FIC_DEL_LOGICA")]
    public string? FicDelLogica { get; set; }

    [Column("FIC_REV_FNE_TRANSP")]
    public string? FicRevFneTransp { get; set; }

    [Column("FIC_OBS_AF")]
    public string? FicObsAf { get; set; }

    [Column("FIC_BIONEXO_ID_ARTIGO")]
    public string? FicBionexoIdArtigo { get; set; }

    [Column("FIC_BIONEXO_PDC")]
    public string? FicBionexoPdc { get; set; }

    [Column("FIC_SERV_CPG_SERIE")]
    public int? FicServCpgSerie { get; set; }

    [Column("FIC_SERV_CPG_NUM")]
    public int? FicServCpgNum { get; set; }

    [Column("FIC_SINTESE_MARCA")]
    public string? FicSinteseMarca { get; set; }

    [Column("FIC_SINTESE_QT_EMB")]
    [Precision(18, 0)]
    public decimal? FicSinteseQtEmb { get; set; }

    [Column("FIC_SINTESE_CD_COTACAO")]
    public string? FicSinteseCdCotacao { get; set; }

    /// <summary>
    /// FicId is not part of the key, so a lookup by FicId cannot use Find and must filter instead.
    /// </summary>
    [Column("FIC_ID")]
    public int FicId { get; set; }

    [Column("FIC_SINTESE_CD_OFERTA")]
    public string? FicSinteseCdOferta { get; set; }

    [Column("FIC_SINTESE_CD_OC")]
    public string? FicSinteseCdOc { get; set; }

    [Column("FIC_DTHR_COTACAO")]
    public DateTime? FicDthrCotacao { get; set; }

    [Column("FIC_USR_LOGIN_COTACAO")]
    public string? FicUsrLoginCotacao { get; set; }
}
