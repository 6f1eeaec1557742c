// Stand-in for the maker's PDF library (Syncfusion.Drawing): a point in PDF page points.
namespace Syncfusion.Drawing
{
    /// <summary>A point with float coordinates.</summary>
    public struct PointF
    {
        #region Constructor

        /// <summary>Creates a point at the given coordinates.</summary>
        public PointF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the horizontal coordinate.</summary>
        public float X { get; set; }

        /// <summary>Gets or sets the vertical coordinate.</summary>
        public float Y { get; set; }

        #endregion
    }
}
