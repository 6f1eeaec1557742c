/*
 * Sets up a sticky note's edit toolbar. It hands the viewer and a toolbar name to the base view,
 * then toggles the visibility of items found by name in the scrollable toolbar. It uses the same
 * pattern as the text-markup toolbars, with one extra lookup for "Notes".
 */
using System.Linq;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    internal class StickyNoteSecondaryAnnotationToolbarView: SecondaryAnnotationToolbarView
    {
    
        /// <summary>
        /// The body runs after the base constructor. Five lookups show "FillColor", "Notes" and
        /// "AnnotationType" and hide "StokeColor" and "Thickness".
        /// </summary>
        public StickyNoteSecondaryAnnotationToolbarView(SfPdfViewer pdfviewer) : base (pdfviewer, "StickyNoteAnnotationEditToolbar")
        {
            // Every lookup is null-guarded, so a missing toolbar, item or view is skipped, and
            // only the first item with a given name is affected.
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "FillColor")?.View is { } fillColorView) fillColorView.IsVisible = true;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Notes")?.View is { } notesView) notesView.IsVisible = true;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "StokeColor")?.View is { } strokeColorView) strokeColorView.IsVisible = false;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Thickness")?.View is { } thicknessView) thicknessView.IsVisible = false;
            if (ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View is { } annotationTypeView) annotationTypeView.IsVisible = true;
        }
    }
}
