namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies the kind of editor of an item.
    /// </summary>
    public enum DataFormEditorType
    {
        /// <summary>
        /// A one-line text editor (none of this part's editors; the item shows its label only).
        /// </summary>
        Text,

        /// <summary>
        /// A multi-line text editor (none of this part's editors; the item shows its label only).
        /// </summary>
        MultilineText,

        /// <summary>
        /// A password entry.
        /// </summary>
        Password,

        /// <summary>
        /// A numeric entry.
        /// </summary>
        Numeric,

        /// <summary>
        /// A check box.
        /// </summary>
        CheckBox,

        /// <summary>
        /// A combo box.
        /// </summary>
        ComboBox,

        /// <summary>
        /// An autocomplete.
        /// </summary>
        AutoComplete,
    }
}
