/*
 * Gathers one control form's data into a single object: its module and form definition, operator
 * notes, the Kargo delivery fields, two row lists and the Siparis header fields. The constructor
 * is the only logic, and it starts both lists empty so callers can add rows without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class KontrolFormViewModel
    {
        /// <summary>
        /// KargoKontrolFormId
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// MRP Junction'dan gelir!
        /// </summary>
        public KontrolFormModul Modul { get; set; }

        /// <summary>
        /// Routing'den gelir!
        /// </summary>
        public int FormTanimId { get; set; }
        public int ReferansId { get; set; }

        /// <summary>
        /// Operatörden
        /// </summary>
        public string Aciklama { get; set; }
        public string KargoIrsaliyeNo { get; set; }
        public string KargoFirma { get; set; }
        public string KargoPlaka { get; set; }
        public string KargoSofor { get; set; }
        public double KargoNetAgirlik { get; set; }
        public double KargoBrutAgirlik { get; set; }
        public int KargoKapBilgisi { get; set; }
        public string KargoAciklama { get; set; }

        /// <summary>
        /// Both lists are public fields rather than properties, so any caller can replace the
        /// constructor's empty list, including with null.
        /// </summary>
        public List<KontrolSevkViewModel> SevkListesi;
        public List<TanimliPaketViewModel> PaketListesi;

        public string SiparisNumarasi { get; set; }
        public string SiparisBelgeNumarasi { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset SiparisTarihi reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime SiparisTarihi { get; set; }
        public string SiparisFirmasi { get; set; }
        public string SiparisAciklamasi { get; set; }

        public KontrolFormViewModel()
        {
            SevkListesi = new List<KontrolSevkViewModel>();
            PaketListesi = new List<TanimliPaketViewModel>();
        }

    }
}
