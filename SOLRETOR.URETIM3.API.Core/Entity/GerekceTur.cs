/*
 * Six short-backed field types numbered 0 to 5 in declaration order. Each has a Display name that
 * a UI can show in place of the member name.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum GerekceTur : short
    {
        [Display(Name = "Yazı")]
        Yazi,
        [Display(Name = "Tam sayı")]
        TamSayi,
        [Display(Name = "Virgüllü Sayı")]
        VirgulluSayi,
        [Display(Name = "EvetHayir")]
        EvetHayir,
        [Display(Name = "Tarih")]
        Tarih,
        [Display(Name = "Seçenek")]
        Secenek
    }
}
