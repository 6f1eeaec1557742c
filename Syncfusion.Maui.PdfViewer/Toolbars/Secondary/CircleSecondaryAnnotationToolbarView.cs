using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the circle secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class CircleSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public CircleSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer): base(pdfviewer, "CircleAnnotationEditToolbar")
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
