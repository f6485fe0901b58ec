/*
 * Maps one row of the PURETIM table to a partial production entry. The entry holds an approved
 * quantity with its date and note, and links by plain integer ids to a production, station,
 * operation, user and product. It also carries optional shipped, rejected and revised quantities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("PURETIM")]
    public class ParcaliUretim
    {
        [AutoIncrement, Key, Column("ID")]
        public int Id { get; set; }

        /// <summary>
        /// The property says approved, but the stored column is MIKTAR, which raw SQL has to use.
        /// </summary>
        [Column("MIKTAR")]
        public double MiktarOnay { get; set; }
        
        [Column("TARIH")]
        public DateTime Tarih { get; set; }

        /// <summary>
        /// MaxLength caps this note at 150 characters, while RetSebep allows 100 and RetAciklama
        /// 250.
        /// </summary>
        [Column("ACK"), MaxLength(150)]
        public string Aciklama { get; set; }

        [Column("UREF")]
        public int UretimId { get; set; }

        [Column("ISTID")]
        public int IstasyonId { get; set; }

        [Column("OPRSID")]
        public int OperasyonId { get; set; }

        [Column("KULID")]
        public int KullaniciId { get; set; }

        [Column("OLUSTURMA_TARIHI")]
        public DateTime OlusturmaTarihi { get; set; }
        
        [Column("MAMULID")]
        public int UretimMamulId { get; set; }

        /// <summary>
        /// Unlike the other ids, this property keeps its column name as it stands.
        /// </summary>
        [Column("URTROYID")]
        public int URTROYID { get; set; }

        [Column("OPRSSIRA")]
        public int OperasyonSira { get; set; }

        /// <summary>
        /// This and the other nullable quantities may be missing from a row, so readers must handle
        /// null rather than assume zero.
        /// </summary>
        [Column("SEVKEDILENMIKTAR")]
        public double? SevkEdilenMiktar { get; set; }
       
        [Column("RETMIKTAR")]
        public double? MiktarRet { get; set; }
        
        [Column("RETSEBEP"), MaxLength(100)]
        public string RetSebep { get; set; }

        [Column("RETACIKLAMA"), MaxLength(250)]
        public string RetAciklama { get; set; }

        [Column("REVIZEMIKTAR")]
        public double? RevizeEdilenMiktar { get; set; }
    }
}
