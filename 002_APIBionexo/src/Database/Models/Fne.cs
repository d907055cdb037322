/*
 * Maps table FNE keyed by the string FneCod; FneTipo is required, and FneFaturaMin uses
 * Precision(12, 2), which holds up to ten integer digits and two decimals, such as 1500.00.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("FNE")]
[PrimaryKey(nameof(FneCod))]
public class Fne
{
    [Column("FNE_COD")]
    public string FneCod { get; set; } = null!;

    [Column("FNE_NOME_FANTASIA")]
    public string? FneNomeFantasia { get; set; }

    [Column("FNE_STATUS")]
    public string? FneStatus { get; set; }

    [Column("FNE_TIPO")]
    public string FneTipo { get; set; } = null!;

    [Column("FNE_DEL_LOGICA")]
    public string? FneDelLogica { get; set; }

    [Column("FNE_FATURA_MIN")]
    [Precision(12, 2)]
    public decimal? FneFaturaMin { get; set; }
}
