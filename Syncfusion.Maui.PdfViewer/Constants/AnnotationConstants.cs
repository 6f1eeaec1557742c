namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The sizes and factors the annotation views share.</summary>
    internal static class AnnotationConstants
    {
        /// <summary>Gets or sets the zoom factor of the viewer.</summary>
        internal static double ZoomFactor { get; set; } = 1;

        /// <summary>Gets or sets how many view units a PDF point takes.</summary>
        internal static double PageSizeMultiplier { get; set; } = 1;

        /// <summary>Gets the margin between an annotation and its selector.</summary>
        internal static int SelectionBorderMargin => 8;

        /// <summary>Gets the thickness of the selector.</summary>
        internal static int SelectionBorderThickness => 1;

        /// <summary>Gets the font size of a new free text.</summary>
        internal static double FontSize => 12;

        /// <summary>Gets the size of the arcs of a cloud border.</summary>
        internal static float ArcSizeOfCloud => 9;

        /// <summary>Gets the font size of a typed signature.</summary>
        internal static float SignatureFontSize => 24;

        /// <summary>Gets the size of a sticky note icon.</summary>
        internal static float StickyNoteSize => 24;

        /// <summary>Gets the largest size of an annotation.</summary>
        internal static Size DefaultMaximumSize => new Size(double.MaxValue, double.MaxValue);

        /// <summary>Gets the smallest size of an annotation.</summary>
        internal static Size DefaultMinimumSize => new Size(10, 10);

        /// <summary>Gets the size of the APPROVED stamp.</summary>
        internal static Size ApprovedStampSize => new Size(120, 30);

        /// <summary>Gets the size of the AS IS stamp.</summary>
        internal static Size AsIsStampSize => new Size(84, 30);

        /// <summary>Gets the size of the COMPLETED stamp.</summary>
        internal static Size CompletedStamSize => new Size(132, 30);

        /// <summary>Gets the size of the CONFIDENTIAL stamp.</summary>
        internal static Size ConfidentialStampSize => new Size(168, 30);

        /// <summary>Gets the size of the DEPARTMENTAL stamp.</summary>
        internal static Size DepartmentalStampSize => new Size(168, 30);

        /// <summary>Gets the size of the DRAFT stamp.</summary>
        internal static Size DraftStampSize => new Size(84, 30);

        /// <summary>Gets the size of the EXPIRED stamp.</summary>
        internal static Size ExpiredStampSize => new Size(108, 30);

        /// <summary>Gets the size of the FINAL stamp.</summary>
        internal static Size FinalStampSize => new Size(84, 30);

        /// <summary>Gets the size of the FOR COMMENT stamp.</summary>
        internal static Size ForCommentStampSize => new Size(156, 30);

        /// <summary>Gets the size of the FOR PUBLIC RELEASE stamp.</summary>
        internal static Size ForPublicReleaseStampSize => new Size(240, 30);

        /// <summary>Gets the size of the INFORMATION ONLY stamp.</summary>
        internal static Size InformationOnlyStampSize => new Size(216, 30);

        /// <summary>Gets the size of the NOT APPROVED stamp.</summary>
        internal static Size NotApprovedStampSize => new Size(168, 30);

        /// <summary>Gets the size of the NOT FOR PUBLIC RELEASE stamp.</summary>
        internal static Size NotForPublicReleaseStamSize => new Size(288, 30);

        /// <summary>Gets the size of the PRELIMINARY RESULTS stamp.</summary>
        internal static Size PreliminaryResultsStampSize => new Size(252, 30);

        /// <summary>Gets the size of the VOID stamp.</summary>
        internal static Size VoidStampSize => new Size(72, 30);
    }
}
