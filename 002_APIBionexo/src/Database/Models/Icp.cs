/*
 * Maps table ICP keyed by serie, number and IcpSeq, so the key does not make IcpMatCod unique
 * within a serie and number pair; IcpQuant keeps ten decimals, while IcpFatorConv holds whole
 * numbers only.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("ICP")]
[PrimaryKey(nameof(IcpCopSerie), nameof(IcpCopNum), nameof(IcpSeq))]
public class Icp
{
    [Column("ICP_COP_SERIE")]
    public int IcpCopSerie { get; set; }

    [Column("ICP_COP_NUM")]
    public int IcpCopNum { get; set; }

    [Column("ICP_SEQ")]
    public int IcpSeq { get; set; }

    [Column("ICP_MAT_COD")]
    public int IcpMatCod { get; set; }

    [Column("ICP_QUANT")]
    [Precision(20, 10)]
    public decimal? IcpQuant { get; set; }

    [Column("ICP_FATOR_CONV")]
    [Precision(8, 0)]
    public decimal? IcpFatorConv { get; set; }
}
