namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The icon that shows in the drag popup when the nodes cannot be dropped where the pointer is.
    /// </summary>
    internal class SfIconLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfIconLabel"/> class.
        /// </summary>
        internal SfIconLabel()
        {
            // Set once at construction; a style or later assignment replaces it.
            this.TextColor = Color.FromArgb("#B3261E");
        }
    }
}
