// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): reads an annotation dictionary, as PdfPig gives it,
// into an annotation of the library: its kind, bounds, colours, border, author, icon, points, strokes, marked lines,
// free text font and a custom stamp's image, in page points from the top left.
using System.Globalization;
using System.IO.Compression;
using System.Text.RegularExpressions;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using UglyToad.PdfPig.Annotations;
using UglyToad.PdfPig.Tokens;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>Makes the annotations of a page from their dictionaries.</summary>
    internal static class PdfAnnotationReader
    {
        #region Methods

        /// <summary>Makes the annotation of a kind: free text and stamps as their own classes.</summary>
        internal static PdfLoadedAnnotation Create(PdfAnnotationType type, int position, RectangleF bounds, string text, int flags, string name)
        {
            return type switch
            {
                PdfAnnotationType.FreeText => new PdfLoadedFreeTextAnnotation(position, bounds, text, flags, name),
                PdfAnnotationType.RubberStamp => new PdfLoadedRubberStampAnnotation(position, bounds, text, flags, name),
                _ => new PdfLoadedAnnotation(position, bounds, text, flags, type),
            };
        }

        /// <summary>Reads an annotation of a page at its place in the page's /Annots array.</summary>
        internal static PdfLoadedAnnotation Read(PdfLoadedDocument document, PdfPageBase page, Annotation annotation, int position)
        {
            DictionaryToken dictionary = annotation.AnnotationDictionary;
            PdfAnnotationType type = Enum.TryParse(annotation.Type.ToString(), out PdfAnnotationType kind) ? kind : annotation.Type == AnnotationType.Stamp ? PdfAnnotationType.RubberStamp : PdfAnnotationType.Other;
            string name = document.Resolve<NameToken>(Get(dictionary, type == PdfAnnotationType.FreeText ? "IT" : "Name"))?.Data ?? string.Empty;
            PdfLoadedAnnotation result = Create(type, position, page.ToPageBounds(document.ReadRectangle(dictionary)), annotation.Content ?? string.Empty, (int)annotation.Flags, name);
            result.IconName = type == PdfAnnotationType.FreeText ? string.Empty : name;
            result.Color = PdfColor.FromComponents(Numbers(document, Get(dictionary, "C")).Select(value => (double)value).ToList());
            result.InnerColor = PdfColor.FromComponents(Numbers(document, Get(dictionary, "IC")).Select(value => (double)value).ToList());
            result.Opacity = Numbers(document, Get(dictionary, "CA")).FirstOrDefault(1);
            DictionaryToken? style = document.Resolve<DictionaryToken>(Get(dictionary, "BS"));
            float[] border = Numbers(document, Get(dictionary, "Border"));
            result.BorderWidth = style != null ? Numbers(document, Get(style, "W")).FirstOrDefault(1) : border.Length > 2 ? border[2] : 1;
            result.IsCloudy = document.Resolve<NameToken>(Get(document.Resolve<DictionaryToken>(Get(dictionary, "BE")), "S"))?.Data == "C";
            result.Author = Text(document, Get(dictionary, "T"));
            result.Name = Text(document, Get(dictionary, "NM"));
            result.Points = ToPage(page, Numbers(document, Get(dictionary, type == PdfAnnotationType.Line ? "L" : "Vertices")));
            // A style other than None at either end counts. Which end and which style are lost,
            // where Syncfusion keeps a begin and an end style.
            result.HasArrow = document.Resolve<ArrayToken>(Get(dictionary, "LE"))?.Data.Any(item => document.Resolve<NameToken>(item)?.Data is string ending && ending != "None") == true;
            result.InkList = document.Resolve<ArrayToken>(Get(dictionary, "InkList"))?.Data.Select(stroke => ToPage(page, Numbers(document, stroke))).ToList() ?? new List<float[]>();
            float[] quads = ToPage(page, Numbers(document, Get(dictionary, "QuadPoints")));
            for (int i = 0; i + 7 < quads.Length; i += 8)
            {
                float[] xs = { quads[i], quads[i + 2], quads[i + 4], quads[i + 6] };
                float[] ys = { quads[i + 1], quads[i + 3], quads[i + 5], quads[i + 7] };
                result.BoundsCollection.Add(new RectangleF(xs.Min(), ys.Min(), xs.Max() - xs.Min(), ys.Max() - ys.Min()));
            }

            string appearance = Text(document, Get(dictionary, "DA"));
            Match size = Regex.Match(appearance, @"([\d.]+)\s+Tf");
            Match color = Regex.Match(appearance, @"([\d.]+)\s+([\d.]+)\s+([\d.]+)\s+rg");
            result.FontSize = size.Success ? float.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
            result.TextColor = color.Success ? PdfColor.FromComponents(color.Groups.Values.Skip(1).Select(group => double.Parse(group.Value, CultureInfo.InvariantCulture)).ToList()) : default;
            result.Image = type == PdfAnnotationType.RubberStamp ? ReadImage(document, dictionary) : null;
            return result;
        }

        /// <summary>Gets the value of a key of a dictionary, or null.</summary>
        private static IToken? Get(DictionaryToken? dictionary, string key)
        {
            return dictionary?.Data.GetValueOrDefault(key);
        }

        /// <summary>Reads a number or an array of numbers.</summary>
        private static float[] Numbers(PdfLoadedDocument document, IToken? token)
        {
            if (document.Resolve<NumericToken>(token) is NumericToken number)
            {
                return new[] { (float)number.Double };
            }

            return document.Resolve<ArrayToken>(token)?.Data.Select(item => (float)(document.Resolve<NumericToken>(item)?.Double ?? 0)).ToArray() ?? Array.Empty<float>();
        }

        /// <summary>Reads a text string.</summary>
        private static string Text(PdfLoadedDocument document, IToken? token)
        {
            return document.Resolve<StringToken>(token)?.Data ?? document.Resolve<HexToken>(token)?.Data ?? string.Empty;
        }

        /// <summary>Turns x and y values of default user space into page points.</summary>
        private static float[] ToPage(PdfPageBase page, float[] values)
        {
            float[] result = new float[values.Length - (values.Length % 2)];
            for (int i = 0; i + 1 < values.Length; i += 2)
            {
                PointF point = page.ToPagePoint(values[i], values[i + 1]);
                result[i] = point.X;
                result[i + 1] = point.Y;
            }

            return result;
        }

        /// <summary>Reads the image that a stamp's normal appearance draws (8-bit RGB or grey, Flate-encoded, with its soft mask) as a PNG; null when it draws none.</summary>
        private static byte[]? ReadImage(PdfLoadedDocument document, DictionaryToken dictionary)
        {
            StreamToken? form = document.Resolve<StreamToken>(Get(document.Resolve<DictionaryToken>(Get(dictionary, "AP")), "N"));
            DictionaryToken? images = document.Resolve<DictionaryToken>(Get(document.Resolve<DictionaryToken>(Get(form?.StreamDictionary, "Resources")), "XObject"));
            StreamToken? image = images?.Data.Values.Select(document.Resolve<StreamToken>).FirstOrDefault(item => document.Resolve<NameToken>(Get(item?.StreamDictionary, "Subtype"))?.Data == "Image");
            if (image == null)
            {
                return null;
            }

            int width = (int)Numbers(document, Get(image.StreamDictionary, "Width")).FirstOrDefault();
            int height = (int)Numbers(document, Get(image.StreamDictionary, "Height")).FirstOrDefault();
            byte[] pixels = Inflate(image);
            byte[]? alpha = document.Resolve<StreamToken>(Get(image.StreamDictionary, "SMask")) is StreamToken mask ? Inflate(mask) : null;
            int channels = width * height > 0 ? pixels.Length / (width * height) : 0;
            if (channels != 1 && channels != 3)
            {
                return null;
            }

            using SKBitmap bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int index = (y * width) + x;
                    int at = index * channels;
                    bitmap.SetPixel(x, y, new SKColor(pixels[at], pixels[at + (channels - 1) / 2], pixels[at + channels - 1], alpha != null && index < alpha.Length ? alpha[index] : (byte)255));
                }
            }

            using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return png.ToArray();
        }

        /// <summary>Inflates the data of a Flate-encoded stream (others are taken as they are).</summary>
        private static byte[] Inflate(StreamToken stream)
        {
            byte[] data = stream.Data.ToArray();
            if (stream.StreamDictionary.Data.GetValueOrDefault("Filter") is not NameToken { Data: "FlateDecode" })
            {
                return data;
            }

            using ZLibStream inflater = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress);
            using MemoryStream result = new MemoryStream();
            inflater.CopyTo(result);
            return result.ToArray();
        }

        #endregion
    }
}
