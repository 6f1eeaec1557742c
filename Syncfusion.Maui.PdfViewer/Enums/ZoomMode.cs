namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies how the zoom factor follows the view size.</summary>
    public enum ZoomMode
    {
        /// <summary>The zoom factor is set by code or input.</summary>
        Default,

        /// <summary>The whole current page fits the view.</summary>
        FitToPage,

        /// <summary>The widest page fits the view's width.</summary>
        FitToWidth,
    }
}
