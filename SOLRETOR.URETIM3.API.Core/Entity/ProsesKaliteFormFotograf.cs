/*
 * Maps a PROSESKALITEFORMFOTOGRAF row that holds raw bytes in Data and a name in Isim, linked by
 * the integer DegerRef column, with an auto-incremented Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("PROSESKALITEFORMFOTOGRAF")]
    public class ProsesKaliteFormFotograf
    {
        [Column("ID")]
        [Key]
        [AutoIncrement]
        public int Id { get; set; }
        [Column("DEGERREF")]
        public int DegerRef { get; set; }
        [Column("DATA")]
        public byte[] Data { get; set; }
        [Column("ISIM")]
        public string Isim { get; set; }
    }
}
