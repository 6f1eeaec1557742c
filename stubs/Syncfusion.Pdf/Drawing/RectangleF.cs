// Stand-in for the maker's PDF library (Syncfusion.Drawing): a rectangle in PDF page points, its origin at the top left.
namespace Syncfusion.Drawing
{
    /// <summary>A rectangle with float location and size; a value, so a copy can be changed on its own.</summary>
    public struct RectangleF
    {
        #region Constructors

        /// <summary>Creates a rectangle at the given location with the given size.</summary>
        public RectangleF(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>Creates a rectangle at a point with a size.</summary>
        public RectangleF(PointF location, SizeF size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the left edge.</summary>
        public float X { get; set; }

        /// <summary>Gets or sets the top edge.</summary>
        public float Y { get; set; }

        /// <summary>Gets or sets the width.</summary>
        public float Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public float Height { get; set; }

        /// <summary>Gets the right edge.</summary>
        public float Right => this.X + this.Width;

        /// <summary>Gets the top-left corner.</summary>
        public PointF Location => new PointF(this.X, this.Y);

        #endregion
    }
}
