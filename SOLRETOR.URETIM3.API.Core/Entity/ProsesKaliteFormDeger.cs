/*
 * Maps a PROSESKALITEFORMDEGER row: one string Deger kept with integer KayitId and FormAlanId
 * columns, under an auto-incremented Id key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("PROSESKALITEFORMDEGER")]
    public class ProsesKaliteFormDeger
    {
        [Key]
        [AutoIncrement]
        [Column("ID")]
        public int Id { get; set; }
        [Column("KAYITID")]
        public int KayitId { get; set; }
        [Column("FORMALANID")]
        public int FormAlanId { get; set; }
        [Column("DEGER")]
        public string Deger { get; set; }
    }
}
