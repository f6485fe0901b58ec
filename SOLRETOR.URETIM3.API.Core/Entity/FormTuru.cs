/*
 * Maps one FORMTURU row; the Ad property reads the column named FORMTURU, not a column called AD.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("FORMTURU")]
    public class FormTuru
    {
        public bool IsDeleted { get; set; }

        [Column("ID")]
        public int Id { get; set; }

        [Column("FORMTURU")]
        public string Ad { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }
    }
}
