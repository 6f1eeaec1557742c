using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents an interactive element that extends the SfView class.
    /// </summary>
    internal class InteractiveElement : SfView
    {
        /// <summary>
        /// Gets or sets the bounds of the element at 100% zoom percentage.
        /// </summary>
        internal Rect UnscaledBounds { get; set; }
        
        /// <summary>
        /// Gets or sets the page number associated with the element.
        /// </summary>
        internal int PageNumber { get; set; }
    }
}
