using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Defines the color for highlighting search results in the PDF viewer.
    /// </summary>
    public class TextSearchSettings
    {
        /// <summary>
        /// Gets or sets the highlight color for the current search result.
        /// </summary>
        public Color CurrentMatchHighlightColor
        { 
            get; 
            // The channels are 0–255 integers. The current match uses orange at alpha 80, which is
            // more opaque than the others.
            set; 
        } = Color.FromRgba(249, 125, 0, 80);

        /// <summary>
        /// Gets or sets the highlight color for other search results in the PDF text.
        /// </summary>
        public Color OtherMatchesHighlightColor
        { 
            get; 
            // Yellow at alpha 50, lighter than the current-match default so the current match
            // stands out.
            set; 
        } = Color.FromRgba(255, 255, 0, 50);


    }
}
