using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the ink secondary annotation toolbar in the PDF viewer.
    /// </summary>
    internal class InkSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InkSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public InkSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) : base(pdfviewer, "InkAnnotationEditToolbar")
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
