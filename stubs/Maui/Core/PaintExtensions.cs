// Stand-in for .NET MAUI Core's Microsoft.Maui.Graphics.PaintExtensions (not in the Microsoft.Maui.Graphics package).
namespace Microsoft.Maui.Graphics
{
    /// <summary>Helpers of paints.</summary>
    public static class PaintExtensions
    {
        /// <summary>Gets the colour of a solid paint; other paints give their foreground or background colour.</summary>
        public static Color? ToColor(this Paint? paint)
        {
            return paint is SolidPaint solid ? solid.Color : paint?.ForegroundColor ?? paint?.BackgroundColor;
        }
    }
}
