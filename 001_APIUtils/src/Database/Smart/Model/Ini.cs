/*
 * Maps one INI row, keyed jointly by INI_ING_COD and INI_COD; its value may be null.
 */
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("INI")]
    [PrimaryKey(nameof(IniIngCod), nameof(IniCod))]
    public class Ini
    {
        [Column("INI_ING_COD")]
        public string IniIngCod { get; set; } = null!;

        [Column("INI_COD")]
        public string IniCod { get; set; } = null!;

        [Column("INI_VALOR")]
        public string? IniValor { get; set; }
    }
}
