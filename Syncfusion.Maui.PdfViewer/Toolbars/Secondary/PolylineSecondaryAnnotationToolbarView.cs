using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the polyline secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class PolylineSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolylineSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public PolylineSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer): base(pdfviewer, "PolylineAnnotationEditToolbar")
        {
            // The base constructor has already run, so its items are searched here. A missing
            // toolbar, item list or "AnnotationType" item leaves the view unchanged.
            var annotationTypeView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (annotationTypeView != null)
            {
                annotationTypeView.IsVisible = true;
            }
        }
    }
}
