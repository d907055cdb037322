/*
 * Maps table EMP keyed by the integer EmpCod; every other column is a nullable string except
 * EmpFisJur, whose null! initializer only silences the nullable warning until EF fills it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("EMP")]
[PrimaryKey(nameof(EmpCod))]
public class Emp
{
    [Column("EMP_COD")]
    public int EmpCod { get; set; }

    [Column("EMP_FNE_COD")]
    public string? EmpFneCod { get; set; }

    [Column("EMP_CGC")]
    public string? EmpCgc { get; set; }

    [Column("EMP_RAZ_SOC")]
    public string? EmpRazSoc { get; set; }

    [Column("EMP_NOME_FANTASIA")]
    public string? EmpNomeFantasia { get; set; }

    [Column("EMP_STATUS")]
    public string? EmpStatus { get; set; }

    [Column("EMP_OBS")]
    public string? EmpObs { get; set; }

    [Column("EMP_FIS_JUR")]
    public string EmpFisJur { get; set; } = null!;
}
