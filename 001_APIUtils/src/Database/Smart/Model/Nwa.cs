/*
 * Maps one NWA row, keyed by NWA_ID, with an optional description and XML text.
 */
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("NWA")]
    [PrimaryKey(nameof(NwaId))]
    public class Nwa
    {
        [Column("NWA_ID")]
        public int NwaId { get; set; }

        [Column("NWA_DESCRICAO")]
        public string? NwaDescricao { get; set; }

        [Column("NWA_XML")]
        public string? NwaXml { get; set; }
    }
}
