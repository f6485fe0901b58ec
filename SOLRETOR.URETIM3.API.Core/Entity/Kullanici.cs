using Newtonsoft.Json;
using SOLRETOR.URETIM3.API.Core.Abstract;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Maps one KULLANICI row. Members marked NotMapped are not columns.
    /// </summary>
    [Table("KULLANICI")]
    public class Kullanici : IEntity
    {
        /// <summary>
        /// [ID] [int] IDENTITY(1,1) NOT NULL,
        /// </summary>
        [Column("ID")]
        public int Id { get; set; }

        /// <summary>
        /// [KULLANICI] [nvarchar](50) NOT NULL,
        /// </summary>
        [Column("KULLANICI")]
        public string Ad { get; set; }


        /// <summary>
        /// [SIFRE] [nvarchar](50) NOT NULL,
        /// </summary>
        [Column("SIFRE")]
        public string Sifre { get; set; }

        /// <summary>
        /// [YETKI] [nvarchar](50) NOT NULL,
        /// </summary>
        [Column("YETKI")]
        public string Yetki { get; set; }

        /// <summary>
        /// [FIRMANO] [smallint] NOT NULL,
        /// </summary>
        [Column("FIRMANO")]
        public short FirmaNo { get; set; }

        /// <summary>
        /// [DONEMNO] [smallint] NOT NULL
        /// </summary>
        [Column("DONEMNO")]
        public short DonemNo { get; set; }

        /// <summary>
        /// Rebuilt from Yetki on every read, so it always matches the current string and edits to
        /// the returned object are not kept.
        /// </summary>
        [NotMapped]
        public KullaniciYetki Yetkiler => new KullaniciYetki(Yetki);

        /// <summary>
        /// These lists have no initializer, so they stay null until assigned.
        /// </summary>
        [NotMapped]
        public List<KullaniciKolonYetki> UretimKolonYetkiler { get; set; }
        [NotMapped]
        public List<KullaniciKolonYetki> MamulKolonYetkiler { get; set; }
        [NotMapped]
        public List<KullaniciKolonYetki> SarfKolonYetkiler { get; set; }
        [NotMapped]
        public List<KullaniciKolonYetki> SiparisKolonYetkiler { get; set; }
        public Kullanici()
        {
        }
    }

}
