/*
 * Maps one row of OPERASYONRETSEBEP to an object, each column exposed as a property over a private
 * backing field. The OPERASYONLAR column keeps operation references as a single text value, and
 * OperasyonReferanslariniAl turns it into an int array. Secenekler is not stored in this table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("OPERASYONRETSEBEP")]
    public class OperasyonRetSebep
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        [Column("ID")]
        [Key]
        public int Id { get => _id; set => _id = value; }


        #region Enumerators

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OperasyonRetSebepTur _tur;

        [Column("TUR")]
        public OperasyonRetSebepTur Tur { get => _tur; set => _tur = value; }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aciklama;

        [Column("ACK")]
        public string Aciklama { get => _aciklama; set => _aciklama = value; }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _varsayilanDeger;

        [Column("VTEXT")]
        public string VarsayilanDeger { get => _varsayilanDeger; set => _varsayilanDeger = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _zorunlu;

        [Column("ZORUNLU")]
        public bool Zorunlu { get => _zorunlu; set => _zorunlu = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _aktif;

        [Column("AKTIF")]
        public bool Aktif { get => _aktif; set => _aktif = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _operasyonlar;

        [Column("OPERASYONLAR")]
        public string Operasyonlar { get => _operasyonlar; set => _operasyonlar = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<OperasyonRetSebepSecenek> _secenekler;

        /// <summary>
        /// NotMapped keeps this list out of the columns, so whatever code loads the row must fill
        /// it separately.
        /// </summary>
        [NotMapped]
        public List<OperasyonRetSebepSecenek> Secenekler { get => _secenekler; set => _secenekler = value; }


        public OperasyonRetSebep()
        {
            // Starts as an empty list so callers can add options without a null check.
            Secenekler = new List<OperasyonRetSebepSecenek>();
        }

        public int[] OperasyonReferanslariniAl()
        {
            // Null, empty or whitespace-only text means no operations, so an empty array is
            // returned before parsing.
            if (string.IsNullOrWhiteSpace(Operasyonlar))
                return new int[] { };

            // Plus signs are removed before splitting on commas, so "+12,+34" becomes "12,34" and
            // then {12, 34}. A piece that is not an integer, such as the empty piece after a
            // trailing comma, makes int.Parse throw FormatException.
            return Operasyonlar.Replace("+", string.Empty).Split(',').Select(referans => int.Parse(referans)).ToArray();
        }
    }
}
