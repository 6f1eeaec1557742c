using System.Linq;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a view for the eraser annotation toolbar in the PDF viewer.
    /// </summary>
    internal class EraserSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EraserSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PDF viewer instance.</param>
        public EraserSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) : base(pdfviewer, "EraserEditToolbar")
        {
            // Hides the fill and stroke pickers and shows the annotation type item. Each lookup is
            // skipped when the toolbar, its item list or the named item is missing, so the other
            // steps still apply.
            var fillColorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "FillColor")?.View;
            if (fillColorView != null)
            {
                fillColorView.IsVisible = false;
            }
            // The name searched is exactly "StokeColor"; an item under any other name keeps its
            // visibility.
            var strokeColorView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "StokeColor")?.View;
            if (strokeColorView != null)
            {
                strokeColorView.IsVisible = false;
            }
            var annotationTypeView = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (annotationTypeView != null)
            {
                annotationTypeView.IsVisible = true;
            }
        }
    }
}
