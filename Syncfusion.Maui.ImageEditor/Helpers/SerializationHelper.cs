/*
 * Converts annotation state to the data saved in a stream and back again. GetAnnotationData
 * flattens the bounds and stroke points into plain number arrays and writes colours as ARGB hex.
 * It then adds the colour and style fields that match the settings kind. GetAnnotationCache
 * reverses this, building text settings for text annotations and shape settings for every other
 * type.
 */
namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the conversion of annotations to and from the data that is saved to a stream.
    /// </summary>
    internal static class SerializationHelper
    {
        #region Internal methods

        /// <summary>
        /// Gets the data to save of an annotation.
        /// </summary>
        /// <param name="cache">The state of the annotation.</param>
        /// <returns>The data.</returns>
        internal static AnnotationDetails GetAnnotationData(AnnotationCache cache)
        {
            // Bounds become [X, Y, Width, Height], and each stroke's points flatten into
            // alternating X and Y values; for example, (1,2),(3,4) gives [1,2,3,4]. Without
            // settings, the opacity is saved as 1.
            var details = new AnnotationDetails
            {
                AnnotationType = cache.ShapeType,
                Bounds = new[] { cache.Bounds.X, cache.Bounds.Y, cache.Bounds.Width, cache.Bounds.Height },
                Points = cache.Points?.Select(stroke => stroke.SelectMany(point => new[] { point.X, point.Y }).ToArray()).ToList(),
                Opacity = cache.AnnotationSettings?.Opacity ?? 1,
                Text = cache.Text,
            };

            // Only shape and text settings write colour and style fields; any other settings kind
            // leaves those fields at their defaults.
            if (cache.AnnotationSettings is ImageEditorShapeSettings shape)
            {
                details.Color = shape.Color.ToArgbHex(true);
                details.IsFilled = shape.IsFilled;
                details.StrokeThickness = shape.StrokeThickness;
            }
            else if (cache.AnnotationSettings is ImageEditorTextSettings text)
            {
                details.Color = text.TextStyle.TextColor.ToArgbHex(true);
                details.FontSize = text.TextStyle.FontSize;
                details.FontFamily = text.TextStyle.FontFamily;
                details.FontAttributes = text.TextStyle.FontAttributes;
                details.TextAlignment = text.TextAlignment;
                // A missing or non-solid background brush goes through BrushToColorConverter and
                // is saved as transparent.
                details.Background = ImageHelper.BrushToColorConverter(text.Background).ToArgbHex(true);
            }

            return details;
        }

        /// <summary>
        /// Gets the state of an annotation from saved data.
        /// </summary>
        /// <param name="details">The data.</param>
        /// <returns>The state, with a new id.</returns>
        internal static AnnotationCache GetAnnotationCache(AnnotationDetails details)
        {
            ImageEditorAnnotationSettings settings;
            // Only the Text type gets text settings; every other annotation type is rebuilt with
            // shape settings.
            if (details.AnnotationType == AnnotationShape.Text)
            {
                // A missing font family becomes an empty string, and a missing background becomes
                // the fully transparent "#00000000".
                settings = new ImageEditorTextSettings
                {
                    TextStyle = new ImageEditorTextStyle
                    {
                        TextColor = Color.FromArgb(details.Color),
                        FontSize = details.FontSize,
                        FontFamily = details.FontFamily ?? string.Empty,
                        FontAttributes = details.FontAttributes,
                    },
                    TextAlignment = details.TextAlignment,
                    Background = new SolidColorBrush(Color.FromArgb(details.Background ?? "#00000000")),
                };
            }
            else
            {
                settings = new ImageEditorShapeSettings
                {
                    Color = Color.FromArgb(details.Color),
                    IsFilled = details.IsFilled,
                    StrokeThickness = details.StrokeThickness,
                };
            }

            // Opacity is set after the settings kind is chosen, so both kinds receive it.
            settings.Opacity = details.Opacity;
            // Bounds that are not exactly four numbers become Rect.Zero. Points are read in pairs
            // up to stroke.Length / 2, so a trailing odd value is dropped; for example, [1,2,3]
            // gives only (1,2).
            return new AnnotationCache
            {
                ShapeType = details.AnnotationType,
                AnnotationSettings = settings,
                Bounds = details.Bounds.Length == 4 ? new Rect(details.Bounds[0], details.Bounds[1], details.Bounds[2], details.Bounds[3]) : Rect.Zero,
                Points = details.Points?.Select(stroke => Enumerable.Range(0, stroke.Length / 2).Select(index => new Point(stroke[2 * index], stroke[(2 * index) + 1])).ToList()).ToList(),
                Text = details.Text,
                NewViewSize = details.NewViewSize,
            };
        }

        #endregion
    }
}
