/*
 * Maps one row of the OZELKOD table: a numeric id, a type from TIP, a code from KOD and a
 * description from ACK.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("OZELKOD")]
    public class OzelKod
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// Key marks this as the row identifier, and AutoIncrement is applied to it as well. The
        /// column name here is lowercase id, unlike the ID used by the other entities.
        /// </summary>
        [Column("id")]
        [Key]
        [AutoIncrement]
        public int Id { get => _id; set => _id = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OzelKodTip _ozelKodTip;

        [Column("TIP")]
        public OzelKodTip Tip { get => _ozelKodTip; set => _ozelKodTip = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _kod;

        [Column("KOD")]
        public string Kod { get => _kod; set => _kod = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aciklama;

        [Column("ACK")]
        public string Aciklama { get => _aciklama; set => _aciklama = value; }

    }
}
