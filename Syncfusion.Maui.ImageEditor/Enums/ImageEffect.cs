namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the effects that can be applied on the image.
    /// </summary>
    [Flags]
    public enum ImageEffect
    {
        /// <summary>No effect.</summary>
        None = 0,

        /// <summary>Lightens or darkens the image.</summary>
        Brightness = 1,

        /// <summary>Blurs the image.</summary>
        Blur = 2,

        /// <summary>Strengthens or weakens the colours.</summary>
        Saturation = 4,

        /// <summary>Turns the colours round the colour wheel.</summary>
        Hue = 8,

        /// <summary>Makes the image transparent.</summary>
        Opacity = 16,

        /// <summary>Sharpens the edges.</summary>
        Sharpen = 32,

        /// <summary>Changes the exposure in stops.</summary>
        Exposure = 64,

        /// <summary>Spreads or narrows the tones.</summary>
        Contrast = 128,
    }
}
