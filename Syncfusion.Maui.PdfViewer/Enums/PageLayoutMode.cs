namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies how the pages are laid out.</summary>
    public enum PageLayoutMode
    {
        /// <summary>The pages follow one another in one vertical scroll.</summary>
        Continuous,

        /// <summary>One page shows at a time; a swipe goes to the next or previous page.</summary>
        Single,
    }
}
