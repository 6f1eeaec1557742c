// Stand-in for .NET MAUI's VisualElement.CaptureAsync: draws the view as laid out, with its children, into a PNG through
// SkiaSharp (the Microsoft.Maui.Graphics.Skia stand-in): backgrounds, borders with their stroke, label text in its colour,
// size and weight, and the SfViews that draw themselves. A view not laid out yet gives no image, as on a platform.
using Microsoft.Maui.Graphics.Skia;
using Microsoft.Maui.Media;
using SkiaSharp;

namespace Microsoft.Maui.Controls
{
    /// <summary>Captures views.</summary>
    public static class VisualElementCaptureExtensions
    {
        #region Methods

        /// <summary>Captures the view at its laid-out size as a PNG; null when it has no size.</summary>
        public static Task<IScreenshotResult?> CaptureAsync(this VisualElement view)
        {
            int width = (int)Math.Ceiling(view.Width);
            int height = (int)Math.Ceiling(view.Height);
            if (width <= 0 || height <= 0)
            {
                return Task.FromResult<IScreenshotResult?>(null);
            }

            using SKBitmap bitmap = new SKBitmap(width, height);
            using (SKCanvas target = new SKCanvas(bitmap))
            {
                target.Clear(SKColors.Transparent);
                Paint(new SkiaCanvas { Canvas = target }, view, new RectF(0, 0, (float)view.Width, (float)view.Height));
            }

            using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return Task.FromResult<IScreenshotResult?>(new ScreenshotResult(png.ToArray(), width, height));
        }

        /// <summary>Draws a view and its children at its bounds on the canvas.</summary>
        private static void Paint(ICanvas canvas, VisualElement view, RectF bounds)
        {
            if (!view.IsVisible)
            {
                return;
            }

            canvas.SaveState();
            canvas.Alpha = (float)view.Opacity;
            Color? background = (view.Background as SolidColorBrush)?.Color ?? view.BackgroundColor;
            if (background != null)
            {
                canvas.FillColor = background;
                canvas.FillRectangle(bounds);
            }

            if (view is Border { Stroke: SolidColorBrush { Color: { } stroke } } border && border.StrokeThickness > 0)
            {
                float inset = (float)border.StrokeThickness / 2;
                canvas.StrokeColor = stroke;
                canvas.StrokeSize = (float)border.StrokeThickness;
                canvas.DrawRectangle(bounds.X + inset, bounds.Y + inset, bounds.Width - (2 * inset), bounds.Height - (2 * inset));
            }
            else if (view is Label label && !string.IsNullOrEmpty(label.Text))
            {
                canvas.FontColor = label.TextColor ?? Colors.Black;
                canvas.FontSize = (float)label.FontSize;
                canvas.Font = new Font(label.FontFamily, (label.FontAttributes & FontAttributes.Bold) != 0 ? FontWeights.Bold : FontWeights.Normal);
                canvas.DrawString(label.Text, bounds.X, bounds.Y, bounds.Width, bounds.Height, ToAlignment(label.HorizontalTextAlignment), (VerticalAlignment)ToAlignment(label.VerticalTextAlignment));
            }
            else if (view is IDrawable drawable)
            {
                canvas.Translate(bounds.X, bounds.Y);
                drawable.Draw(canvas, new RectF(0, 0, bounds.Width, bounds.Height));
                canvas.Translate(-bounds.X, -bounds.Y);
            }

            foreach (VisualElement child in view.LogicalChildrenInternal.OfType<VisualElement>())
            {
                Rect frame = child.Frame;
                Paint(canvas, child, new RectF(bounds.X + (float)frame.X, bounds.Y + (float)frame.Y, (float)frame.Width, (float)frame.Height));
            }

            canvas.RestoreState();
        }

        /// <summary>Converts a text alignment into the horizontal alignment of drawn text.</summary>
        private static HorizontalAlignment ToAlignment(TextAlignment alignment)
        {
            return alignment switch
            {
                TextAlignment.Center => HorizontalAlignment.Center,
                TextAlignment.End => HorizontalAlignment.Right,
                _ => HorizontalAlignment.Left,
            };
        }

        #endregion
    }
}
