/*
 * Maps one FORMTANIMI row, with each mapped property tied to its column by a Column attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("FORMTANIMI")]
    public class FormTanimi
    {
        public bool IsDeleted { get; set; }

        [Column("ID")]
        public int Id { get; set; }

        [Column("TURREF")]
        public int TurId { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }

        [Column("MODUL")]
        public FormTanimModul Modul { get; set; }

        /// <summary>
        /// NotMapped, so it is never read from a column and stays null until code sets it.
        /// </summary>
        [NotMapped]
        public FormTuru FormTuru { get; set; }
    }
}
