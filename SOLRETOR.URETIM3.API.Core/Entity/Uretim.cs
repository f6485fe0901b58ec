/*
 * Maps one row of the URETIM table to a plain class, with each property bound to its column
 * through the Column attribute rather than by name. The three lists are not columns; the
 * constructor creates them empty, and their private setters mean outside code can add to or clear
 * them but cannot replace them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("URETIM")]
    public class Uretim
    {
        [Column("ID")]
        public int Id { get; set; }
        [Column("FIRMNR")]
        public string LOGOFirmaNumarasi { get; set; }
        [Column("UACK")]
        public string Aciklama { get; set; }

        [Column("ACK2")]
        public string Aciklama2 { get; set; }
        [Column("ACK3")]
        public string Aciklama3 { get; set; }
        [Column("ACK4")]
        public string Aciklama4 { get; set; }
        [Column("UNO")]
        public string UretimNumarasi { get; set; }
        [Column("BNO")]
        public string BelgeNumarasi { get; set; }
        [Column("DRM")]
        public UretimDurum Durum { get; set; }
        [Column("MIKTAR")]
        public double Miktar { get; set; }
        [Column("TARIH")]
        public DateTime KayitTarihi { get; set; }
        [Column("BTARIH")]
        public DateTime BaslangicTarihi { get; set; }
        [Column("ETARIH")]
        public DateTime BitisTarihi { get; set; }
        [Column("TTARIH")]
        public DateTime TerminTarihi { get; set; }
        [Column("BSAAT")]
        public string BaslangicSaati { get; set; }
        [Column("ESAAT")]
        public string BitisSaati { get; set; }
        [Column("RREF")]
        public string ReceteId { get; set; }
        [Column("RKOD")]
        public string ReceteKodu { get; set; }

        [Column("ISYERI")]
        public string LOGOIsyeri { get; set; }
        [Column("AMBAR")]
        public string LOGOAmbar { get; set; }
        [Column("UAMBAR")]
        public string LOGOUretimAmbari { get; set; }
        [Column("FBR")]
        public string LOGOFabrika { get; set; }
        [Column("TEKLIFREF")]
        public int TeklifId { get; set; }
        [Column("CRKOD")]
        public string CariKod { get; set; }
        [Column("UNVAN")]
        public string CariUnvan { get; set; }
        [Column("DIZNO")]
        public string DokumanIzlemeNo { get; set; }
        [Column("PRJ")]
        public string ProjeKodu { get; set; }
        [Column("OZKOD1")]
        public string OzelKod1 { get; set; }
        [Column("OZKOD2")]
        public string OzelKod2 { get; set; }
        [Column("OZKOD3")]
        public string OzelKod3 { get; set; }
        [Column("DOSYAVT")]
        public string DosyaVeritabani { get; set; }
        [Column("TARIF")]
        public string Tarif { get; set; }
        [Column("LFIS")]
        public short FislerIslendi { get; set; }

        /// <summary>
        /// NotMapped keeps these collections out of the URETIM column mapping, so they are never
        /// read from or written to this table.
        /// </summary>
        [NotMapped]
        public List<UretimDetay> Detaylar { get; private set; }
        [NotMapped]
        public List<UretimMamul> Mamuller { get; private set; }
        [NotMapped]
        public List<UretimRotaOperasyonIstasyon> Operasyonlar { get; private set; }

        /// <summary>
        /// Creating all three lists here means code can call Add on them straight away without
        /// checking for null.
        /// </summary>
        public Uretim()
        {
            Detaylar = new List<UretimDetay>();
            Mamuller = new List<UretimMamul>();
            Operasyonlar = new List<UretimRotaOperasyonIstasyon>();
        }
    }
}
