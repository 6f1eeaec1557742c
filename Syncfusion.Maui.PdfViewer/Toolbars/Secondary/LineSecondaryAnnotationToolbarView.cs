using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the line secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class LineSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public LineSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer): base(pdfviewer, "LineAnnotationEditToolbar")
        {
            // Runs after the base constructor. Only the first item named "AnnotationType" is
            // shown, and nothing happens when the toolbar, its items or that item is missing.
            var annotationTypeView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (annotationTypeView != null)
            {
                annotationTypeView.IsVisible = true;
            }
        }
    }
}
