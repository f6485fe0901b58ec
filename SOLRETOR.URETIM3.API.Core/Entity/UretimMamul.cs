using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Each property is tied to its column by the Column attribute, so C# names can change freely
    /// while column names cannot. The two special-code properties at the end carry no Column
    /// attribute, so a mapper following the usual conventions looks for columns named exactly
    /// LOGOHAREKETOZELKOD and LOGOHAREKETOZELKOD2, and renaming either property changes the column
    /// it reads and writes. Quantities, rates and prices are double, so sums and equality checks
    /// can pick up rounding error. With no constructor or initialisers, string fields stay null and
    /// numeric fields stay zero until assigned.
    /// </summary>
    [Table("URETIMMAMUL")]
    public class UretimMamul
    {
        /// <summary>
        /// ID
        /// </summary>
        [Column("ID")]
        public int Id { get; set; }
        /// <summary>
        /// ÜREF
        /// </summary>
        [Column("UREF")]
        public int UretimId { get; set; }
        /// <summary>
        /// MREF
        /// </summary>
        [Column("MREF")]
        public int MalzemeId { get; set; }
        /// <summary>
        /// MKOD
        /// </summary>
        [Column("MKOD")]
        public string MalzemeKodu { get; set; }
        /// <summary>
        /// MACK
        /// </summary>
        [Column("MACK")]
        public string MalzemeAciklamasi { get; set; }
        /// <summary>
        /// MACK2
        /// </summary>
        [Column("MACK2")]
        public string MalzemeAciklamasi2 { get; set; }
        /// <summary>
        /// MACK3
        /// </summary>
        [Column("MACK3")]
        public string MalzemeAciklamasi3 { get; set; }
        /// <summary>
        /// MBIRIM
        /// </summary>
        [Column("MBIRIM")]
        public string Birim { get; set; }
        /// <summary>
        /// MIKTAR
        /// </summary>
        [Column("MIKTAR")]
        public double Miktar { get; set; }
        /// <summary>
        /// MBREF
        /// </summary>
        [Column("MBREF")]
        public int BirimId { get; set; }
        /// <summary>
        /// MBRSET
        /// </summary>
        [Column("MBRSET")]
        public int BirimSetiId { get; set; }
        /// <summary>
        /// MFIYAT
        /// </summary>
        [Column("MFIYAT")]
        public double BirimFiyat { get; set; }
        /// <summary>
        /// ORAN
        /// </summary>
        [Column("ORAN")]
        public double MaliyetDagilimOrani { get; set; }
        /// <summary>
        /// ISSIRA
        /// </summary>
        [Column("ISSIRA")]
        public int IslemSirasi { get; set; }
        /// <summary>
        /// AMBAR
        /// </summary>
        [Column("AMBAR")]
        public string Ambar { get; set; }
        /// <summary>
        /// TMIKTAR
        /// </summary>
        [Column("TMIKTAR")]
        public double UretilenMiktar { get; set; }
        /// <summary>
        /// TORAN
        /// </summary>
        [Column("TORAN")]
        public double UretilenOran { get; set; }
        /// <summary>
        /// DRM
        /// </summary>
        [Column("DRM")]
        public UretimDurum Durum { get; set; }
        /// <summary>
        /// DMFIYAT
        /// </summary>
        [Column("DMFIYAT")]
        public double BirimFiyatDoviz { get; set; }
        /// <summary>
        /// DKUR 
        /// </summary>
        [Column("DKUR")]
        public double DovizKuru { get; set; }
        /// <summary>
        /// DTUR
        /// </summary>
        [Column("DTUR")]
        public short DovizTuru { get; set; }
        /// <summary>
        /// EXACK
        /// </summary>
        [Column("EXACK")]
        public string EkAciklama { get; set; }
        /// <summary>
        /// MIKORAN
        /// </summary>
        [Column("MIKORAN")]
        public double MiktarOrani { get; set; }
        /// <summary>
        /// EKFIYAT 
        /// </summary>
        [Column("EKFIYAT")]
        public double EkMaliyet { get; set; }
        /// <summary>
        /// Limitli özel kod - Logoda string(19)
        /// </summary>
        public string LOGOHAREKETOZELKOD { get; set; }
        /// <summary>
        /// Limitsiz özel kod - Logoda Memo alanı olarak string(...)
        /// </summary>
        public string LOGOHAREKETOZELKOD2 { get; set; }
    }
}
