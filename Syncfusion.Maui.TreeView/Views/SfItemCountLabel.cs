namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// The label of the number of dragged nodes.
    /// </summary>
    internal class SfItemCountLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfItemCountLabel"/> class.
        /// </summary>
        internal SfItemCountLabel()
        {
            // Both values are set once at construction; a style or later assignment replaces
            // either.
            this.TextColor = Colors.White;
            this.HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
