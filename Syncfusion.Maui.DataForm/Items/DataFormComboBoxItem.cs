namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that chooses its value from a list in a combo box.
    /// </summary>
    public class DataFormComboBoxItem : DataFormListItem
    {
        /// <summary>
        /// Gets or sets a value indicating whether the user may type in the combo box.
        /// </summary>
        public bool IsEditable { get; set; }
    }
}
