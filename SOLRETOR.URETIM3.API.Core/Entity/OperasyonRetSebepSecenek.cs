/*
 * Maps one row of OPERASYONRETSEBEPSECENEK, holding an id, an integer from column REF and a
 * description from ACK. OperasyonRetSebep keeps a list of these in its unmapped Secenekler
 * property, so loading them is left to the code that reads both tables.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("OPERASYONRETSEBEPSECENEK")]
    public class OperasyonRetSebepSecenek
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        [Column("ID")]
        [Key]
        public int Id { get => _id; set => _id = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sebepReferans;

        [Column("REF")]
        public int SebepReferans { get => _sebepReferans; set => _sebepReferans = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aciklama;

        [Column("ACK")]
        public string Aciklama { get => _aciklama; set => _aciklama = value; }


    }
}
