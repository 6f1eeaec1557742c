using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;
using Windows.Storage.Streams;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the pixel work of the editor on SkiaSharp: decoding and encoding, turning, cropping, effects, and
    /// drawing the annotations into the image.
    /// </summary>
    internal static class ImageEditorHelper
    {
        #region Internal methods

        /// <summary>
        /// Draws the annotations of a layer into an image (or, without one, onto the layer's background) and encodes it.
        /// </summary>
        /// <param name="image">The encoded image, or null.</param>
        /// <param name="layer">The annotation layer, or null.</param>
        /// <param name="fileType">The file type to encode in.</param>
        /// <param name="imageSize">The pixel size to give the result; by default the image's, or the layer's.</param>
        /// <returns>The encoded result.</returns>
        internal static Task<IRandomAccessStream> GetMergedStream(IRandomAccessStream? image, AnnotationsLayout? layer, string fileType, Size? imageSize = null)
        {
            using SKBitmap? source = image == null ? null : Decode(image.AsStream());
            // Without a layer the size is zero, which serves both as the last fallback for the
            // output size and as the guard that skips annotation drawing below.
            Size layerSize = layer == null ? Size.Zero : new Size(layer.Width, layer.Height);
            // The explicit size wins, then the decoded image's pixels, then the layer's size; e.g.
            // a 1200x800 image under a 600x400 layer gives a 1200x800 result.
            Size size = imageSize ?? (source != null ? new Size(source.Width, source.Height) : layerSize);
            // SKBitmap needs at least one pixel per side, so with neither image nor layer the
            // result is a 1x1 transparent bitmap.
            int width = Math.Max(1, (int)Math.Round(size.Width));
            int height = Math.Max(1, (int)Math.Round(size.Height));
            using SKBitmap result = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using (SKCanvas skCanvas = new SKCanvas(result))
            {
                // Areas the image does not cover stay transparent, which a PNG keeps and a JPEG
                // does not.
                skCanvas.Clear(SKColors.Transparent);
                if (source != null)
                {
                    using SKImage sourceImage = SKImage.FromBitmap(source);
                    // Drawing into the destination rectangle stretches the image when the
                    // requested size differs from its own.
                    skCanvas.DrawImage(sourceImage, new SKRect(0, 0, width, height), new SKSamplingOptions(SKFilterMode.Linear));
                }

                // A zero-sized layer is skipped because the scale below divides by its width and
                // height.
                if (layer != null && layerSize.Width > 0 && layerSize.Height > 0)
                {
                    var canvas = new SkiaCanvas { Canvas = skCanvas };
                    // Annotations are laid out in layer coordinates; e.g. a 600x400 layer in a
                    // 1200x800 result scales by 2, so a point at (10,10) lands at (20,20).
                    canvas.Scale((float)(width / layerSize.Width), (float)(height / layerSize.Height));
                    // The background is filled only without an image, since over an image it would
                    // hide it.
                    if (source == null && layer.Background is SolidColorBrush { Color: not null } background)
                    {
                        canvas.FillColor = background.Color;
                        canvas.FillRectangle(0, 0, (float)layerSize.Width, (float)layerSize.Height);
                    }

                    // Only visible annotation views are drawn, in child order, so later children
                    // end up on top; the cast below assumes each such child is also IDrawable and
                    // throws otherwise.
                    foreach (View child in layer.Children.OfType<View>().Where(child => child is IAnnotationView && child.IsVisible))
                    {
                        // Saving and restoring keeps one annotation's transforms, clip and colours
                        // from carrying into the next.
                        canvas.SaveState();
                        ((IDrawable)child).Draw(canvas, new RectF(0, 0, (float)layerSize.Width, (float)layerSize.Height));
                        canvas.RestoreState();
                    }
                }
            }

            // All work is synchronous; the result is only wrapped in a completed task.
            return Task.FromResult(ToStream(Encode(result, fileType)));
        }

        /// <summary>
        /// Reads a stream from its start into bytes.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The bytes.</returns>
        internal static byte[] GetImageStreamAsBytes(Stream stream)
        {
            // Rewinding makes a stream read before copy whole; a non-seekable one copies from
            // wherever it stands.
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            using MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }

        /// <summary>
        /// Decodes an image from a stream read from its start; null when it is no image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The pixels.</returns>
        internal static SKBitmap? Decode(Stream stream)
        {
            // The bytes are copied first so the codec reads a seekable memory stream; empty input
            // yields no codec and a null result.
            byte[] bytes = GetImageStreamAsBytes(stream);
            using SKCodec? codec = bytes.Length == 0 ? null : SKCodec.Create(new MemoryStream(bytes));
            return Decode(codec);
        }

        /// <summary>
        /// Decodes an image through its codec; null without one (no image).
        /// </summary>
        /// <param name="codec">The codec of the image's bytes.</param>
        /// <returns>The pixels.</returns>
        internal static SKBitmap? Decode(SKCodec? codec)
        {
            // The copy to Rgba8888 gives every later step one pixel layout, so per-pixel arrays of
            // two bitmaps line up.
            return codec == null ? null : SKBitmap.Decode(codec)?.Copy(SKColorType.Rgba8888);
        }

        /// <summary>
        /// Encodes pixels in a file type ("Png" or "Jpeg").
        /// </summary>
        /// <param name="bitmap">The pixels.</param>
        /// <param name="fileType">The file type.</param>
        /// <returns>The encoded bytes.</returns>
        internal static byte[] Encode(SKBitmap bitmap, string fileType)
        {
            // Only "Jpeg" or "jpg", in any case, give JPEG; every other type gives PNG. The
            // quality of 90 affects JPEG only, since PNG is lossless.
            bool isJpeg = fileType.Equals(nameof(ImageFileType.Jpeg), StringComparison.OrdinalIgnoreCase) || fileType.Equals("jpg", StringComparison.OrdinalIgnoreCase);
            using SKData data = bitmap.Encode(isJpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 90);
            return data.ToArray();
        }

        /// <summary>
        /// Wraps bytes in a random-access stream.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The stream.</returns>
        internal static IRandomAccessStream ToStream(byte[] bytes)
        {
            // The memory stream backs the result and stays open; the caller owns disposing it.
            return new MemoryStream(bytes).AsRandomAccessStream();
        }

        /// <summary>
        /// Turns pixels by 90 degrees clockwise, or flips them.
        /// </summary>
        /// <param name="bitmap">The pixels.</param>
        /// <param name="flipDirection">The flip, or null for the turn.</param>
        /// <returns>The new pixels.</returns>
        internal static SKBitmap Transform(SKBitmap bitmap, ImageFlipDirection? flipDirection)
        {
            bool turn = flipDirection == null;
            // A turn swaps the sides, so 400x300 becomes 300x400.
            SKBitmap result = new SKBitmap(turn ? bitmap.Height : bitmap.Width, turn ? bitmap.Width : bitmap.Height, bitmap.ColorType, bitmap.AlphaType);
            using SKCanvas canvas = new SKCanvas(result);
            canvas.Clear(SKColors.Transparent);
            if (turn)
            {
                // Turning about the origin moves the image to negative x; shifting by the old
                // height first brings it back, so the top-left pixel of a 400x300 image lands at
                // (300,0).
                canvas.Translate(bitmap.Height, 0);
                canvas.RotateDegrees(90);
            }
            else if (flipDirection == ImageFlipDirection.Horizontal)
            {
                // Mirroring alone would put x at -x; shifting by the width maps x to width - x.
                canvas.Translate(bitmap.Width, 0);
                canvas.Scale(-1, 1);
            }
            else
            {
                // Every flip that is not horizontal is treated as vertical.
                canvas.Translate(0, bitmap.Height);
                canvas.Scale(1, -1);
            }

            using SKImage image = SKImage.FromBitmap(bitmap);
            canvas.DrawImage(image, 0, 0, new SKSamplingOptions(SKFilterMode.Linear));
            // The caller owns the new bitmap; the input is left undisposed.
            return result;
        }

        /// <summary>
        /// Cuts a rectangle of pixels out; a circle or ellipse crop leaves the corners transparent.
        /// </summary>
        /// <param name="bitmap">The pixels.</param>
        /// <param name="rect">The rectangle in pixels.</param>
        /// <param name="cropType">The crop type's name.</param>
        /// <returns>The new pixels.</returns>
        internal static SKBitmap Crop(SKBitmap bitmap, SKRectI rect, string cropType)
        {
            // The rectangle is clipped to the bitmap; one fully outside leaves a zero size, which
            // the next line raises to one transparent pixel.
            rect.Intersect(new SKRectI(0, 0, bitmap.Width, bitmap.Height));
            // The result is always Rgba8888 unpremultiplied, whatever the input's format.
            SKBitmap result = new SKBitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height), SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using SKCanvas canvas = new SKCanvas(result);
            canvas.Clear(SKColors.Transparent);
            // The name is compared case-sensitively with the enum names; square and ratio crops
            // stay rectangular.
            if (cropType == nameof(ImageCropType.Circle) || cropType == nameof(ImageCropType.Ellipse))
            {
                using SKPathBuilder builder = new SKPathBuilder();
                // The oval is inscribed in the crop size, so a circle crop is round only when the
                // rectangle is square.
                builder.AddOval(new SKRect(0, 0, rect.Width, rect.Height), SKPathDirection.Clockwise);
                using SKPath oval = builder.Detach();
                // Anti-aliasing softens the oval's edge instead of leaving it jagged.
                canvas.ClipPath(oval, SKClipOperation.Intersect, true);
            }

            using SKImage image = SKImage.FromBitmap(bitmap);
            // The source rectangle is copied to the origin at one to one, so no scaling happens
            // here.
            canvas.DrawImage(image, rect, new SKRect(0, 0, rect.Width, rect.Height), new SKSamplingOptions(SKFilterMode.Linear));
            return result;
        }

        /// <summary>
        /// Applies effects, in the order given, to pixels.
        /// </summary>
        /// <param name="bitmap">The pixels.</param>
        /// <param name="effects">The effects with their values.</param>
        /// <returns>The new pixels.</returns>
        internal static SKBitmap ApplyEffects(SKBitmap bitmap, IEnumerable<KeyValuePair<ImageEffect, double>> effects)
        {
            // Working on a copy means the disposal in the loop never touches the caller's bitmap;
            // with no effects the copy itself is returned.
            SKBitmap result = bitmap.Copy();
            foreach ((ImageEffect effect, double value) in effects)
            {
                SKBitmap next;
                if (effect == ImageEffect.Blur)
                {
                    // The value is a percentage of the longer side; 0.5 on a 2000x1000 image gives
                    // a deviation of 10 pixels, and 0 or less leaves it unblurred.
                    next = Blur(result, value * Math.Max(result.Width, result.Height) / 100);
                }
                else if (effect == ImageEffect.Sharpen)
                {
                    using SKBitmap blurred = Blur(result, Math.Max(1, Math.Min(result.Width, result.Height) / 300.0));
                    // Unsharp mask: the blur uses the shorter side over 300, at least 1 (900
                    // pixels gives 3), and has the same size and format, so its pixel array lines
                    // up index by index.
                    next = result.Copy();
                    SKColor[] pixels = result.Pixels;
                    SKColor[] soft = blurred.Pixels;
                    for (int index = 0; index < pixels.Length; index++)
                    {
                        // The sharpening amount is twice the effect value.
                        pixels[index] = Sharpen(pixels[index], soft[index], 2 * value);
                    }

                    next.Pixels = pixels;
                }
                else
                {
                    // The colour effects produce unpremultiplied values, so the new bitmap is
                    // declared unpremultiplied to match.
                    next = new SKBitmap(result.Info.WithAlphaType(SKAlphaType.Unpremul));
                    next.Pixels = result.Pixels.Select(pixel => ApplyColorEffect(pixel, effect, value)).ToArray();
                }

                // Each step frees the previous intermediate; the first disposal frees only the
                // copy.
                result.Dispose();
                result = next;
            }

            return result;
        }

        /// <summary>
        /// Applies a colour effect to one colour: brightness, contrast, hue, saturation and exposure from -1 to 1, opacity from 0 to 1.
        /// </summary>
        /// <param name="color">The colour.</param>
        /// <param name="effect">The effect.</param>
        /// <param name="value">The value of the effect.</param>
        /// <returns>The new colour.</returns>
        internal static SKColor ApplyColorEffect(SKColor color, ImageEffect effect, double value)
        {
            // Channels are worked on from 0 to 1 and may leave that range in between; ToByte
            // clamps them only at the end.
            double r = color.Red / 255.0;
            double g = color.Green / 255.0;
            double b = color.Blue / 255.0;
            double a = color.Alpha / 255.0;
            // Effects without a case here come back unchanged apart from rounding.
            switch (effect)
            {
                case ImageEffect.Brightness:
                    (r, g, b) = (r + (value / 2), g + (value / 2), b + (value / 2));
                    break;
                case ImageEffect.Contrast:
                    (r, g, b) = (((r - 0.5) * (1 + value)) + 0.5, ((g - 0.5) * (1 + value)) + 0.5, ((b - 0.5) * (1 + value)) + 0.5);
                    break;
                case ImageEffect.Saturation:
                    // With these luminance weights a value of -1 gives greyscale and 1 doubles
                    // each channel's distance from the luminance.
                    double luminance = (0.2126 * r) + (0.7152 * g) + (0.0722 * b);
                    (r, g, b) = (luminance + ((r - luminance) * (1 + value)), luminance + ((g - luminance) * (1 + value)), luminance + ((b - luminance) * (1 + value)));
                    break;
                case ImageEffect.Hue:
                    // Turns the colour in YIQ space by the value times 180 degrees; the brightness Y stays.
                    double y = (0.299 * r) + (0.587 * g) + (0.114 * b);
                    double i = (0.596 * r) - (0.274 * g) - (0.322 * b);
                    double q = (0.211 * r) - (0.523 * g) + (0.312 * b);
                    // 1 and -1 both turn by half a circle, so the two ends of the range give the
                    // same colour.
                    double angle = value * Math.PI;
                    (i, q) = ((i * Math.Cos(angle)) - (q * Math.Sin(angle)), (i * Math.Sin(angle)) + (q * Math.Cos(angle)));
                    (r, g, b) = (y + (0.956 * i) + (0.621 * q), y - (0.272 * i) - (0.647 * q), y - (1.106 * i) + (1.703 * q));
                    break;
                case ImageEffect.Exposure:
                    // Exposure works in stops: 1 doubles each channel and -1 halves it.
                    double factor = Math.Pow(2, value);
                    (r, g, b) = (r * factor, g * factor, b * factor);
                    break;
                case ImageEffect.Opacity:
                    // Opacity scales alpha only; 0.5 halves it and leaves the colour channels as
                    // they are.
                    a *= value;
                    break;
            }

            return new SKColor(ToByte(r), ToByte(g), ToByte(b), ToByte(a));
        }

        #endregion

        #region Private methods

        /// <summary>Blurs pixels with a Gaussian of a deviation in pixels.</summary>
        private static SKBitmap Blur(SKBitmap bitmap, double sigma)
        {
            // A deviation of 0 or less draws an unblurred copy of the same size and format.
            SKBitmap result = new SKBitmap(bitmap.Width, bitmap.Height, bitmap.ColorType, bitmap.AlphaType);
            using SKCanvas canvas = new SKCanvas(result);
            canvas.Clear(SKColors.Transparent);
            using SKPaint paint = new SKPaint { ImageFilter = sigma > 0 ? SKImageFilter.CreateBlur((float)sigma, (float)sigma, SKShaderTileMode.Clamp) : null };
            using SKImage image = SKImage.FromBitmap(bitmap);
            canvas.DrawImage(image, 0, 0, new SKSamplingOptions(SKFilterMode.Linear), paint);
            return result;
        }

        /// <summary>Sharpens a colour by its difference from its blurred colour.</summary>
        private static SKColor Sharpen(SKColor color, SKColor blurred, double amount)
        {
            // Each channel moves away from its blurred value; e.g. 200 over a blurred 180 with
            // amount 1 becomes 220. Alpha is kept.
            return new SKColor(
                ToByte((color.Red + (amount * (color.Red - blurred.Red))) / 255.0),
                ToByte((color.Green + (amount * (color.Green - blurred.Green))) / 255.0),
                ToByte((color.Blue + (amount * (color.Blue - blurred.Blue))) / 255.0),
                color.Alpha);
        }

        /// <summary>Turns a component from 0 to 1 into a byte.</summary>
        private static byte ToByte(double component)
        {
            // Out-of-range values clamp before rounding: 1.2 gives 255, -0.1 gives 0, 0.5 gives
            // 128.
            return (byte)Math.Round(Math.Clamp(component, 0, 1) * 255);
        }

        #endregion
    }
}
