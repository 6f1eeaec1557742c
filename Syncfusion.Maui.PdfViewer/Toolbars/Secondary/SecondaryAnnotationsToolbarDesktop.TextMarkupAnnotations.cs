/*
 * Defines desktop edit toolbars for the four text markup annotations: highlight, strikeout,
 * underline and squiggly. Each is a subclass of AnnotationsToolbarViewDesktop that names its
 * toolbar to the base constructor. Once the base has built the controls, each constructor hides
 * the generic TextMarkupButton in favour of its own markup button, provided both exist. It then
 * reveals the "ColorPickerSeparator" item and the color picker. None of them touches a thickness
 * button, so that control keeps the visibility the base constructor set.
 */
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    #region Highlight Annotation Toolbar
    internal class HighlightAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public HighlightAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "HighlightAnnotationEditToolbar")
        {
            // The swap happens only when both buttons are non-null. Otherwise both keep their base
            // visibility, so a missing HighlightButton never leaves the generic markup button
            // hidden with nothing shown in its place.
            if (TextMarkupButton != null && HighlightButton != null)
            {
                TextMarkupButton.IsVisible = false;
                HighlightButton.IsVisible = true;

            }
            // Looks up the first toolbar item named "ColorPickerSeparator" through a
            // null-conditional chain. A missing toolbar, item list or match leaves item1 null, and
            // the separator is then skipped.
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
        }
    }
    #endregion

    #region StrikeOut Annotation Toolbar
    internal class StrikeOutAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public StrikeOutAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "StrikeOutAnnotationEditToolbar")
        {
            // Follows the same guarded swap as the highlight toolbar, with StrikeoutButton as the
            // replacement.
            if (TextMarkupButton != null && StrikeoutButton != null)
            {
                TextMarkupButton.IsVisible = false;
                StrikeoutButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
        }
    }
    #endregion

    #region Underline Annotation Toolbar
    internal class UnderlineAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public UnderlineAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "UnderlineAnnotationEditToolbar")
        {
            // Follows the same guarded swap, with UnderlineButton as the replacement.
            if (TextMarkupButton != null && UnderlineButton != null)
            {
                TextMarkupButton.IsVisible = false;
                UnderlineButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
        }
    }
    #endregion

    #region Squiggly Annotation Toolbar
    internal class SquigglyAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        public SquigglyAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "SquigglyAnnotationEditToolbar")
        {
            // Follows the same guarded swap, with SquigglyButton as the replacement. The separator
            // and color picker steps below match the other markup toolbars.
            if (TextMarkupButton != null && SquigglyButton != null)
            {
                TextMarkupButton.IsVisible = false;
                SquigglyButton.IsVisible = true;
            }
            var item1 = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
            if (item1 != null)
            {
                item1.IsVisible = true;
            }
            if (ColorPickerButton != null)
                ColorPickerButton.IsVisible = true;
        }
    }
    #endregion
}
