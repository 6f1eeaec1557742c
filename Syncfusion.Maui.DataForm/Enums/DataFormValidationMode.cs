namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies when an edited value is validated.
    /// </summary>
    public enum DataFormValidationMode
    {
        /// <summary>
        /// The value is validated when the editor loses focus.
        /// </summary>
        LostFocus,

        /// <summary>
        /// The value is validated on each change in the editor.
        /// </summary>
        PropertyChanged,

        /// <summary>
        /// The value is validated only by SfDataForm.Validate.
        /// </summary>
        Manual,
    }
}
