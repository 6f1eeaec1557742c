namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The round badge around the number of dragged nodes.
    /// </summary>
    internal class SfNumericBorder : Border
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfNumericBorder"/> class.
        /// </summary>
        internal SfNumericBorder()
        {
            // A new brush per badge, in the same colour as ProgressIndicator.ArcColor and
            // TreeViewItem.DropIndicatorColor.
            this.Background = new SolidColorBrush(Color.FromArgb("#6750A4"));
        }
    }
}
