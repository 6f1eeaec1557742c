// Stand-in for WinRT's Windows.Data.Pdf.PdfPageRenderOptions (Windows SDK): what part of a page to render, and at what pixel size.
using Windows.Foundation;

namespace Windows.Data.Pdf
{
    /// <summary>The part of a page to render (in device-independent pixels) and the pixel size of the image.</summary>
    public sealed class PdfPageRenderOptions
    {
        #region Properties

        /// <summary>Gets or sets the image width in pixels; 0 takes it from the source rectangle.</summary>
        public uint DestinationWidth { get; set; }

        /// <summary>Gets or sets the image height in pixels; 0 takes it from the source rectangle.</summary>
        public uint DestinationHeight { get; set; }

        /// <summary>Gets or sets the part of the page to render, in device-independent pixels from the top left; empty means the whole page.</summary>
        public Rect SourceRect { get; set; }

        #endregion
    }
}
