using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the rectangle secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class RectangleSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public RectangleSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) :base(pdfviewer, "RectangleAnnotationEditToolbar")
        {
            // The base constructor has already run, so its items are searched here. Only the first
            // item named "FillColor" is shown, and a missing toolbar, list or item is skipped.
            var fillColorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "FillColor")?.View;
            if (fillColorView != null)
            {
                fillColorView.IsVisible = true;
            }
            // This lookup does not depend on the fill step and still runs when "FillColor" is
            // absent.
            var annotationTypeView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (annotationTypeView != null)
            {
                annotationTypeView.IsVisible = true;
            }
        }
    }
}
