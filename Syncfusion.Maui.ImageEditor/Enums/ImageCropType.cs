namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the shapes and ratios of a crop.
    /// </summary>
    [Flags]
    public enum ImageCropType
    {
        /// <summary>A rectangle of any size.</summary>
        Free = 1,

        /// <summary>A rectangle of the image's own ratio.</summary>
        Original = 2,

        /// <summary>A square.</summary>
        Square = 4,

        /// <summary>A rectangle of a given ratio.</summary>
        Ratio = 8,

        /// <summary>A circle.</summary>
        Circle = 16,

        /// <summary>An ellipse.</summary>
        Ellipse = 32,
    }
}
