namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// An operation at a station with its quantities.
    /// </summary>
    public class IstasyonOperasyonu
    {
        public int Id { get; set; }
        public int MamulId { get; set; }
        public double MamulUretilenMiktar { get; set; }
        public double MamulRevizeEdilenMiktar { get; set; }
        public double MamulRevizeEdilmesiGerekenMiktar { get; set; }
    }
}
