namespace SOLRETOR.URETIM3.API.Core.Consts
{
    /// <summary>
    /// LSN values of a licence that are not day counts.
    /// </summary>
    public static class LisansConst
    {
        public const string ESKI = "ESKI";
        public const string DENEME = "DENEME";
        public const string TAMAM = "TAMAM";
    }
}
