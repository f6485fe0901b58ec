/*
 * Maps one row of the TANIMLIPAKET table to an object through Table and Column attributes: package
 * unit, several package quantities, and a Modul column typed as TanimliPaketModul. An Icerikler
 * list is excluded from mapping and starts empty, so code outside the mapping fills it.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Table("TANIMLIPAKET")]
    public class TanimliPaket
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("MODUL")]
        public TanimliPaketModul Modul { get; set; }

        [Column("REF")]
        public int Ref { get; set; }

        [Column("PAKETID")]
        public int PaketId { get; set; }

        [Column("PAKETBIRIMI")]
        public string PaketBirimi { get; set; }

        [Column("PAKETMIKTARI")]
        public double PaketMiktari { get; set; }

        [Column("PAKETMAMULMIKTARI")]
        public double PaketMamulMiktari { get; set; }

        [Column("MAMULBIRIMID")]
        public int MamulBirimiId { get; set; }

        [Column("PAKETTOPLAMMIKTARI")]
        public double PaketToplamMiktari { get; set; }

        [Column("ADETSATIRNO")]
        public double AdetSatirNo { get; set; }

        /// <summary>
        /// NotMapped with a private setter: the list is never read from or written to a column, and
        /// callers change its contents rather than replace it.
        /// </summary>
        [NotMapped]
        public List<TanimliPaketIcerik> Icerikler { get; private set; }

        public TanimliPaket()
        {
            // Starts each instance with an empty list, never null.
            this.Icerikler = new List<TanimliPaketIcerik>();
        }
    }
}
