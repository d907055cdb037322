/*
 * Maps a CNT row, keyed jointly by type and series, whose nullable number CntRepository reads and
 * advances as a counter.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model;

[Table("CNT")]
[PrimaryKey(nameof(CntTipo), nameof(CntSerie))]
public class Cnt
{
    [Column("CNT_TIPO")]
    public string CntTipo { get; set; } = null!;
    
    [Column("CNT_SERIE")]
    public short CntSerie { get; set; }
    
    [Column("CNT_NUM")]
    public int? CntNum { get; set; }
}
