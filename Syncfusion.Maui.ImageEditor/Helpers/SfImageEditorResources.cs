namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the texts the image editor shows (English).
    /// </summary>
    internal static class SfImageEditorResources
    {
        #region Fields

        /// <summary>The texts whose key is not already the English text.</summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            ["DoubleArrow"] = "Double arrow",
            ["DottedArrow"] = "Dotted arrow",
            ["DottedDoubleArrow"] = "Dotted double arrow",
            ["DefaultText"] = "Default",
            ["KaushanScript"] = "Kaushan Script",
            ["PinyonScript"] = "Pinyon Script",
            ["custom"] = "Custom",
            ["original"] = "Original",
            ["circle"] = "Circle",
            ["ellipse"] = "Ellipse",
            ["square"] = "Square",
            ["Double tab to activate"] = "Double tap to activate",
        };

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets the text of a key.
        /// </summary>
        /// <param name="key">The key: an item name or an English text.</param>
        /// <returns>The text.</returns>
        internal static string GetLocalizedString(string key)
        {
            // Keys not in the table come back unchanged, so a name that already reads as English
            // needs no entry. The lookup is case-sensitive, so the shape item "Circle" is returned
            // as it stands while the crop item "circle" is mapped.
            return Texts.TryGetValue(key, out string? text) ? text : key;
        }

        #endregion
    }
}
