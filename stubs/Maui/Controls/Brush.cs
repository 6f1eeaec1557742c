// Stand-in for .NET MAUI's brushes and image sources.
namespace Microsoft.Maui.Controls
{
    /// <summary>Paints an area.</summary>
    public abstract class Brush : Element
    {
        private static Brush? defaultBrush;
        private static SolidColorBrush? transparentBrush;

        /// <summary>Gets the default brush (nothing painted); one instance, as in MAUI.</summary>
        public static Brush Default => defaultBrush ??= new SolidColorBrush(null);

        /// <summary>Gets the transparent brush; one instance, as in MAUI.</summary>
        public static SolidColorBrush Black => new SolidColorBrush(Colors.Black);

        public static SolidColorBrush Transparent => transparentBrush ??= new SolidColorBrush(Colors.Transparent);

        /// <summary>Gets a value indicating whether the brush paints nothing.</summary>
        public abstract bool IsEmpty { get; }

        public static implicit operator Brush(Color color) => new SolidColorBrush(color);

        /// <summary>Gives the paint of a brush: its colour as a solid paint (no colour: an empty paint).</summary>
        public static explicit operator Paint(Brush brush) => brush is SolidColorBrush solid && solid.Color != null ? new SolidPaint(solid.Color) : new SolidPaint();

        /// <summary>Gets a value indicating whether the brush is null or paints nothing.</summary>
        public static bool IsNullOrEmpty(Brush? brush) => brush == null || brush.IsEmpty;
    }

    /// <summary>Paints one colour.</summary>
    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), null);

        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color? color)
        {
            this.Color = color!;
        }

        /// <summary>Gets or sets the colour.</summary>
        public Color Color { get => (Color)this.GetValue(ColorProperty); set => this.SetValue(ColorProperty, value); }

        /// <inheritdoc/>
        public override bool IsEmpty => this.Color == null;

        public override bool Equals(object? obj) => obj is SolidColorBrush other && Equals(this.Color, other.Color);

        public override int GetHashCode() => this.Color?.GetHashCode() ?? 0;

        public override string ToString() => this.Color?.ToArgbHex() ?? "(none)";
    }

    /// <summary>The source of an image.</summary>
    public abstract class ImageSource : Element
    {
        /// <summary>Gets a value indicating whether the source is empty.</summary>
        public virtual bool IsEmpty => false;

        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.FromResult(stream()) };

        public static ImageSource FromStream(Func<CancellationToken, Task<Stream>> stream) => new StreamImageSource { Stream = stream };

        /// <summary>
        /// Every string becomes a file source in this stub; MAUI makes an absolute non-file URI a
        /// URI source.
        /// </summary>
        public static implicit operator ImageSource(string source) => FromFile(source);
    }

    /// <summary>An image from a file.</summary>
    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; } = string.Empty;

        public override bool IsEmpty => string.IsNullOrEmpty(this.File);

        public override string ToString() => this.File;
    }

    /// <summary>An image from a stream.</summary>
    public class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>>? Stream { get; set; }

        public override bool IsEmpty => this.Stream == null;
    }

    /// <summary>A glyph of a font as an image.</summary>
    public class FontImageSource : ImageSource
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FontImageSource), null);
        public static readonly BindableProperty GlyphProperty = BindableProperty.Create(nameof(Glyph), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(FontImageSource), 30d);
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(FontImageSource), true);

        public Color Color { get => (Color)this.GetValue(ColorProperty); set => this.SetValue(ColorProperty, value); }

        public string Glyph { get => (string)this.GetValue(GlyphProperty); set => this.SetValue(GlyphProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public double Size { get => (double)this.GetValue(SizeProperty); set => this.SetValue(SizeProperty, value); }

        public bool FontAutoScalingEnabled { get => (bool)this.GetValue(FontAutoScalingEnabledProperty); set => this.SetValue(FontAutoScalingEnabledProperty, value); }

        public override bool IsEmpty => string.IsNullOrEmpty(this.Glyph);
    }

    /// <summary>How an image fills its bounds.</summary>
    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill,
        Center,
    }

    /// <summary>Shows an image.</summary>
    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(Image), Aspect.AspectFit);

        public ImageSource Source { get => (ImageSource)this.GetValue(SourceProperty); set => this.SetValue(SourceProperty, value); }

        public Aspect Aspect { get => (Aspect)this.GetValue(AspectProperty); set => this.SetValue(AspectProperty, value); }
    }

    /// <summary>A box of one colour.</summary>
    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), null);

        public Color Color { get => (Color)this.GetValue(ColorProperty); set => this.SetValue(ColorProperty, value); }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return new Size(40, 40);
        }
    }
}
