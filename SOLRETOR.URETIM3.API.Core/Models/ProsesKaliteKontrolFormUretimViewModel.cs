/*
 * Extends the production entity with one count of saved process quality form records.
 */
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class ProsesKaliteKontrolFormUretimViewModel : Entity.Uretim
    {
        public int KayitliProsesKaliteKontrolFormAdedi { get; set; }
    }
}
