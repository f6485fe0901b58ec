/*
 * Maps one GEREKCESECENEK row keyed by an auto-increment Id, reading the GREF column into
 * GerekceId and the ACK column into Aciklama.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("GEREKCESECENEK")]
    public class GerekceSecenek
    {
        //PRIMARY KEY AUTOINCREMENT
        [Column("ID")]
        [Key()]
        [AutoIncrement()]
        public int Id { get; set; }

        [Column("GREF")]
        public int GerekceId { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }
    }
}
