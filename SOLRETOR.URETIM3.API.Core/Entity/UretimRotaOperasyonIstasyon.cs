/*
 * Maps one row of URETIM_ROTA_OPERASYON_ISTASYON through the DataAnnotations Table and Column
 * attributes, binding each property to the upper-case column named above it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// One route operation at a station of a production order.
    /// </summary>
    [Table("URETIM_ROTA_OPERASYON_ISTASYON")]
    public class UretimRotaOperasyonIstasyon
    {
        [Column("ID")]
        public int Id { get; set; }
        [Column("URETIM_REFERANSI")]
        public int UretimReferansi { get; set; }
        [Column("ROTA_ID")]
        public int RotaId { get; set; }
        [Column("ROTA_NUMARASI")]
        public int RotaNumarasi { get; set; }
        [Column("ROTA")]
        public string Rota { get; set; }
        [Column("OPERASYON_ID")]
        public int OperasyonId { get; set; }
        [Column("OPERASYON_NUMARASI")]
        public int OperasyonNumarasi { get; set; }
        [Column("OPERASYON")]
        public string Operasyon { get; set; }
        [Column("OPERASYON_SIRA_NUMARASI")]
        public int OperasyonSiraNumarasi { get; set; }
        [Column("ISTASYON_ID")]
        public int IstasyonId { get; set; }
        [Column("ISTASYON_NUMARASI")]
        public int IstasyonNumarasi { get; set; }
        [Column("ISTASYON")]
        public string Istasyon { get; set; }
        /// <summary>
        /// The DURUM number is read as an OperasyonDurumu value.
        /// </summary>
        [Column("DURUM")]
        public OperasyonDurumu Durum { get; set; }
        /// <summary>
        /// Nullable, so a route station without a TARIF_ID reads as null rather than 0.
        /// </summary>
        [Column("TARIF_ID")]
        public int? TarifId { get; set; }
        /// <summary>
        /// NotMapped: this property has no column, so it stays null until code assigns it.
        /// </summary>
        [NotMapped]
        public Tarif TarifTanim { get; set; }
    }
}
