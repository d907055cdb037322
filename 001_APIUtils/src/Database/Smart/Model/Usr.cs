/*
 * Maps one USR row keyed by the USR_LOGIN string, with UserStatus holding the codes stored in
 * USR_STATUS.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("USR")]
    [PrimaryKey(nameof(UsrLogin))]
    public class Usr
    {
        [Column("USR_LOGIN")]
        public string UsrLogin { get; set; } = null!;

        [Column("USR_PSV")]
        public int? UsrPsv { get; set; }

        /// <summary>
        /// USR_COD maps to a 16-bit short, so only values from -32768 to 32767 can be read into it.
        /// </summary>
        [Column("USR_COD")]
        public short UsrCod { get; set; }

        [Column("USR_NOME")]
        public string UsrNome { get; set; } = null!;

        [Column("USR_GRP")]
        public string? UsrGrp { get; set; }

        [Column("USR_STR_COD")]
        public string UsrStrCod { get; set; } = null!;

        [Column("USR_STATUS")]
        public string? UsrStatus { get; set; }

        /// <summary>
        /// USR_SENHA is required, while USR_SENHA_HASH below may be null.
        /// </summary>
        [Column("USR_SENHA")]
        public string UsrSenha { get; set; } = null!;

        [Column("USR_SENHA_HASH")]
        public string? UsrSenhaHash { get; set; }

        [Column("USR_IND_SENHA_EXPIRA")]
        public string UsrIndSenhaExpira { get; set; } = null!;

        [Column("USR_DT_ALTER_SENHA")]
        public DateTime? UsrDtAlterSenha { get; set; }
    }

    /// <summary>
    /// Only Active and Inactive are named; UsrStatus itself may be null.
    /// </summary>
    public static class UserStatus
    {
        public const string Active = "A";
        public const string Inactive = "I";
    }
}
