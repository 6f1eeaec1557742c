// Stand-in for WinRT's Windows.Foundation.Size (Windows SDK): a width and a height, as PdfPage.Size gives them.
namespace Windows.Foundation
{
    /// <summary>A width and a height in device-independent pixels.</summary>
    public struct Size
    {
        #region Constructor

        /// <summary>Initializes a size of the given width and height.</summary>
        public Size(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the width.</summary>
        public double Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public double Height { get; set; }

        #endregion
    }
}
