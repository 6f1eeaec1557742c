namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Where a rectangle is placed in the view when the view goes to it.</summary>
    internal enum DisplayPosition
    {
        /// <summary>At the top of the view.</summary>
        Start,

        /// <summary>In the middle of the view.</summary>
        Center,

        /// <summary>Where it is least moved.</summary>
        Auto,
    }
}
