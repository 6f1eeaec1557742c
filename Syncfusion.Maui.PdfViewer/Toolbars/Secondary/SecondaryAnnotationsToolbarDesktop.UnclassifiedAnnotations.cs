namespace Syncfusion.Maui.PdfViewer
{
    #region Stamp Annotation Toolbar
    /// <summary>
    /// Represents the annotation toolbar view for a stamp annotation on a PDF document.
    /// </summary>
    internal class StampAnnotationToolbarViewDesktop : AnnotationsToolbarViewDesktop
    {
        /// <summary>
        /// No visibility changes here, so this toolbar keeps the layout the base builds for its
        /// name.
        /// </summary>
        public StampAnnotationToolbarViewDesktop(SfPdfViewer pdfviewer) : base(pdfviewer, "StampAnnotationEditToolbar")
        {

        }
    }
    #endregion
}
