namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits a true or false value in a check box.
    /// </summary>
    public class DataFormCheckBoxItem : DataFormItem
    {
        /// <summary>
        /// Gets or sets the colour of the check box.
        /// </summary>
        public Color? Color { get; set; }
    }
}
