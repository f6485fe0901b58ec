/*
 * Describes a process quality form as three tables linked by integer ids: a form, its fields and
 * each field's options. ProsesKaliteFormAlan points to its form through FormId, and
 * ProsesKaliteFormAlanSecenek points to its field through FormAlanId. No navigation properties
 * exist, so the NotMapped lists Alanlar and Secenekler stay empty after loading. Code that reads
 * the child rows has to fill them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("PROSESKALITEFORM")]
    public class ProsesKaliteForm
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("ACK")]
        public string FormAdi { get; set; }

        [Column("MAMULRESIMLERINIGOSTER")]
        public bool MamulResimleriniGoruntule { get; set; }

        [Column("OZELLIKLERIGORUNTULE")]
        public bool OzellikleriGoruntule { get; set; }

        [NotMapped]
        public List<ProsesKaliteFormAlan> Alanlar { get; set; }
    }

    [Table("PROSESKALITEFORMALAN")]
    public class ProsesKaliteFormAlan
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("FORMID")]
        public int FormId { get; set; }

        [Column("ACK")]
        public string AlanAdi { get; set; }

        /// <summary>
        /// The field type is stored in TUR as the numeric value of the enum.
        /// </summary>
        [Column("TUR")]
        public ProsesKaliteFormAlanTuru Tur { get; set; }

        [Column("VARSAYILANDEGER")]
        public string VarsayilanDeger { get; set; }

        /// <summary>
        /// Sira is a short value that orders the fields within one form.
        /// </summary>
        [Column("SIRA")]
        public short Sira { get; set; }

        /// <summary>
        /// Either bound may be null, so code that treats the pair as a range must check both.
        /// </summary>
        [Column("BASLANGICDEGER")]
        public decimal? BaslangicDeger { get; set; }

        [Column("BITISDEGER")]
        public decimal? BitisDeger { get; set; }

        [Column("EKACK")]
        public string EkAciklama { get; set; }

        [NotMapped]
        public List<ProsesKaliteFormAlanSecenek> Secenekler { get; set; }
    }

    [Table("PROSESKALITEFORMALANSECENEK")]
    public class ProsesKaliteFormAlanSecenek
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("FORMALANID")]
        public int FormAlanId { get; set; }

        [Column("ACK")]
        public string Deger { get; set; }
    }
}
