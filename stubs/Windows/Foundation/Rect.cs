// Stand-in for WinRT's Windows.Foundation.Rect (Windows SDK): a rectangle, as PdfPageRenderOptions.SourceRect takes it.
namespace Windows.Foundation
{
    /// <summary>A rectangle in device-independent pixels: its left and top edges, its width and its height.</summary>
    public struct Rect
    {
        #region Constructor

        /// <summary>Initializes a rectangle from its left and top edges, width and height.</summary>
        public Rect(double x, double y, double width, double height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the left edge.</summary>
        public double X { get; set; }

        /// <summary>Gets or sets the top edge.</summary>
        public double Y { get; set; }

        /// <summary>Gets or sets the width.</summary>
        public double Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public double Height { get; set; }

        #endregion
    }
}
