/*
 * Carries one material row with its reference ids, quantities, dimensions, approval flag and
 * barcode list; it has no behaviour beyond starting every new instance with an empty barcode list.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SOLRETOR.URETIM3.API.Core.Entity;
using Newtonsoft.Json;

namespace SOLRETOR.URETIM3.API.Core.Models
{
	public class KontrolSevkViewModel
	{
		public int Id { get; set; }
		public int LOGOFirmaNumarasi { get; set; }
		public KontrolFormModul Modul { get; set; }
		public int FormTanimiId { get; set; }
		public int ReferansId { get; set; }
        public int UretimId { get; set; }
		public KontrolSevkMalzemeTuru Tur { get; set; }
		public int MalzemeId { get; set; }
		public string Kod { get; set; }
		public string Aciklama { get; set; }
		public string Birim { get; set; }
		public double Miktar { get; set; }
		public double KontrolMiktari { get; set; }
		public double KontrolEdilenMiktar { get; set; }
		public bool Onay { get; set; }
		public double En { get; set; }
		public double Boy { get; set; }
		public double Yukseklik { get; set; }
		public double Desi { get; set; }
		public string SatirAciklamasi { get; set; }
		/// <summary>
		/// The setter is private, so outside code cannot replace the list or set it to null; the
		/// constructor creates it once, and callers add barcodes to that same list.
		/// </summary>
		public List<string> Barkodlar { get; private set; }

		public KontrolSevkViewModel()
		{
			Barkodlar = new List<string>();
		}
	}
}
