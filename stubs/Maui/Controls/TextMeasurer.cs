// Stand-in for the text measuring that a MAUI platform does: a plain estimate from the font size (half an em
// a character, a little more when bold; 1.2 em a line), wrapping at the width given.
namespace Microsoft.Maui.Controls
{
    /// <summary>Measures text without a platform font.</summary>
    internal static class TextMeasurer
    {
        /// <summary>Measures text at a font size, wrapped within the width when it is finite.</summary>
        internal static Size Measure(string? text, double fontSize, FontAttributes attributes = FontAttributes.None, double widthConstraint = double.PositiveInfinity)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Size.Zero;
            }

            double charWidth = fontSize * ((attributes & FontAttributes.Bold) != 0 ? 0.55 : 0.5);
            double lineHeight = fontSize * 1.2;
            double width = 0;
            int lines = 0;
            foreach (string line in text.Split('\n'))
            {
                double lineWidth = line.Length * charWidth;
                if (!double.IsInfinity(widthConstraint) && widthConstraint > charWidth && lineWidth > widthConstraint)
                {
                    int perLine = Math.Max(1, (int)(widthConstraint / charWidth));
                    lines += (int)Math.Ceiling(line.Length / (double)perLine);
                    width = Math.Max(width, perLine * charWidth);
                }
                else
                {
                    lines++;
                    width = Math.Max(width, lineWidth);
                }
            }

            return new Size(Math.Ceiling(width), Math.Ceiling(lines * lineHeight));
        }
    }
}
