/*
 * Maps one GR_SES row, keyed by GR_SES_ID, with SessionStatus holding codes stored in
 * GR_SES_STATUS. Nullable properties match columns that may hold NULL; GrUsrLogin and
 * GrSesUserRede use null! so EF Core treats them as required while the compiler accepts no initial
 * value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("GR_SES")]
    [PrimaryKey(nameof(GrSesId))]
    public class GrSes
    {
        [Column("GR_SES_ID")]
        public int GrSesId { get; set; }

        [Column("GR_SES_EQP_NOME")]
        public string? GrSesEqpNome { get; set; }

        [Column("GR_SES_APL_COD")]
        public string? GrSesAplCod { get; set; }

        [Column("GR_SES_VERSAO")]
        public string? GrSesVersao { get; set; }

        [Column("GR_SES_PID")]
        public int GrSesPid { get; set; }

        [Column("GR_USR_LOGIN")]
        public string GrUsrLogin { get; set; } = null!;

        /// <summary>
        /// Non-nullable, so every row must have a start time, while the end time below may be null.
        /// </summary>
        [Column("GR_SES_DTHR_INI")]
        public DateTime GrSesDthrIni { get; set; }

        [Column("GR_SES_DTHR_FIM")]
        public DateTime? GrSesDthrFim { get; set; }

        [Column("GR_SES_STATUS")]
        public string? GrSesStatus { get; set; }

        [Column("GR_SES_USER_REDE")]
        public string GrSesUserRede { get; set; } = null!;

        [Column("GR_SES_SID")]
        public int? GrSesSid { get; set; }

        [Column("GR_SES_DTHR_PULSO")]
        public DateTime? GrSesDthrPulso { get; set; }

        [Column("GR_SES_KILL_OBS")]
        public string? GrSesKillObs { get; set; }

        [Column("GR_SES_KILL_DTHR")]
        public DateTime? GrSesKillDthr { get; set; }

        [Column("GR_SES_SERVER_NAME")]
        public string? GrSesServerName { get; set; }

        [Column("GR_SES_REMOTE_ADDR")]
        public string? GrSesRemoteAddr { get; set; }

        [Column("GR_SES_MSG_USR")]
        public string? GrSesMsgUsr { get; set; }

        [Column("GR_SES_BROWSER")]
        public string? GrSesBrowser { get; set; }
    }

    /// <summary>
    /// Single-letter codes compared against GrSesStatus; only Active and Closed are named here, so
    /// other stored values have no constant.
    /// </summary>
    public static class SessionStatus
    {
        public const string Active = "A";
        public const string Closed = "E";
    }
}
