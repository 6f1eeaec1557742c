namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The default label of a node's content.
    /// </summary>
    internal class SfTreeViewItemLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfTreeViewItemLabel"/> class.
        /// </summary>
        internal SfTreeViewItemLabel()
        {
            // The property initializer runs before this body, so this copies its value once; later
            // changes to ContentForegroundColor do not reach TextColor.
            this.TextColor = this.ContentForegroundColor;
        }

        /// <summary>
        /// Gets or sets the text colour of a node that is not selected.
        /// </summary>
        internal Color ContentForegroundColor { get; set; } = Color.FromArgb("#1C1B1F");
    }
}
