namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// An item that edits a password in an entry that hides it.
    /// </summary>
    public class DataFormPasswordItem : DataFormItem
    {
        /// <summary>
        /// Gets or sets the keyboard of the entry.
        /// </summary>
        public Keyboard Keyboard { get; set; } = Keyboard.Default;

        /// <summary>
        /// Gets or sets the most characters the password may have.
        /// </summary>
        public int MaxLength { get; set; } = int.MaxValue;
    }
}
