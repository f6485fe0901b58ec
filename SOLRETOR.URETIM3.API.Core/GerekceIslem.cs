/*
 * Flag set declared in the global namespace, with bits 1, 2, 4 and 8 and Display labels. For
 * example, Baslat | Iptal is 9.
 */
using System;
using System.ComponentModel.DataAnnotations;

[Flags]
public enum GerekceIslem : short
{
    [Display(Name = "Hiçbiri")]
    Hicbiri = 0,
    [Display(Name = "Başlat")]
    Baslat = 1,
    [Display(Name = "Durdur")]
    Durdur = 2,
    [Display(Name = "Tamamlandı")]
    Tamamlandi = 4,
    [Display(Name = "İptal")]
    Iptal = 8
}
