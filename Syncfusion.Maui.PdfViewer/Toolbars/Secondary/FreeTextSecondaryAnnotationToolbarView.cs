using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the free text annotation secondary toolbar in the PDF viewer.
    /// </summary>
    internal class FreeTextSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public FreeTextSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) : base(pdfviewer, "FreeTextAnnotationEditToolbar")
        {
            // Shows the four text items one at a time. Each lookup stops quietly if the toolbar,
            // its items or that named item is missing, so the others still apply. Only the first
            // item with a given name changes.
            var textFillColorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextFillColor")?.View;
            if (textFillColorView != null)
            {
                textFillColorView.IsVisible = true;
            }
            var textColorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextColor")?.View;
            if (textColorView != null)
            {
                textColorView.IsVisible = true;
            }
            var textSizeView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextSize")?.View;
            if (textSizeView != null)
            {
                textSizeView.IsVisible = true;
            }
            // The separator is shown along with the text items; entries that are not toolbar items
            // are ignored by the type filter.
            var separatorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextPropertySeparator")?.View;
            if (separatorView != null)
            {
                separatorView.IsVisible = true;
            }
        }
    }
}
