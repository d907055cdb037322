/*
 * Maps one GRW row, keyed by the GRW_GUID string, with GrwStatus naming its Active code.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("GRW")]
    [PrimaryKey(nameof(GrwGuid))]
    public class Grw
    {
        [Column("GRW_GUID")]
        public string GrwGuid { get; set; } = null!;

        [Column("GRW_STATUS")]
        public string GrwStatus { get; set; } = null!;

        [Column("GRW_USR_LOGIN")]
        public string GrwUsrLogin { get; set; } = null!;

        [Column("GRW_DTHR")]
        public DateTime GrwDthr { get; set; }

        [Column("GRW_APP")]
        public string GrwApp { get; set; } = null!;

        /// <summary>
        /// Nullable, so a row may exist without a linked GR_SES_ID.
        /// </summary>
        [Column("GRW_GR_SES_ID")]
        public int? GrwGrSesId { get; set; }

        [Column("GRW_GRW_GUID")]
        public string GrwGrwGuid { get; set; } = null!;

        [Column("GRW_GUID_RENEW")]
        public string? GrwGuidRenew { get; set; }

        [Column("GRW_DTHR_FINALIZADA")]
        public DateTime? GrwDthrFinalizada { get; set; }
    }

    /// <summary>
    /// Only the Active code is defined; other stored values have no constant here.
    /// </summary>
    public static class GrwStatus
    {
        public const string Active = "A";
    }
}
