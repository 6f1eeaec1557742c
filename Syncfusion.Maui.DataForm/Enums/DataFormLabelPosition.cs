namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies where the label of an item stands relative to its editor.
    /// </summary>
    public enum DataFormLabelPosition
    {
        /// <summary>
        /// The label stands left of the editor.
        /// </summary>
        Left,

        /// <summary>
        /// The label stands above the editor.
        /// </summary>
        Top,
    }
}
