namespace Stubs
{
    /// <summary>
    /// Strings of the licence cache, filled by Startup from appsettings.json.
    /// </summary>
    public static class Strings
    {
        public static string CacheDir { get; set; }
        public static string CryptoDataKey { get; set; }
    }
}
