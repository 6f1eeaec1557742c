namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies the kind of editor of an item.
    /// </summary>
    public enum DataFormEditorType
    {
        /// <summary>
        /// A one-line text entry.
        /// </summary>
        Text,

        /// <summary>
        /// A multi-line text editor.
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

        /// <summary>
        /// A date picker.
        /// </summary>
        Date,

        /// <summary>
        /// A time picker.
        /// </summary>
        Time,

        /// <summary>
        /// A picker of one item from a list.
        /// </summary>
        Picker,
    }
}
