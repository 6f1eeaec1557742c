namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies how the items of the form are laid out.
    /// </summary>
    public enum DataFormLayoutType
    {
        /// <summary>
        /// A label beside or above a plain editor.
        /// </summary>
        Default,

        /// <summary>
        /// Each editor in a text input layout, with its label as the hint.
        /// </summary>
        TextInputLayout,

        /// <summary>
        /// The name the combo box and autocomplete editors use for <see cref="Default"/>.
        /// </summary>
        TextBox = Default,

        /// <summary>
        /// The name the numeric and password editors use for <see cref="Default"/>.
        /// </summary>
        Inline = Default,
    }
}
