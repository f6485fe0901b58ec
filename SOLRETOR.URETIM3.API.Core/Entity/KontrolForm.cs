/*
 * Maps one row of the KONTROLFORM table to an object: the form's module type, its form definition
 * and reference ids, a description, shipment details such as waybill, carrier, plate, driver,
 * weights and package info, and who created or last changed it and when. Two unmapped lists carry
 * related shipment and package data beside the row. The constructor creates both lists empty, so
 * callers can add to them without null checks.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SOLRETOR.URETIM3.API.Core.Models;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("KONTROLFORM")]
    public class KontrolForm
    {
        [Key, AutoIncrement, Column("ID")]
        public int Id { get; set; }

        [Column("TUR")]
        public KontrolFormModul Modul { get; set; }

        [Column("FORMTANIMREF")]
        public int FormTanimId { get; set; }

        [Column("UREF")]
        public int ReferansId { get; set; }

        [Column("ACK")]
        public string Aciklama { get; set; }

        [Column("KARGO_IRSALIYENO")]
        public string KargoIrsaliyeNo { get; set; }

        [Column("KARGO_FIRMA")]
        public string KargoFirma { get; set; }

        [Column("KARGO_PLAKA")]
        public string KargoPlaka { get; set; }

        [Column("KARGO_SOFOR")]
        public string KargoSofor { get; set; }

        [Column("KARGO_NET_AGIRLIK")]
        public double KargoNetAgirlik { get; set; }

        [Column("KARGO_BRUT_AGIRLIK")]
        public double KargoBrutAgirlik { get; set; }

        [Column("KARGO_KAP_BILGISI")]
        public int KargoKapBilgisi { get; set; }

        [Column("KARGO_ACK")]
        public string KargoAciklama { get; set; }

        [Column("OLUSTURAN")]
        public int OlusturanKullaniciId { get; set; }

        [Column("OLUS_TRH")]
        public System.DateTime OlusturmaTarihi { get; set; }

        /// <summary>
        /// The changing user and change date are nullable, so a row that was never edited can leave
        /// both empty, unlike the creation fields above.
        /// </summary>
        [Column("DEGISTIREN")]
        public int? DegistirenKullaniciId { get; set; }

        [Column("DEGIS_TRH")]
        public System.DateTime? DegistirmeTarihi { get; set; }

        /// <summary>
        /// Not mapped to a column and with a private setter, so the list created in the constructor
        /// stays the same instance and is filled by adding to it rather than by replacing it.
        /// </summary>
        [NotMapped]
        public List<KontrolSevk> SevkListesi { get; private set; }

        [NotMapped]
        public List<TanimliPaketViewModel> Paketler { get; private set; }

        public KontrolForm()
        {
            SevkListesi = new List<KontrolSevk>();
            Paketler = new List<TanimliPaketViewModel>();
        }
    }
}
