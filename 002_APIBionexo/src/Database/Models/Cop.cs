/*
 * Maps table COP, keyed by the CopSerie and CopNum pair, with two nullable string columns named
 * for Bionexo status and PDC.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("COP")]
[PrimaryKey(nameof(CopSerie), nameof(CopNum))]
public class Cop
{
    [Column("COP_SERIE")]
    public int CopSerie { get; set; }

    [Column("COP_NUM")]
    public int CopNum { get; set; }

    [Column("COP_BIONEXO_STATUS")]
    public string? CopBionexoStatus { get; set; }

    [Column("COP_BIONEXO_PDC")]
    public string? CopBionexoPdc { get; set; }
}
