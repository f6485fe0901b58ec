/*
 * Describes one quality form field and the value stored for it, with optional range bounds,
 * choices and photos.
 */
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class ProsesKaliteKontrolFormAlanDegerViewModel

    {
        public int AlanId { get; set; }
        public Entity.ProsesKaliteFormAlanTuru AlanTuru { get; set; }
        public string AlanAciklamasi { get; set; }
        /// <summary>
        /// Nullable, so a field can be carried without an id for a stored value.
        /// </summary>
        public int? DegerId { get; set; }
        public string Deger { get; set; }
        /// <summary>
        /// Both bounds are nullable decimals, so either end of a range may be absent.
        /// </summary>
        public decimal? BaslangicDeger { get; set; }
        public decimal? BitisDeger { get; set; }
        public string EkAciklama { get; set; }
        /// <summary>
        /// Neither list is initialized, so both are null until assigned.
        /// </summary>
        public List<string> Secenekler { get; set; }
        public List<Entity.ProsesKaliteFormFotograf> Goruntuler { get; set; } 
    }
}
