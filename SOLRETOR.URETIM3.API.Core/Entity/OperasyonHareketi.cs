/*
 * Maps one row of the OPRSHRKT table to OperasyonHareketi through Table, Column and Key
 * attributes, and defines OperasyonHareketiParametreleri, a set of optional ids. Each record
 * stores an action of type OperasyonHareketiIslem with its date, an elapsed time split over four
 * integer columns, and the production, route, operation and station it concerns. Most of these are
 * stored as an id, a number and a text description kept in the same row. No behaviour is defined
 * here; both classes only carry data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    #region Operasyon Hareketi

    [Table("OPRSHRKT")]
    public class OperasyonHareketi
    {
        /// <summary>
        /// Id is the table key and carries AutoIncrement next to Key and Column.
        /// </summary>
        [Key]
        [AutoIncrement]
        [Column("ID")]
        public int Id
        {
            get;
            set;
        }

        [Column("ISLEM")]
        public OperasyonHareketiIslem Islem
        {
            get;
            set;
        }

        [Column("ACK")]
        public string IslemAciklama
        {
            get;
            set;
        }

        [Column("TARIH")]
        public DateTime Tarih
        {
            get;
            set;
        }

        /// <summary>
        /// The duration is kept as four separate integers, not one TimeSpan, and nothing here
        /// normalises them, so 90 minutes could be stored as SureDakika 90 or as SureSaat 1 with
        /// SureDakika 30.
        /// </summary>
        [Column("SUREGUN")]
        public int SureGun
        {
            get;
            set;
        }

        [Column("SURESAAT")]
        public int SureSaat
        {
            get;
            set;
        }

        [Column("SUREDAKIKA")]
        public int SureDakika
        {
            get;
            set;
        }

        [Column("SURESANIYE")]
        public int SureSaniye
        {
            get;
            set;
        }

        [Column("URTREF")]
        public int UretimId
        {
            get;
            set;
        }

        [Column("ROTAID")]
        public int RotaId
        {
            get;
            set;
        }

        [Column("ROTANO")]
        public int RotaNo
        {
            get;
            set;
        }

        /// <summary>
        /// The route text is stored in this row next to RotaId and RotaNo, like the operation and
        /// station texts below.
        /// </summary>
        [Column("ROTA")]
        public string RotaAciklamasi
        {
            get;
            set;
        }

        [Column("OPRSID")]
        public int OperasyonId
        {
            get;
            set;
        }

        [Column("OPRSNO")]
        public int OperasyonNo
        {
            get;
            set;
        }

        [Column("OPRS")]
        public string OperasyonAciklamasi
        {
            get;
            set;
        }

        [Column("OPRSSIRA")]
        public int OperasyonSiraNumarasi
        {
            get;
            set;
        }

        [Column("ISTID")]
        public int IstasyonId
        {
            get;
            set;
        }

        [Column("ISTNO")]
        public int IstasyonNo
        {
            get;
            set;
        }

        [Column("IST")]
        public string IstasyonAciklamasi
        {
            get;
            set;
        }

        /// <summary>
        /// The reason and its value are both free strings with no enum or length limit declared
        /// here.
        /// </summary>
        [Column("GEREKCE")]
        public string Gerekce
        {
            get;
            set;
        }

        [Column("GEREKCEDEGER")]
        public string GerekceDeger
        {
            get;
            set;
        }

        [Column("KULREF")]
        public int KullaniciId
        {
            get;
            set;
        }

        [Column("OPRTREF")]
        public int OperatorId
        {
            get;
            set;
        }

        /// <summary>
        /// OperatorIdListe is a string column, while OperatorId holds a single int reference.
        /// </summary>
        [Column("OPRTLST")]
        public string OperatorIdListe
        {
            get;
            set;
        }

        [Column("GECENZAMANTURU")]
        public GecenZamanTuru GecenZamanTuru
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Every property is a nullable int, so each criterion can stay unset (null) rather than be
    /// forced to 0.
    /// </summary>
    public class OperasyonHareketiParametreleri
    {
        public int? UretimId
        {
            get;
            set;
        }

        public int? IstasyonId
        {
            get;
            set;
        }

        public int? RotaId
        {
            get;
            set;
        }

        public int? OperasyonId
        {
            get;
            set;
        }
    }

    #endregion
}
