namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The keys of the viewer's theme resources that views look up by name.</summary>
    internal static class SfPdfViewerThemeResources
    {
        /// <summary>The key of the scroll head's background colour.</summary>
        internal const string SfPdfViewerNormalScrollHeadBackgroundColor = nameof(SfPdfViewerNormalScrollHeadBackgroundColor);

        /// <summary>The key of the scroll head's border colour.</summary>
        internal const string SfPdfViewerNormalScrollHeadBorderColor = nameof(SfPdfViewerNormalScrollHeadBorderColor);

        /// <summary>The key of the scroll head's border thickness.</summary>
        internal const string SfPdfViewerNormalScrollHeadBorderThickness = nameof(SfPdfViewerNormalScrollHeadBorderThickness);

        /// <summary>The key of the scroll head's font size.</summary>
        internal const string SfPdfViewerNormalScrollHeadFontSize = nameof(SfPdfViewerNormalScrollHeadFontSize);

        /// <summary>The key of the scroll head's text colour.</summary>
        internal const string SfPdfViewerNormalScrollHeadTextColor = nameof(SfPdfViewerNormalScrollHeadTextColor);

        /// <summary>The key of the scroll head's corner radius.</summary>
        internal const string SfPdfViewerNormalScrollHeadCornerRadius = nameof(SfPdfViewerNormalScrollHeadCornerRadius);
    }
}
