/*
 * Maps one GEREKCE row keyed by an auto-increment Id; Degerler is NotMapped, so it is not loaded
 * from any column and must be filled in code.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("GEREKCE")]
    public class Gerekce
    {
        //PRIMARY KEY AUTOINCREMENT
        [Key()]
        [Column("ID")]
        [AutoIncrement()]
        public int Id { get; set; }

        public bool IsDeleted { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }

        [Column("TUR")]
        public GerekceTur Tur { get; set; }

        [Column("ZORUNLU")]
        public bool Zorunlu { get; set; }

        [Column("ISLEM")]
        public GerekceIslem Islem { get; set; }

        [Column("VTEXT")]
        public string Varsayilan { get; set; }

        /// <summary>
        /// Sadece Tur == Liste Olan Gerekcelerde Dolar
        /// </summary>
        [NotMapped]
        public List<GerekceSecenek> Degerler { get; private set; }

        /// <summary>
        /// Creating the list here keeps Degerler non-null on every new instance, and the private
        /// setter means outside code can add to it but never replace it.
        /// </summary>
        public Gerekce()
        {
            Degerler = new List<GerekceSecenek>();
        }
    }
}
