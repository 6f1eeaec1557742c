// Stand-in for the maker's PDF library (Syncfusion.Drawing): a size in PDF page points.
namespace Syncfusion.Drawing
{
    /// <summary>A size with float width and height.</summary>
    public struct SizeF
    {
        #region Constructor

        /// <summary>Creates a size of the given width and height.</summary>
        public SizeF(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }

        #endregion

        #region Properties

        /// <summary>Gets the size of no width and no height.</summary>
        public static SizeF Empty => default;

        /// <summary>Gets or sets the width.</summary>
        public float Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public float Height { get; set; }

        #endregion
    }
}
