// Stand-in for Microsoft.Maui.Graphics.Skia's SkiaCanvas (not served): an ICanvas that draws on a SkiaSharp SKCanvas,
// with its own state stack of colours, stroke, font and shadow.
using System.Numerics;
using Microsoft.Maui.Graphics.Text;
using SkiaSharp;

namespace Microsoft.Maui.Graphics.Skia
{
    /// <summary>Draws on a SkiaSharp canvas.</summary>
    public class SkiaCanvas : ICanvas
    {
        #region Fields

        /// <summary>The typefaces read from the system's font files, by family, weight and slant.</summary>
        private static readonly Dictionary<string, SKTypeface> Typefaces = new Dictionary<string, SKTypeface>();

        private readonly Stack<CanvasState> states = new Stack<CanvasState>();

        private CanvasState state = new CanvasState();

        #endregion

        #region Properties

        /// <summary>Gets or sets the SkiaSharp canvas drawn on.</summary>
        public SKCanvas? Canvas { get; set; }

        /// <summary>Gets or sets the display scale.</summary>
        public float DisplayScale { get; set; } = 1;

        /// <summary>Sets the width of lines.</summary>
        public float StrokeSize { set => this.state.StrokeSize = value; }

        /// <summary>Sets the miter limit of joins.</summary>
        public float MiterLimit { set => this.state.MiterLimit = value; }

        /// <summary>Sets the colour of lines.</summary>
        public Color StrokeColor { set => this.state.StrokeColor = value ?? Colors.Black; }

        /// <summary>Sets the cap of lines.</summary>
        public LineCap StrokeLineCap { set => this.state.LineCap = value; }

        /// <summary>Sets the join of lines.</summary>
        public LineJoin StrokeLineJoin { set => this.state.LineJoin = value; }

        /// <summary>Sets the dash pattern of lines, in stroke widths.</summary>
        public float[] StrokeDashPattern { set => this.state.DashPattern = value; }

        /// <summary>Sets the offset of the dash pattern.</summary>
        public float StrokeDashOffset { set => this.state.DashOffset = value; }

        /// <summary>Sets the colour of fills.</summary>
        public Color FillColor { set => this.state.FillColor = value ?? Colors.White; }

        /// <summary>Sets the colour of text.</summary>
        public Color FontColor { set => this.state.FontColor = value ?? Colors.Black; }

        /// <summary>Sets the font of text.</summary>
        public IFont Font { set => this.state.Font = value; }

        /// <summary>Sets the size of text.</summary>
        public float FontSize { set => this.state.FontSize = value; }

        /// <summary>Sets the opacity of what is drawn.</summary>
        public float Alpha { set => this.state.Alpha = value; }

        /// <summary>Sets a value indicating whether edges are smoothed.</summary>
        public bool Antialias { set => this.state.Antialias = value; }

        /// <summary>Sets how colours blend with what is below.</summary>
        public BlendMode BlendMode { set => this.state.BlendMode = value; }

        private SKCanvas Target => this.Canvas ?? throw new InvalidOperationException("The canvas has no SKCanvas to draw on.");

        #endregion

        #region State

        /// <summary>Saves the state and the transform.</summary>
        public void SaveState()
        {
            this.Target.Save();
            this.states.Push(this.state);
            this.state = this.state.Copy();
        }

        /// <summary>Restores the state last saved.</summary>
        public bool RestoreState()
        {
            if (this.states.Count == 0)
            {
                return false;
            }

            this.Target.Restore();
            this.state = this.states.Pop();
            return true;
        }

        /// <summary>Goes back to the first state.</summary>
        public void ResetState()
        {
            while (this.RestoreState())
            {
            }

            this.state = new CanvasState();
        }

        /// <summary>Sets a shadow under what is drawn next.</summary>
        public void SetShadow(SizeF offset, float blur, Color color)
        {
            this.state.Shadow = color == null ? null : SKImageFilter.CreateDropShadow(offset.Width, offset.Height, blur / 2, blur / 2, ToSkia(color));
        }

        /// <summary>Sets a paint (a colour or a gradient) for fills within a rectangle.</summary>
        public void SetFillPaint(Paint paint, RectF rectangle)
        {
            this.state.FillShader = null;
            if (paint is SolidPaint solid)
            {
                this.FillColor = solid.Color;
            }
            else if (paint is LinearGradientPaint linear)
            {
                this.state.FillShader = SKShader.CreateLinearGradient(
                    new SKPoint(rectangle.X + ((float)linear.StartPoint.X * rectangle.Width), rectangle.Y + ((float)linear.StartPoint.Y * rectangle.Height)),
                    new SKPoint(rectangle.X + ((float)linear.EndPoint.X * rectangle.Width), rectangle.Y + ((float)linear.EndPoint.Y * rectangle.Height)),
                    linear.GradientStops.Select(stop => ToSkia(stop.Color)).ToArray(),
                    linear.GradientStops.Select(stop => stop.Offset).ToArray(),
                    SKShaderTileMode.Clamp);
            }
            else if (paint is RadialGradientPaint radial)
            {
                this.state.FillShader = SKShader.CreateRadialGradient(
                    new SKPoint(rectangle.X + ((float)radial.Center.X * rectangle.Width), rectangle.Y + ((float)radial.Center.Y * rectangle.Height)),
                    (float)radial.Radius * Math.Max(rectangle.Width, rectangle.Height),
                    radial.GradientStops.Select(stop => ToSkia(stop.Color)).ToArray(),
                    radial.GradientStops.Select(stop => stop.Offset).ToArray(),
                    SKShaderTileMode.Clamp);
            }
            else if (paint != null)
            {
                this.FillColor = paint.ForegroundColor ?? paint.BackgroundColor;
            }
        }

        #endregion

        #region Transforms and clips

        /// <summary>Moves the origin.</summary>
        public void Translate(float tx, float ty) => this.Target.Translate(tx, ty);

        /// <summary>Scales what is drawn next.</summary>
        public void Scale(float sx, float sy) => this.Target.Scale(sx, sy);

        /// <summary>Rotates what is drawn next by degrees about the origin.</summary>
        public void Rotate(float degrees) => this.Target.RotateDegrees(degrees);

        /// <summary>Rotates what is drawn next by degrees about a point.</summary>
        public void Rotate(float degrees, float x, float y) => this.Target.RotateDegrees(degrees, x, y);

        /// <summary>Applies a transform to what is drawn next.</summary>
        public void ConcatenateTransform(Matrix3x2 transform)
        {
            SKMatrix matrix = new SKMatrix(transform.M11, transform.M21, transform.M31, transform.M12, transform.M22, transform.M32, 0, 0, 1);
            this.Target.Concat(in matrix);
        }

        /// <summary>Limits drawing to a path.</summary>
        public void ClipPath(PathF path, WindingMode windingMode = WindingMode.NonZero)
        {
            using SKPath skPath = ToSkia(path, windingMode);
            this.Target.ClipPath(skPath, SKClipOperation.Intersect, this.state.Antialias);
        }

        /// <summary>Limits drawing to a rectangle.</summary>
        public void ClipRectangle(float x, float y, float width, float height) => this.Target.ClipRect(new SKRect(x, y, x + width, y + height), SKClipOperation.Intersect, this.state.Antialias);

        /// <summary>Takes a rectangle out of the drawing area.</summary>
        public void SubtractFromClip(float x, float y, float width, float height) => this.Target.ClipRect(new SKRect(x, y, x + width, y + height), SKClipOperation.Difference, this.state.Antialias);

        #endregion

        #region Shapes

        /// <summary>Draws a line.</summary>
        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawLine(x1, y1, x2, y2, paint);
        }

        /// <summary>Draws an arc, open or closed.</summary>
        public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed)
        {
            using SKPath path = CreateArc(x, y, width, height, startAngle, endAngle, clockwise, closed);
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawPath(path, paint);
        }

        /// <summary>Fills an arc.</summary>
        public void FillArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise)
        {
            using SKPath path = CreateArc(x, y, width, height, startAngle, endAngle, clockwise, true);
            using SKPaint paint = this.CreateFillPaint();
            this.Target.DrawPath(path, paint);
        }

        /// <summary>Draws the outline of a rectangle.</summary>
        public void DrawRectangle(float x, float y, float width, float height)
        {
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawRect(x, y, width, height, paint);
        }

        /// <summary>Fills a rectangle.</summary>
        public void FillRectangle(float x, float y, float width, float height)
        {
            using SKPaint paint = this.CreateFillPaint();
            this.Target.DrawRect(x, y, width, height, paint);
        }

        /// <summary>Draws the outline of a rounded rectangle.</summary>
        public void DrawRoundedRectangle(float x, float y, float width, float height, float cornerRadius)
        {
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawRoundRect(x, y, width, height, cornerRadius, cornerRadius, paint);
        }

        /// <summary>Fills a rounded rectangle.</summary>
        public void FillRoundedRectangle(float x, float y, float width, float height, float cornerRadius)
        {
            using SKPaint paint = this.CreateFillPaint();
            this.Target.DrawRoundRect(x, y, width, height, cornerRadius, cornerRadius, paint);
        }

        /// <summary>Draws the outline of an ellipse.</summary>
        public void DrawEllipse(float x, float y, float width, float height)
        {
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawOval(new SKRect(x, y, x + width, y + height), paint);
        }

        /// <summary>Fills an ellipse.</summary>
        public void FillEllipse(float x, float y, float width, float height)
        {
            using SKPaint paint = this.CreateFillPaint();
            this.Target.DrawOval(new SKRect(x, y, x + width, y + height), paint);
        }

        /// <summary>Draws the outline of a path.</summary>
        public void DrawPath(PathF path)
        {
            using SKPath skPath = ToSkia(path, WindingMode.NonZero);
            using SKPaint paint = this.CreateStrokePaint();
            this.Target.DrawPath(skPath, paint);
        }

        /// <summary>Fills a path.</summary>
        public void FillPath(PathF path, WindingMode windingMode)
        {
            using SKPath skPath = ToSkia(path, windingMode);
            using SKPaint paint = this.CreateFillPaint();
            this.Target.DrawPath(skPath, paint);
        }

        /// <summary>Draws an image within a rectangle.</summary>
        public void DrawImage(IImage image, float x, float y, float width, float height)
        {
            using MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            using SKBitmap? bitmap = SKBitmap.Decode(stream);
            if (bitmap == null)
            {
                return;
            }

            using SKPaint paint = new SKPaint { Color = SKColors.White.WithAlpha((byte)(255 * this.state.Alpha)), BlendMode = ToSkia(this.state.BlendMode) };
            using SKImage skImage = SKImage.FromBitmap(bitmap);
            this.Target.DrawImage(skImage, new SKRect(x, y, x + width, y + height), new SKSamplingOptions(SKFilterMode.Linear), paint);
        }

        #endregion

        #region Text

        /// <summary>Draws a line of text with its baseline at a point, aligned to it.</summary>
        public void DrawString(string value, float x, float y, HorizontalAlignment horizontalAlignment)
        {
            using SKFont font = this.CreateFont();
            using SKPaint paint = this.CreateTextPaint();
            SKTextAlign align = horizontalAlignment switch
            {
                HorizontalAlignment.Center => SKTextAlign.Center,
                HorizontalAlignment.Right => SKTextAlign.Right,
                _ => SKTextAlign.Left,
            };
            this.Target.DrawText(value, x, y, align, font, paint);
        }

        /// <summary>Draws text within a rectangle, a line at a time, aligned within it.</summary>
        public void DrawString(string value, float x, float y, float width, float height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, TextFlow textFlow = TextFlow.ClipBounds, float lineSpacingAdjustment = 0)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            using SKFont font = this.CreateFont();
            using SKPaint paint = this.CreateTextPaint();
            font.GetFontMetrics(out SKFontMetrics metrics);
            float lineHeight = metrics.Descent - metrics.Ascent + metrics.Leading + lineSpacingAdjustment;
            string[] lines = value.Split('\n');
            float textHeight = lines.Length * lineHeight;
            float top = verticalAlignment switch
            {
                VerticalAlignment.Center => y + ((height - textHeight) / 2),
                VerticalAlignment.Bottom => y + height - textHeight,
                _ => y,
            };
            this.Target.Save();
            if (textFlow == TextFlow.ClipBounds)
            {
                this.Target.ClipRect(new SKRect(x, y, x + width, y + height));
            }

            for (int index = 0; index < lines.Length; index++)
            {
                float baseline = top + (index * lineHeight) - metrics.Ascent;
                switch (horizontalAlignment)
                {
                    case HorizontalAlignment.Center:
                        this.Target.DrawText(lines[index], x + (width / 2), baseline, SKTextAlign.Center, font, paint);
                        break;
                    case HorizontalAlignment.Right:
                        this.Target.DrawText(lines[index], x + width, baseline, SKTextAlign.Right, font, paint);
                        break;
                    default:
                        this.Target.DrawText(lines[index], x, baseline, SKTextAlign.Left, font, paint);
                        break;
                }
            }

            this.Target.Restore();
        }

        /// <summary>Draws the text of an attributed text within a rectangle.</summary>
        public void DrawText(IAttributedText value, float x, float y, float width, float height)
        {
            this.DrawString(value.Text, x, y, width, height, HorizontalAlignment.Left, VerticalAlignment.Top);
        }

        /// <summary>Measures a line of text in a font.</summary>
        public SizeF GetStringSize(string value, IFont font, float fontSize)
        {
            using SKFont skFont = CreateFont(font, fontSize);
            skFont.GetFontMetrics(out SKFontMetrics metrics);
            float lines = string.IsNullOrEmpty(value) ? 0 : value.Split('\n').Length;
            float width = string.IsNullOrEmpty(value) ? 0 : value.Split('\n').Max(line => skFont.MeasureText(line));
            return new SizeF(width, lines * (metrics.Descent - metrics.Ascent + metrics.Leading));
        }

        /// <summary>Measures text in a font; the alignment does not change the size.</summary>
        public SizeF GetStringSize(string value, IFont font, float fontSize, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            return this.GetStringSize(value, font, fontSize);
        }

        #endregion

        #region Private methods

        private static SKColor ToSkia(Color color)
        {
            return new SKColor((byte)(color.Red * 255), (byte)(color.Green * 255), (byte)(color.Blue * 255), (byte)(color.Alpha * 255));
        }

        private static SKBlendMode ToSkia(BlendMode blendMode)
        {
            return blendMode switch
            {
                BlendMode.Multiply => SKBlendMode.Multiply,
                BlendMode.Screen => SKBlendMode.Screen,
                BlendMode.Overlay => SKBlendMode.Overlay,
                BlendMode.Darken => SKBlendMode.Darken,
                BlendMode.Lighten => SKBlendMode.Lighten,
                BlendMode.Clear => SKBlendMode.Clear,
                BlendMode.Copy => SKBlendMode.Src,
                BlendMode.Xor => SKBlendMode.Xor,
                _ => SKBlendMode.SrcOver,
            };
        }

        private static SKFont CreateFont(IFont? font, float size)
        {
            SKFontStyle style = new SKFontStyle(font?.Weight ?? 400, (int)SKFontStyleWidth.Normal, font?.StyleType == FontStyleType.Italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            SKTypeface typeface = SKTypeface.FromFamilyName(font?.Name, style) ?? SKTypeface.Default;
            return new SKFont(typeface.GlyphCount > 0 ? typeface : GetTypefaceFromFile(font?.Name, style), size);
        }

        /// <summary>Reads a typeface from the system's font files (/usr/share/fonts), where SkiaSharp has no font manager: the
        /// family's file of that weight and slant, else the same of DejaVu Sans, else any.</summary>
        private static SKTypeface GetTypefaceFromFile(string? family, SKFontStyle style)
        {
            string key = $"{family}/{style.Weight}/{style.Slant}";
            if (!Typefaces.TryGetValue(key, out SKTypeface? typeface))
            {
                string[] files = Directory.Exists("/usr/share/fonts") ? Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories) : Array.Empty<string>();
                string styleName = (style.Weight >= 600 ? "Bold" : string.Empty) + (style.Slant != SKFontStyleSlant.Upright ? "Oblique" : string.Empty);
                string? Find(string name) => files.FirstOrDefault(file => Path.GetFileNameWithoutExtension(file).Equals(styleName.Length == 0 ? name : $"{name}-{styleName}", StringComparison.OrdinalIgnoreCase));
                string? path = Find((family ?? string.Empty).Replace(" ", string.Empty)) ?? Find("DejaVuSans") ?? files.FirstOrDefault();
                typeface = path != null ? SKTypeface.FromFile(path) ?? SKTypeface.Default : SKTypeface.Default;
                Typefaces[key] = typeface;
            }

            return typeface;
        }

        private static SKPath CreateArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed)
        {
            using SKPathBuilder builder = new SKPathBuilder();
            AddArc(builder, x, y, width, height, startAngle, endAngle, clockwise);
            if (closed)
            {
                builder.Close();
            }

            return builder.Detach();
        }

        private static void AddArc(SKPathBuilder builder, float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise)
        {
            // Angles run counter-clockwise from the x axis, as in Microsoft.Maui.Graphics; Skia's run clockwise.
            float sweep = clockwise ? -(((startAngle - endAngle) % 360 + 360) % 360) : ((endAngle - startAngle) % 360 + 360) % 360;
            builder.ArcTo(new SKRect(x, y, x + width, y + height), -startAngle, -sweep, false);
        }

        private static SKPath ToSkia(PathF path, WindingMode windingMode)
        {
            using SKPathBuilder builder = new SKPathBuilder { FillType = windingMode == WindingMode.EvenOdd ? SKPathFillType.EvenOdd : SKPathFillType.Winding };
            int arcIndex = 0;
            for (int index = 0; index < path.OperationCount; index++)
            {
                PointF[] points = path.GetPointsForSegment(index);
                switch (path.GetSegmentType(index))
                {
                    case PathOperation.Move:
                        builder.MoveTo(points[0].X, points[0].Y);
                        break;
                    case PathOperation.Line:
                        builder.LineTo(points[0].X, points[0].Y);
                        break;
                    case PathOperation.Quad:
                        builder.QuadTo(points[0].X, points[0].Y, points[1].X, points[1].Y);
                        break;
                    case PathOperation.Cubic:
                        builder.CubicTo(points[0].X, points[0].Y, points[1].X, points[1].Y, points[2].X, points[2].Y);
                        break;
                    case PathOperation.Arc:
                        AddArc(builder, points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y, path.GetArcAngle(2 * arcIndex), path.GetArcAngle((2 * arcIndex) + 1), path.GetArcClockwise(arcIndex));
                        arcIndex++;
                        break;
                    case PathOperation.Close:
                        builder.Close();
                        break;
                }
            }

            return builder.Detach();
        }

        private SKFont CreateFont()
        {
            return CreateFont(this.state.Font, this.state.FontSize);
        }

        private SKPaint CreateStrokePaint()
        {
            SKPaint paint = this.CreatePaint(this.state.StrokeColor);
            paint.Style = SKPaintStyle.Stroke;
            paint.StrokeWidth = this.state.StrokeSize;
            paint.StrokeMiter = this.state.MiterLimit;
            paint.StrokeCap = this.state.LineCap switch
            {
                LineCap.Round => SKStrokeCap.Round,
                LineCap.Square => SKStrokeCap.Square,
                _ => SKStrokeCap.Butt,
            };
            paint.StrokeJoin = this.state.LineJoin switch
            {
                LineJoin.Round => SKStrokeJoin.Round,
                LineJoin.Bevel => SKStrokeJoin.Bevel,
                _ => SKStrokeJoin.Miter,
            };
            if (this.state.DashPattern is { Length: > 1 } dashes)
            {
                paint.PathEffect = SKPathEffect.CreateDash(dashes.Select(dash => dash * this.state.StrokeSize).ToArray(), this.state.DashOffset);
            }

            return paint;
        }

        private SKPaint CreateFillPaint()
        {
            SKPaint paint = this.CreatePaint(this.state.FillColor);
            paint.Style = SKPaintStyle.Fill;
            paint.Shader = this.state.FillShader;
            return paint;
        }

        private SKPaint CreateTextPaint()
        {
            SKPaint paint = this.CreatePaint(this.state.FontColor);
            paint.Style = SKPaintStyle.Fill;
            return paint;
        }

        private SKPaint CreatePaint(Color color)
        {
            SKColor skColor = ToSkia(color);
            return new SKPaint
            {
                Color = skColor.WithAlpha((byte)(skColor.Alpha * Math.Clamp(this.state.Alpha, 0, 1))),
                IsAntialias = this.state.Antialias,
                BlendMode = ToSkia(this.state.BlendMode),
                ImageFilter = this.state.Shadow,
            };
        }

        #endregion

        #region Nested types

        /// <summary>The drawing state that SaveState keeps.</summary>
        private sealed class CanvasState
        {
            /// <summary>Gets or sets the width of lines.</summary>
            public float StrokeSize { get; set; } = 1;

            /// <summary>Gets or sets the miter limit.</summary>
            public float MiterLimit { get; set; } = 10;

            /// <summary>Gets or sets the colour of lines.</summary>
            public Color StrokeColor { get; set; } = Colors.Black;

            /// <summary>Gets or sets the cap of lines.</summary>
            public LineCap LineCap { get; set; }

            /// <summary>Gets or sets the join of lines.</summary>
            public LineJoin LineJoin { get; set; }

            /// <summary>Gets or sets the dash pattern.</summary>
            public float[]? DashPattern { get; set; }

            /// <summary>Gets or sets the dash offset.</summary>
            public float DashOffset { get; set; }

            /// <summary>Gets or sets the colour of fills.</summary>
            public Color FillColor { get; set; } = Colors.White;

            /// <summary>Gets or sets the gradient of fills.</summary>
            public SKShader? FillShader { get; set; }

            /// <summary>Gets or sets the colour of text.</summary>
            public Color FontColor { get; set; } = Colors.Black;

            /// <summary>Gets or sets the font.</summary>
            public IFont? Font { get; set; }

            /// <summary>Gets or sets the size of text.</summary>
            public float FontSize { get; set; } = 12;

            /// <summary>Gets or sets the opacity.</summary>
            public float Alpha { get; set; } = 1;

            /// <summary>Gets or sets a value indicating whether edges are smoothed.</summary>
            public bool Antialias { get; set; } = true;

            /// <summary>Gets or sets the blend mode.</summary>
            public BlendMode BlendMode { get; set; }

            /// <summary>Gets or sets the shadow.</summary>
            public SKImageFilter? Shadow { get; set; }

            /// <summary>Copies the state.</summary>
            public CanvasState Copy() => (CanvasState)this.MemberwiseClone();
        }

        #endregion
    }
}
