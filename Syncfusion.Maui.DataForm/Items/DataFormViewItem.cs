namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The base of the items of the form: an editable property or a group of them.
    /// </summary>
    public abstract class DataFormViewItem : Element
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the item is shown.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether the item is a group.
        /// </summary>
        internal virtual bool IsGroup => false;

        /// <summary>
        /// Gets or sets the row of the item in the layout; -1 when it is not laid out.
        /// </summary>
        internal int RowIndex { get; set; } = -1;

        /// <summary>
        /// Gets or sets the column of the item in its row.
        /// </summary>
        internal int ColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets the form the item is in.
        /// </summary>
        internal IDataFormInfo? DataFormInfo { get; set; }

        #endregion
    }
}
