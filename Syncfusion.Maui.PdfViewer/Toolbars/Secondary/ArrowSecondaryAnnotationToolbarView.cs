using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the arrow secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class ArrowSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrowSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public ArrowSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer): base(pdfviewer, "ArrowAnnotationEditToolbar")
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
