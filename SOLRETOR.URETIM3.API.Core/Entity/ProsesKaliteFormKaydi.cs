/*
 * Maps a PROSESKALITEFORMKAYDI row: FormId, UretimId, who saved it and when, an optional editor
 * and edit time, and a status enum. Alanlar and Degerler are NotMapped, so the table mapping
 * neither reads nor writes them; code that needs them must fill them itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("PROSESKALITEFORMKAYDI")]
    public class ProsesKaliteFormKaydi
    {
        [Key]
        [AutoIncrement]
        [Column("ID")]
        public int Id { get; set; }
        [Column("FORMID")]
        public int FormId { get; set; }
        [Column("URETIMID")]
        public int UretimId { get; set; }
        [Column("KAYIT_KULID")]
        public int KaydedenKullaniciId { get; set; }
        [Column("KAYIT_TARIHI")]
        public DateTime KayitTarihi { get; set; }
        /// <summary>
        /// Nullable, so a record with no edit can keep both editor columns null while the save
        /// columns stay required.
        /// </summary>
        [Column("DUZENLEME_KULID")]
        public int? DuzenleyenKullaniciId { get; set; }
        [Column("DUZENLEME_TARIHI")]
        public DateTime? DuzenlenmeTarihi { get; set; }
        [Column("STATUS")]
        public ProsesKaliteFormKaydiStatus Status { get; set; }

        [NotMapped]
        public List<ProsesKaliteFormAlan> Alanlar { get; set; }
        [NotMapped]
        public List<ProsesKaliteFormDeger> Degerler { get; set; }
    }
}
