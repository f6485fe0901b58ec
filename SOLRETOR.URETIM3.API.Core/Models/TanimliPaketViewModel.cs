/*
 * Plain data holder with no behavior that pairs identifiers, codes and quantities with a list of
 * Entity.TanimliPaketIcerik rows for a caller to fill and read.
 */
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class TanimliPaketViewModel
    {
        public int Id { get; set; }
        public int MalzemeId { get; set; }
        public string MalzemeKod { get; set; }
        public string MalzemeAciklama { get; set; }
        public int PaketId { get; set; }
        public string Paket { get; set; }
        public string Barkod { get; set; }
        public string PaketBirimi { get; set; }
        public int MalzemeMiktari { get; set; }
        public int ParcaMiktari { get; set; }
        /// <summary>
        /// Unlike the int quantities, this is a double and can hold fractional values.
        /// </summary>
        public double KontrolMiktari { get; set; }
        public bool KontrolEdildiMi { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<Entity.TanimliPaketIcerik> Icerikler { get; set; }
    }
}
