namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the direction of a flip.
    /// </summary>
    public enum ImageFlipDirection
    {
        /// <summary>Mirrors left and right.</summary>
        Horizontal,

        /// <summary>Mirrors top and bottom.</summary>
        Vertical,
    }
}
