namespace SOLRETOR.URETIM3.API.Core.Models
{
    /// <summary>
    /// The permissions of a user, built from the YETKI text of KULLANICI.
    /// </summary>
    public class KullaniciYetki
    {
        public KullaniciYetki(string yetki)
        {
        }
    }
}
