/*
 * Maps table GCC keyed by GccCod; GccRepository.GetAllBionexo reads only rows whose Bionexo user
 * and password columns are both non-empty.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("GCC")]
[PrimaryKey(nameof(GccCod))]
public class Gcc
{
    [Column("GCC_COD")]
    public string GccCod { get; set; } = null!;

    [Column("GCC_DEL_LOGICA")]
    public string GccDelLogica { get; set; } = null!;

    [Column("GCC_BIONEXO_USER")]
    public string? GccBionexoUser { get; set; }

    [Column("GCC_BIONEXO_PASSWORD")]
    public string? GccBionexoPassword { get; set; }
}
