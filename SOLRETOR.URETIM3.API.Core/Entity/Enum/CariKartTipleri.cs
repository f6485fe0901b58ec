namespace SOLRETOR.URETIM3.API.Core.Entity.Enum
{
    /// <summary>
    /// LOGO customer card types (CARDTYPE).
    /// </summary>
    public enum CariKartTipleri
    {
        Alici = 1,
        AliciSatici = 3
    }
}
