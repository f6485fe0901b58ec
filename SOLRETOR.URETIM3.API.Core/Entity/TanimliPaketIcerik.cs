/*
 * Maps each row of the TANIMLIPAKETV2ICERIK table onto an object whose TPID column links it to a
 * package id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("TANIMLIPAKETV2ICERIK")]
    public class TanimliPaketIcerik
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("TPID")]
        public int TanimliPaketId { get; set; }

        [Column("ICERIK")]
        public string Icerik { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }

        /// <summary>
        /// MIKTAR is read as a double, so quantities can be fractional.
        /// </summary>
        [Column("MIKTAR")]
        public double Miktar { get; set; }
    }

}
