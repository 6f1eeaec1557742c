/*
 * Defines one desktop edit toolbar for each drawing-style annotation: rectangle, circle, line,
 * arrow, polygon, polyline, ink, eraser, free text and sticky note. Each is a subclass of
 * AnnotationsToolbarViewDesktop that passes its own toolbar name to the base constructor. C# runs
 * that base constructor first, so each constructor here only changes the visibility of buttons and
 * items the base has already built. Shape toolbars swap the generic shape button for the specific
 * one. Every toolbar then reveals the "ColorPickerSeparator" item and the style buttons that suit
 * its annotation, and skips any control that is null.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    #region Rectangle Annotation Toolbar
    internal class RectangleSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        /// <summary>
        /// The base constructor receives "RectangleAnnotationEditToolbar" and has finished before
        /// this body runs, so the buttons used here are the ones it created.
        /// </summary>
        public RectangleSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "RectangleAnnotationEditToolbar")
        {
            // Both buttons must exist before the swap. If either is null, neither visibility
            // changes, so a missing RectangleButton never leaves the generic shape button hidden
            // with nothing shown instead.
            if (ShapeButton != null && RectangleButton != null)
            {
                ShapeButton.IsVisible = false;
                RectangleButton.IsVisible = true;
            }
            // Takes the view of the first SfToolbarItem named "ColorPickerSeparator". Each
            // null-conditional step yields null when the toolbar, its item list or a matching item
            // is absent, and the check below then skips the separator.
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            // Visibility is only ever set to true in this constructor, so any button not mentioned
            // keeps whatever state the base constructor gave it.
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region Circle  Annotation Toolbar
    internal class CircleSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public CircleSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "CircleAnnotationEditToolbar")
        {
            // Follows the same sequence as the rectangle toolbar, with CircleButton taking the
            // place of the generic shape button.
            if (ShapeButton != null && CircleButton != null)
            {
                ShapeButton.IsVisible = false;
                CircleButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region Line Annotation Toolbar
    internal class LineSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public LineSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "LineAnnotationEditToolbar")
        {
            // Follows the same swap as the other shape toolbars, but uses LineButton.
            if (ShapeButton != null && LineButton != null)
            {
                ShapeButton.IsVisible = false;
                LineButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;

        }

    }
    #endregion

    #region Arrow Annotation Toolbar
    internal class ArrowSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public ArrowSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "ArrowAnnotationEditToolbar")
        {
            // Follows the same swap, but uses ArrowButton. The separator, color picker and
            // thickness steps below match the other shape toolbars.
            if (ShapeButton != null && ArrowButton != null)
            {
                ShapeButton.IsVisible = false;
                ArrowButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region Polygon Annotation Toolbar
    internal class PolygonSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public PolygonSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "PolygonAnnotationEditToolbar")
        {
            // This check differs from the other shape toolbars. It requires PolygonButton and
            // CloudButton to be non-null, but then only hides ShapeButton. The visibility of those
            // two buttons is left as the base constructor set it.
            if (ShapeButton != null && PolygonButton != null && CloudButton != null )
            {
                ShapeButton.IsVisible = false;

            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region Polyline Annotation Toolbar
    internal class PolylineSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public PolylineSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "PolylineAnnotationEditToolbar")
        {
            // Follows the same swap as the other shape toolbars, but uses PolylineButton.
            if (ShapeButton != null && PolylineButton != null)
            {
                ShapeButton.IsVisible = false;
                PolylineButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }

    }
    #endregion

    #region Ink Annotation Toolbar
    internal class InkSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public InkSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "InkAnnotationEditToolbar")
        {
            // Ink has no shape button to swap, so the constructor goes straight to the separator,
            // color picker and thickness controls.
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region Eraser Annotation Toolbar
    internal class EraserSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public EraserSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "EraserEditToolbar")
        {
            // The eraser reveals the separator and the thickness button but never touches
            // ColorPickerButton. Its color picker therefore keeps whatever visibility the base
            // constructor left.
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region FreeText Annotation Toolbar
    internal class FreeTextSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public FreeTextSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "FreeTextAnnotationEditToolbar")
        {
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            // Free text is the only toolbar in this group that reveals FreeTextFontSizeButton. It
            // also shows the color picker and thickness controls.
            if (FreeTextFontSizeButton != null)
                FreeTextFontSizeButton.IsVisible = true;
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = true;
        }
    }
    #endregion

    #region StickyNote Annotation Toolbar
    internal class StickyNoteSecondaryAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public StickyNoteSecondaryAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "StickyNoteAnnotationEditToolbar")
        {
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
            // Sticky notes are the one case here that sets ThicknessButton to false rather than
            // true. It is hidden explicitly whatever state the base gave it, and
            // StickyNoteIconsButton is shown.
            if (ThicknessButton != null)
                ThicknessButton.IsVisible = false;
            if (StickyNoteIconsButton != null)
                StickyNoteIconsButton.IsVisible = true;
        }
    }
    #endregion
}
