/*
 * Plain data holder with only auto-properties and no behaviour, filled and read by property name.
 * The same type serves both a queue row and a route-station entry, so in either use many
 * properties keep their defaults of 0, null or false.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// An operation at a station: a row of a station's work queue (IstasyonIstatistikGorunumu), or
    /// a station of an operation's route, with its quantities.
    /// </summary>
    public class IstasyonOperasyonu
    {
        public int Id { get; set; }
        public int IsEmriSayisi { get; set; }
        public string IstasyonAdi { get; set; }
        public string Filtre { get; set; }
        /// <summary>
        /// The station work-queue test expects rows ordered by Siralama ascending: the row with 1
        /// (operation 72012) comes before the row with 2 (72011), the reverse of insertion order.
        /// </summary>
        public int Siralama { get; set; }
        public int Durum { get; set; }
        public int UretimId { get; set; }
        public DateTime? BaslangicTarihi { get; set; }
        public string PersonelKodu { get; set; }
        public string PersonelAdi { get; set; }
        public int IstasyonId { get; set; }
        public int OperasyonId { get; set; }
        public string IstasyonOperasyonAdi { get; set; }
        public string Aciklama { get; set; }
        public int IstasyondaOlanMiktar { get; set; }
        public double IsEmirleriIcinToplamMiktar { get; set; }
        public string MalzemeKodu { get; set; }
        public string MalzemeIsmi { get; set; }
        /// <summary>
        /// The work-queue test expects 12.0 here, taken from the view row's R1 column and not from
        /// IsEmirleriIcinToplamMiktar, which holds 24.0 in that row.
        /// </summary>
        public double MamulMiktari { get; set; }
        public int AcilisDuraklamaSuresi { get; set; }
        public int OperasyonDuraklamaSuresi { get; set; }
        public int IsEmriBeklemeSuresi { get; set; }
        public int OperasyonPlanlananToplamSure { get; set; }
        public int IsEmriOperasyonuDurumu { get; set; }
        public string LOGOIsEmriAciklama { get; set; }
        public string Urun { get; set; }
        public string YariMamul { get; set; }
        public string KaynakNoktalari { get; set; }
        public string DosyaNo { get; set; }
        public string Not1 { get; set; }
        public string Not2 { get; set; }
        public string PuantajKodu { get; set; }
        public string PuantajAdi { get; set; }
        public string Makina { get; set; }
        public int IliskiliUretimId { get; set; }
        public string KutuAdi { get; set; }
        public string MamulModulu { get; set; }
        public int SiparisDurum { get; set; }
        public double SevkMiktari { get; set; }
        public string ProjeKodu { get; set; }
        public string ProjeAdi { get; set; }
        public int UretimSonuOperasyonu { get; set; }
        /// <summary>
        /// Number of notes on the job order. One IsEmirleriAciklamalari row for the job order gives
        /// 1 in the work-queue test.
        /// </summary>
        public int AciklamaSayisi { get; set; }
        public int KanbanSayisi { get; set; }
        public string StokDepo { get; set; }
        public int SiparisId { get; set; }
        public string StokDepoAdi { get; set; }
        public int SiparisFirmaNo { get; set; }
        public string SiparisFirmaAdi { get; set; }
        public int YariMamulFirmaNo { get; set; }
        public string YariMamulFirmaAdi { get; set; }
        public string SiparisDurumAdi { get; set; }
        public int IstasyonOperasyonId { get; set; }
        public int IsEmirleriIcinYapilanToplamMiktar { get; set; }
        public int IstasyonOperasyonGercekBaslamaTarihi { get; set; }
        public int IsEmriOperasyonuBaslamaTarihi { get; set; }
        public int IstasyonOperasyonBitisTarihi { get; set; }
        public string IstasyonOperasyonAktif { get; set; }
        public int IstasyonOperasyonParcaBitirme { get; set; }
        public int AcilisMi { get; set; }
        public int IsEmriIstasyonDurumId { get; set; }
        /// <summary>
        /// These dates are nullable, so a job order without stock or planned dates carries null
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? IsEmriStokBaslamaTarihi { get; set; }
        public DateTime? IsEmriStokBitisTarihi { get; set; }
        public DateTime? IsEmriPlanlananBaslamaTarihi { get; set; }
        public DateTime? IsEmriPlanlananBitisTarihi { get; set; }
        public bool IstasyonOperasyonDurduruldu { get; set; }
        public int IsIstekMiktari { get; set; }
        public int UretimTuru { get; set; }
        public int CariFirmaNo { get; set; }
        public string CariKod { get; set; }
        public string CariIsmi { get; set; }
        public DateTime? TerminTarihi { get; set; }
        public DateTime? LOGOYariMamulGirisTarihi { get; set; }
        public int LotNo { get; set; }
        public int IstasyonOperasyonAtandiMi { get; set; }
        public string Adi { get; set; }
        public string Kod { get; set; }
        public bool Secim { get; set; }
        public int Cins { get; set; }
        public int MamulId { get; set; }
        /// <summary>
        /// Produced quantity. The work-queue test expects 5.0 from two PURETIM rows of 3.0 and 2.0
        /// whose URTROYID equals the operation id.
        /// </summary>
        public double MamulUretilenMiktar { get; set; }
        public double MamulRevizeEdilenMiktar { get; set; }
        public double MamulRevizeEdilmesiGerekenMiktar { get; set; }
    }
}
