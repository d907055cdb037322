/*
 * Maps table MAT keyed by MatCod. MatRepository returns rows only when MatDelLogica equals
 * BooleanChar.False, and looks them up by MatCod or by the required MatCodBionexo.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("MAT")]
[PrimaryKey(nameof(MatCod))]
public class Mat
{
    [Column("MAT_COD")]
    public int MatCod { get; set; }

    [Column("MAT_DEL_LOGICA")]
    public string MatDelLogica { get; set; } = null!;

    [Column("MAT_SMK_COD")]
    public string? MatSmkCod { get; set; }

    /// <summary>
    /// Four decimals are kept, so a factor of 2.5 is stored as 2.5000.
    /// </summary>
    [Column("MAT_FAT_CONV_S_V")]
    [Precision(10, 4)]
    public decimal MatFatConvSV { get; set; }

    [Column("MAT_IND_CONSIGNADO")]
    public string MatIndConsignado { get; set; } = null!;

    [Column("MAT_COD_SIASG")]
    public string MatCodSiasg { get; set; } = null!;

    [Column("MAT_COD_BIONEXO")]
    public string MatCodBionexo { get; set; } = null!;

    [Column("MAT_BIONEXO_UND_ENT")]
    public string? MatBionexoUndEnt { get; set; }
}
