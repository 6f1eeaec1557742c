namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The texts that the scheduler shows.
    /// </summary>
    internal static class SfSchedulerResources
    {
        /// <summary>
        /// The texts by key.
        /// </summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "NoEvents", "No events" },
            { "AllDay", "All Day" },
        };

        /// <summary>
        /// Gets the text of a key, or the key when it has none.
        /// </summary>
        internal static string GetLocalizedString(string key)
        {
            // An unknown key comes back unchanged, so a missing entry shows its key instead of
            // failing.
            return Texts.TryGetValue(key, out string? text) ? text : key;
        }
    }
}
