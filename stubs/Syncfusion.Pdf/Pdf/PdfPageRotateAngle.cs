// Stand-in for the maker's PDF library (Syncfusion.Pdf): the rotation a page is shown at (its /Rotate entry).
namespace Syncfusion.Pdf
{
    /// <summary>The clockwise angle a page is shown at.</summary>
    public enum PdfPageRotateAngle
    {
        /// <summary>Not rotated.</summary>
        RotateAngle0,

        /// <summary>Rotated a quarter turn clockwise.</summary>
        RotateAngle90,

        /// <summary>Rotated half a turn.</summary>
        RotateAngle180,

        /// <summary>Rotated three quarter turns clockwise.</summary>
        RotateAngle270,
    }
}
