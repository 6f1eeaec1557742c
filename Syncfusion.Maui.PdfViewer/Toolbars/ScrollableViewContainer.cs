namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A scrollable view container that allows vertical scrolling of its content.
    /// </summary>
    internal class ScrollableViewContainer : Syncfusion.Maui.Core.SfView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollableViewContainer"/> class.
        /// </summary>
        public ScrollableViewContainer()
        {

        }


    }
}
