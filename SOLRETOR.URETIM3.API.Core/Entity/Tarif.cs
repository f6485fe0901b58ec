/*
 * Maps each row of the TARIF table onto an object holding its code, description and content text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("TARIF")]
    public class Tarif
    {
        /// <summary>
        /// The ID column is marked AutoIncrement, unlike the content entity's ID.
        /// </summary>
        [AutoIncrement]
        [Column("ID")]
        public int Id { get; set; }

        [Column("KOD")]
        public string Kod { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }

        [Column("ICERIK")]
        public string Icerik { get; set; }


    }

}
