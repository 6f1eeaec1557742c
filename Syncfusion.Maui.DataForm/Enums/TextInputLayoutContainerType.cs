namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies the container that a text input layout draws around an editor.
    /// </summary>
    public enum TextInputLayoutContainerType
    {
        /// <summary>
        /// A filled box with an underline.
        /// </summary>
        Filled,

        /// <summary>
        /// An outline around the editor.
        /// </summary>
        Outlined,

        /// <summary>
        /// An underline only.
        /// </summary>
        None,
    }
}
