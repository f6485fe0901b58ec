namespace Support.Markers
{
    /// <summary>
    /// Hook of the string decryptor's attributes; like ProtectionHelper.Initialize it does nothing.
    /// </summary>
    internal static class MarkerHost
    {
        public static void EnsureLoaded()
        {
        }
    }
}
