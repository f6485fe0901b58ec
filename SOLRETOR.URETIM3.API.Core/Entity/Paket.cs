/*
 * Maps a package record to an object with an id, a name read from column ACK into Ad, and a
 * barcode from BARKOD. Each value is held in a private backing field that the debugger does not
 * list.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("ID")]
    public class Paket
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        [Column("ID")]
        public int Id { get => _id; set => _id = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ad;

        /// <summary>
        ///     Paket Adý
        /// </summary>
        [Column("ACK")]
        public string Ad { get => _ad; set => _ad = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _barkod;

        /// <summary>
        ///     Paket Barkodu
        /// </summary>
        [Column("BARKOD")]
        public string Barkod { get => _barkod; set => _barkod = value; }

    }
}
