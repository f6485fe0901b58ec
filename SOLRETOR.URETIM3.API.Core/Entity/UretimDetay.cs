using System.ComponentModel.DataAnnotations.Schema;
#pragma warning disable 1591


namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Üretim detay kayıtları için entity sınıfı olup, bu sınıfı üretilen ürünlerin giriş-çıkış hareketlerinin tutulduğu tabloya mapler. (URETIMDETAY)
    /// </summary>
    [Table("URETIMDETAY")]
    public class UretimDetay
    {
        /// <summary>
        /// URETIMDETAY Tablosunun Primary Key Alanı. Otomatik artan Numara tipinde key alanlarına verilen isimdir.
        /// </summary>
        [Column("ID")]
        public int Id { get; set; }

        /// <summary>
        /// Bileşen türü.
        /// </summary>
        [Column("TUR")]
        public UretimDetayTuru Tur { get; set; }

        /// <summary>
        /// Bileşen ürün kodu.
        /// </summary>
        [Column("KOD")]
        public string Kod { get; set; }

        /// <summary>
        /// Bileşen açıklaması.
        /// </summary>
        [Column("ACK")]
        public string Aciklama { get; set; }

        /// <summary>
        /// Bileşen ek açıklaması-1.
        /// </summary>
        [Column("ACK2")]
        public string Aciklama2 { get; set; }

        /// <summary>
        /// Bileşen ek açıklaması-2.
        /// </summary>
        [Column("ACK3")]
        public string Aciklama3 { get; set; }

        /// <summary>
        /// Miktar
        /// </summary>
        [Column("MIKTAR")]
        public double Miktar { get; set; }

        /// <summary>
        /// Birim
        /// </summary>
        [Column("BIRIM")]
        public string Birim { get; set; }

        /// <summary>
        /// Birim fiyatı
        /// </summary>
        [Column("FIYAT")]
        public double BirimFiyati { get; set; }

        /// <summary>
        /// Tutar
        /// </summary>
        [Column("TUTAR")]
        public double Tutar { get; set; }

        /// <summary>
        /// Fire oranı.
        /// </summary>
        [Column("FIRE")]
        public double FireOrani { get; set; }

        /// <summary>
        /// Fire miktarı
        /// </summary>
        [Column("FIREM")]
        public double FireMiktari { get; set; }

        /// <summary>
        /// Ambar
        /// </summary>
        [Column("AMBAR")]
        public string Ambar { get; set; }

        /// <summary>
        /// Birim İç Ref. No
        /// </summary>
        [Column("BREF")]
        public int BirimId { get; set; }

        /// <summary>
        /// Üretim İç Ref. No
        /// </summary>
        [Column("URREF")]
        public int UretimId { get; set; }

        /// <summary>
        /// Dövizli birim fiyatı
        /// </summary>
        [Column("DFIYAT")]
        public double BirimFiyatDovizli { get; set; }

        /// <summary>
        /// Dövizli tutar
        /// </summary>
        [Column("DTUTAR")]
        public double TutarDovizli { get; set; }

        /// <summary>
        /// Döviz türü
        /// </summary>
        [Column("DTUR")]
        public short DovizTuru { get; set; }

        /// <summary>
        /// Döviz kuru
        /// </summary>
        [Column("DKUR")]
        public double DovizKuru { get; set; }

        /// <summary>
        /// Ek açıklama
        /// </summary>
        [Column("EXACK")]
        public string EkAciklama { get; set; }

        /// <summary>
        /// Özel kod id
        /// </summary>
        [Column("HAREKETOZELKODID")]
        public int? HareketOzelKodId { get; set; }

        /// <summary>
        /// Logo özel kodu
        /// </summary>
        public string LOGOHAREKETOZELKOD { get; set; }
        /// <summary>
        /// Logo özel kodu 2
        /// </summary>
        public string LOGOHAREKETOZELKOD2 { get; set; }

        /// <summary>
        /// Üretim detay kontrolü
        /// </summary>
        public short KONTROL { get; set; }

        /// <summary>
        /// Hareket özel kodu, maperde yok
        /// </summary>
        [NotMapped]
        public string HareketOzelKod { get; set; }

        /// <summary>
        /// Hareket özel kod açıklaması, maperde yok
        /// </summary>
        [NotMapped]
        public string HareketOzelKodAciklama { get; set; }
    }
}
