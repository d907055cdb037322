/*
 * Maps table BIO_MAP with a three-column composite key, so one BioMapCodPag can repeat for each
 * distinct BioMapTipo and BioMapQtd pair; the two string columns outside the key are nullable.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace APIBionexo.Database.Models;

[Table("BIO_MAP")]
[PrimaryKey(nameof(BioMapCodPag), nameof(BioMapTipo), nameof(BioMapQtd))]
public class BioMap
{
    [Column("BIO_MAP_COD_PAG")]
    public int BioMapCodPag { get; set; }

    [Column("BIO_MAP_TIPO")]
    public string BioMapTipo { get; set; } = null!;

    [Column("BIO_MAP_QTD")]
    public decimal BioMapQtd { get; set; }

    [Column("BIO_MAP_DESC_PAG")]
    public string? BioMapDescPag { get; set; }

    [Column("BIO_MAP_COD_PAG_ALFA")]
    public string? BioMapCodPagAlfa { get; set; }
}
