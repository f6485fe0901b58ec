using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary> MATES.COLUMNYETKI Tablosu Hassas Bilgi Yetki Tablosu </summary>
    [Table("COLUMNYETKI")]
    public class ColumnYetki
    {
        /// <summary>
        /// ID has no [Key] attribute here, unlike Gerekce and Istasyon, so no key is declared for
        /// this table.
        /// </summary>
        [Column("ID")]
        public int ID { get; set; }

        [Column("COLADI")]
        public int COLADI { get; set; }

        /// <summary> 0-istasyon id,1-Kullannici Id,2- Grup Id </summary>
        [Column("TURU")]
        public short TURU { get; set; }
    }
}
