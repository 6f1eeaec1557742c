namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies when an edited value is written back to the data object.
    /// </summary>
    public enum DataFormCommitMode
    {
        /// <summary>
        /// The value is written when the editor loses focus.
        /// </summary>
        LostFocus,

        /// <summary>
        /// The value is written on each change in the editor.
        /// </summary>
        PropertyChanged,

        /// <summary>
        /// The value is written only by SfDataForm.Commit.
        /// </summary>
        Manual,
    }
}
