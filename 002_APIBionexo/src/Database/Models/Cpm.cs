/*
 * Maps table CPM with a four-column key, so one serie and number pair can hold many rows that
 * differ by FneCod or CpmDthr.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("CPM")]
[PrimaryKey(nameof(CpmCopSerie), nameof(CpmCopNum), nameof(CpmFneCod), nameof(CpmDthr))]
public class Cpm
{
    [Column("CPM_COP_SERIE")]
    public int CpmCopSerie { get; set; }

    [Column("CPM_COP_NUM")]
    public int CpmCopNum { get; set; }

    [Column("CPM_FNE_COD")]
    public string CpmFneCod { get; set; } = null!;

    [Column("CPM_DTHR")]
    public DateTime CpmDthr { get; set; }

    [Column("CPM_QT_DIAS")]
    public int CpmQtDias { get; set; }

    [Column("CPM_TIPO_DIAS_DATA")]
    public string CpmTipoDiasData { get; set; } = null!;

    /// <summary>
    /// Precision(20, 10) allows ten digits before and ten after the decimal point, so the largest
    /// storable value is 9999999999.9999999999.
    /// </summary>
    [Column("CPM_PERC")]
    [Precision(20, 10)]
    public decimal CpmPerc { get; set; }

    [Column("CPM_VALOR")]
    [Precision(20, 10)]
    public decimal CpmValor { get; set; }

    [Column("CPM_TIPO")]
    public string CpmTipo { get; set; } = null!;
}
