/*
 * Maps RESIMDATA2 rows: a ResimTuru type, two integer references, the ACK text, and the binary
 * RDATA content in Veri. Unlike the form entities, Id carries no Key or AutoIncrement attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("RESIMDATA2")]
    public class Resim
    {
        [Column("ID")]
        public int Id { get; set; }
        [Column("TIP")]
        public ResimTuru Tur { get; set; }
        [Column("DATAREF")]
        public int KayitReferansi { get; set; }
        [Column("MREF")]
        public int MalzemeReferansi { get; set; }
        [Column("ACK")]
        public string Aciklama { get; set; }
        [Column("RDATA")]
        public byte[] Veri { get; set; }
    }
}
