/*
 * Bit flags held as int with Display labels, so members combine bitwise. For example,
 * GenelBilgiler | Sevk is 5. Bit value 2 has no name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Flags]
    public enum FormTanimModul : int
    {
        [Display(Name = "Hiçbiri")]
        Hicbiri = 0,
        [Display(Name = "Genel Bilgiler")]
        GenelBilgiler = 1,
        [Display(Name = "Sevk")]
        Sevk = 4,
        [Display(Name = "Kargo Bilgileri")]
        KargoBilgileri = 8,
    }
}
