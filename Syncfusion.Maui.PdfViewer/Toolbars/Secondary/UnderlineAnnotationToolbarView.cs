/*
 * Sets up an underline annotation's edit toolbar. It forwards the viewer and a toolbar name to the
 * base view, then changes the visibility of scrollable-toolbar items, found by their names.
 */
using System.Linq;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    internal class UnderlineAnnotationToolbarView: SecondaryAnnotationToolbarView
    {
    
        /// <summary>
        /// The body runs after the base constructor. It makes "FillColor" and "AnnotationType"
        /// visible and hides "StokeColor" and "Thickness".
        /// </summary>
        public UnderlineAnnotationToolbarView(SfPdfViewer pdfviewer) : base (pdfviewer, "UnderlineAnnotationEditToolbar")
        {
            // The chain of ?. operators lets a null toolbar, a null item list or a name with no
            // match pass silently. If two items share a name, only the first one changes.
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "FillColor")?.View is { } fillColorView) fillColorView.IsVisible = true;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "StokeColor")?.View is { } strokeColorView) strokeColorView.IsVisible = false;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Thickness")?.View is { } thicknessView) thicknessView.IsVisible = false;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View is { } annotationTypeView) annotationTypeView.IsVisible = true;
        }
    }
}
