/*
 * Summarizes one saved process quality form record: who created it and when, who last edited it,
 * and its result status.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using System;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class ProsesKaliteKontrolFormKaydiViewModel
    {
        public int Id { get; set; }
        public DateTime KayitTarihi { get; set; }
        public int KaydedenKullaniciId { get; set; }
        public string KaydedenKullanici { get; set; }
        /// <summary>
        /// The edit fields are nullable, unlike the creation fields, so they can stay empty; the
        /// user is kept as both an id and a name.
        /// </summary>
        public DateTime? DuzenlemeTarihi { get; set; }
        public int? DuzenleyenKullaniciId { get; set; }
        public string DuzenleyenKullanici { get; set; }
        public ProsesKaliteFormKaydiStatus Sonuc { get; set; }
    }
}
