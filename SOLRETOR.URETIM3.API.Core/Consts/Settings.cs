namespace SOLRETOR.URETIM3.API.Core.Consts
{
    /// <summary>
    /// Process-wide settings, set by Startup from the configuration.
    /// </summary>
    public static class Settings
    {
        public static string WEB_HOOKS_LOG_FILE_NAME { get; set; }
        public static string TOKEN_SECRET_KEY { get; set; }
        public static string LISANS_SERVIS_URL { get; set; }
    }
}
