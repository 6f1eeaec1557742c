/*
 * Adapts the shared secondary annotation toolbar for stamps. The base constructor receives the
 * viewer and the "StampAnnotationEditToolbar" name, then this constructor finds items by Name,
 * hides Thickness, and shows Opacity and AnnotationType.
 */
using System.Linq;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    class StampSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public StampSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) : base(pdfviewer, "StampAnnotationEditToolbar")
        {
            // If the toolbar, its items or a matching item is missing, the chain yields null and
            // the step is skipped. If names repeat, the first match is used.
            var thicknessField = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Thickness")?.View;
            if (thicknessField != null)
            {
                thicknessField.IsVisible = false;
            }
            var opacityField = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Opacity")?.View;
            if (opacityField != null)
            {
                opacityField.IsVisible =true ;
                // Left margin 0; top, right and bottom 16.
                opacityField.Margin=new Thickness(0,16,16,16);
            }
            var annotationSelectionField = ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (annotationSelectionField != null)
            {
                annotationSelectionField.IsVisible = true;
            }
        }
    }

}
