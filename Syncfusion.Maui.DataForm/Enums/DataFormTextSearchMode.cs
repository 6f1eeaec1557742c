namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies how typed text is matched against the items of a drop-down editor.
    /// </summary>
    public enum DataFormTextSearchMode
    {
        /// <summary>
        /// Items whose text starts with the typed text match.
        /// </summary>
        StartsWith,

        /// <summary>
        /// Items whose text contains the typed text match.
        /// </summary>
        Contains,
    }
}
