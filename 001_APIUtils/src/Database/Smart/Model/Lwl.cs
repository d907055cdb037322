/*
 * Maps one LWL row keyed by LWL_ID, holding the URL, method, time, session id and message of a
 * logged call; ILoggerRepository.InsertNwaLwl returns this type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace APIUtils.Database.Smart.Model
{
    [Table("LWL")]
    [PrimaryKey(nameof(LwlId))]
    public class Lwl
    {
        [Column("LWL_ID")]
        public int LwlId { get; set; }

        [Column("LWL_DTHR")]
        public DateTime LwlDthr { get; set; }

        [Column("LWL_USR_LOGIN")]
        public string? LwlUsrLogin { get; set; }

        [Column("LWL_GR_SES_ID")]
        public int LwlGrSesId { get; set; }

        [Column("LWL_URL")]
        public string LwlUrl { get; set; } = null!;

        [Column("LWL_METHOD")]
        public string LwlMethod { get; set; } = null!;

        /// <summary>
        /// Both NWA id columns are non-nullable ints, so each row carries a value for both; an
        /// unset one is saved as 0.
        /// </summary>
        [Column("LWL_NWA_ID_ENVIO")]
        public int LwlNwaIdEnvio { get; set; }

        [Column("LWL_NWA_ID_RETORNO")]
        public int LwlNwaIdRetorno { get; set; }

        [Column("LWL_B2B_PADRAO")]
        public string LwlB2bPadrao { get; set; } = null!;

        [Column("LWL_MSG")]
        public string? LwlMsg { get; set; }

        [Column("LWL_TABELA")]
        public string? LwlTabela { get; set; }

        [Column("LWL_CHAVE")]
        public string? LwlChave { get; set; }
    }
}
