/*
 * Describes a process quality form for one production, with its display flags, result status and
 * list of fields with their values.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class ProsesKaliteKontrolFormViewModel

    {
        /// <summary>
        /// Nullable, so the form can be carried with no saved record id.
        /// </summary>
        public int? KayitId { get; set; }
        public int UretimId { get; set; }
        public int FormId { get; set; }
        public string FormAdi { get; set; }
        public bool OzellikleriniGoster { get; set; }
        public bool MamulResimleriniGoster { get; set; }
        public ProsesKaliteFormKaydiStatus Sonuc { get; set; }
        /// <summary>
        /// Not initialized, so it is null until assigned.
        /// </summary>
        public List<ProsesKaliteKontrolFormAlanDegerViewModel> AlanVeDegerler { get; set; } 
    }
}
