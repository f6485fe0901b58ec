using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Rows are keyed by the auto-increment Id; Numara is a separate station number with no key or
    /// uniqueness attribute, so duplicates are not prevented here.
    /// </summary>
    [Table("IST")]
    public class Istasyon
    {
        /// <summary> AUTOINCREMENT PRIMARY KEY</summary>
        [Column("ID")]
        [Key()]
        [AutoIncrement()]
        public int Id { get; set; }

        /// <summary> İstasyonun Numarası </summary>
        [Column("NO")]
        public int Numara { get; set; }

        /// <summary> İstasyonun Açıklaması</summary>
        [Column("ACK")]
        public string Aciklama { get; set; }

        /// <summary> İstasyonun Ozel Kodu </summary>
        [Column("OZKOD")]
        public string OzelKod { get; set; }

        /// <summary> İstatyon için faaliyet nitelik ataması </summary>
        [Column("FAL")]
        public IstasyonFaaliyet Faaliyet { get; set; }
    }
}
