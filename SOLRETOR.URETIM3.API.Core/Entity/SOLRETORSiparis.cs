/*
 * Maps one row of the RSTSIPARIS table to an object, binding each property to a named column
 * through data-annotation Table and Column attributes. Besides these columns it carries an
 * Uretimler list that is excluded from mapping, so code outside the column mapping must fill it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("RSTSIPARIS")]
    public class SOLRETORSiparis
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("SIPARISTARIHI")]
        public DateTime SiparisTarihi { get; set; }

        [Column("SIPARISNO")]
        public string SiparisNumarasi { get; set; }

        [Column("TERMINTARIHI")]
        public DateTime TerminTarihi { get; set;  }

        [Column("PRJKOD")]
        public string ProjeKodu { get; set;  }

        [Column("CARI")]
        public string Cari { get; set; }

        [Column("BELGENO")]
        public string BelgeNumarasi { get; set;  }

        [Column("OZELKOD")]
        public string OzelKod { get; set; }

        [Column("OZELKOD2")]
        public string OzelKod2 { get; set;  }

        [Column("OZELKOD3")]
        public string OzelKod3 { get; set;  }

        [Column("ADRES1")]
        public string Adres1 { get; set;  }

        [Column("ADRES2")]
        public string Adres2 { get; set; }

        [Column("ULKE")]
        public string Ulke { get; set; }

        [Column("IL")]
        public string Il { get; set; }

        [Column("ILCE")]
        public string Ilce { get; set;  }

        [Column("BOLGE_EYALET")]
        public string BolgeEyalet { get; set;  }

        [Column("ACIKLAMA1")]
        public string Aciklama { get; set;  }

        [Column("ACIKLAMA2")]
        public string Aciklama2 { get; set;  }

        [Column("ACIKLAMA3")]
        public string Aciklama3 { get; set;  }

        [Column("ACIKLAMA4")]
        public string Aciklama4 { get; set;  }

        /// <summary>
        /// Creator reference and creation date are non-nullable, so every mapped row must supply
        /// both values.
        /// </summary>
        [Column("OLUSTURAN")]
        public int OlusturanKullaniciReferansi { get; set;  }

        [Column("OLUS_TRH")]
        public DateTime OlusturmaTarihi { get; set;  }

        /// <summary>
        /// The change reference and change date are nullable, unlike the creation pair, so a row
        /// can leave them empty.
        /// </summary>
        [Column("DEGISTIREN")]
        public int? DegistirenKullaniciReferansi { get; set;  }

        [Column("DEGIS_TRH")]
        public DateTime? DegistirmeTarihi { get; set;  }

        /// <summary>
        /// NotMapped keeps this list out of the column mapping. The private setter means callers
        /// can only add to, remove from or clear the list the constructor created; they cannot
        /// replace it.
        /// </summary>
        [NotMapped]
        public List<Uretim> Uretimler { get; private set;  }

        public SOLRETORSiparis()
        {
            // Creating the list here means every new instance starts with an empty list rather
            // than null, so callers can add to it without a null check.
            this.Uretimler = new List<Uretim>();
        }
    }
}
