namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The label that shows an empty view object as text.
    /// </summary>
    internal class EmptyViewLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyViewLabel"/> class.
        /// </summary>
        /// <param name="treeViewItem">The row of the empty view.</param>
        internal EmptyViewLabel(TreeViewItem treeViewItem)
        {
            // The row is fixed here; the property has no setter.
            this.TreeViewItem = treeViewItem;
            // Both alignments centre the text within the label's own bounds.
            this.HorizontalTextAlignment = TextAlignment.Center;
            this.VerticalTextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// Gets the row of the empty view.
        /// </summary>
        internal TreeViewItem TreeViewItem { get; }
    }
}
