// Stand-in for the maker's PDF library (Syncfusion.Pdf.Parsing): writes annotations as XFDF or JSON and reads them back.
// Both hold the same values for each annotation: its kind, page (from 0), rect and points in default user space (from the
// bottom left), colours as #RRGGBB, opacity, width, author, name, flags, icon, contents, free text appearance and a custom
// stamp's PNG; XFDF writes the contents, vertices, strokes, appearance and image as child elements.
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using UglyToad.PdfPig.Core;

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>Exports and imports annotation data.</summary>
    internal static class PdfAnnotationData
    {
        #region Fields

        /// <summary>The XFDF namespace.</summary>
        private static readonly XNamespace Xfdf = "http://ns.adobe.com/xfdf/";

        /// <summary>The values that XFDF writes as child elements, not attributes.</summary>
        private static readonly string[] Children = { "contents", "vertices", "inklist", "defaultappearance", "imagedata" };

        #endregion

        #region Methods

        /// <summary>Writes the annotations of the pages (only the given ones, when given) in a format.</summary>
        internal static void Export(PdfLoadedDocument document, Stream stream, AnnotationDataFormat format, IEnumerable<PdfAnnotation>? only)
        {
            HashSet<PdfAnnotation>? chosen = only?.ToHashSet();
            List<Dictionary<string, string>> items = document.Pages
                .SelectMany(page => page.Annotations.Where(annotation => annotation.Type != PdfAnnotationType.Other && (chosen == null || chosen.Contains(annotation))).Select(annotation => ToValues(page, annotation)))
                .ToList();
            if (format == AnnotationDataFormat.Json)
            {
                using Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
                writer.WriteStartObject();
                writer.WriteStartArray("annotations");
                foreach (Dictionary<string, string> item in items)
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, string> value in item)
                    {
                        writer.WriteString(value.Key, value.Value);
                    }

                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
                writer.WriteEndObject();
                return;
            }

            XElement annots = new XElement(Xfdf + "annots", items.Select(item => new XElement(
                Xfdf + item["type"],
                item.Where(value => value.Key != "type" && !Children.Contains(value.Key)).Select(value => new XAttribute(value.Key, value.Value)),
                item.Where(value => Children.Contains(value.Key)).Select(value => value.Key == "inklist"
                    ? new XElement(Xfdf + "inklist", value.Value.Split('|').Select(gesture => new XElement(Xfdf + "gesture", gesture)))
                    : new XElement(Xfdf + value.Key, value.Value)))));
            new XDocument(new XElement(Xfdf + "xfdf", new XAttribute(XNamespace.Xml + "space", "preserve"), annots)).Save(stream);
        }

        /// <summary>Reads annotations in a format and adds each to its page; returns them.</summary>
        internal static List<PdfAnnotation> Import(PdfLoadedDocument document, Stream stream, AnnotationDataFormat format)
        {
            List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();
            if (format == AnnotationDataFormat.Json)
            {
                using JsonDocument json = JsonDocument.Parse(stream);
                items.AddRange(json.RootElement.GetProperty("annotations").EnumerateArray().Select(item => item.EnumerateObject().ToDictionary(value => value.Name, value => value.Value.GetString() ?? string.Empty)));
            }
            else
            {
                XElement? annots = XDocument.Load(stream).Root?.Element(Xfdf + "annots");
                foreach (XElement element in annots?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    Dictionary<string, string> item = element.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration).ToDictionary(attribute => attribute.Name.LocalName, attribute => attribute.Value);
                    item["type"] = element.Name.LocalName;
                    foreach (XElement child in element.Elements())
                    {
                        item[child.Name.LocalName] = child.Name.LocalName == "inklist" ? string.Join("|", child.Elements().Select(gesture => gesture.Value)) : child.Value;
                    }

                    items.Add(item);
                }
            }

            List<PdfAnnotation> imported = new List<PdfAnnotation>();
            foreach (Dictionary<string, string> item in items)
            {
                int index = int.Parse(item.GetValueOrDefault("page", "0"), CultureInfo.InvariantCulture);
                if (index >= 0 && index < document.PageCount && FromValues(document.Pages[index], item) is PdfAnnotation annotation)
                {
                    document.Pages[index].Annotations.Add(annotation);
                    imported.Add(annotation);
                }
            }

            return imported;
        }

        /// <summary>Gets the values of an annotation.</summary>
        private static Dictionary<string, string> ToValues(PdfPageBase page, PdfAnnotation annotation)
        {
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                ["type"] = annotation.Type == PdfAnnotationType.RubberStamp ? "stamp" : annotation.Type.ToString().ToLowerInvariant(),
                ["page"] = page.Index.ToString(CultureInfo.InvariantCulture),
                ["rect"] = Join(page.FromPageBounds(annotation.Bounds)),
                ["opacity"] = Join(new[] { annotation.Opacity }),
                ["width"] = Join(new[] { annotation.BorderWidth }),
            };
            Add(values, "color", ToHex(annotation.Color));
            Add(values, "interior-color", ToHex(annotation.InnerColor));
            Add(values, "title", annotation.Author);
            Add(values, "name", annotation.Name);
            Add(values, "icon", annotation.IconName);
            Add(values, "contents", annotation.Text);
            Add(values, "flags", string.Join(",", new[] { PdfAnnotationFlags.Hidden, PdfAnnotationFlags.Locked }.Where(flag => annotation.AnnotationFlags.HasFlag(flag)).Select(flag => flag.ToString().ToLowerInvariant())));
            Add(values, "style", annotation.IsCloudy ? "cloudy" : string.Empty);
            Add(values, "coords", Join(page.FromPagePoints(annotation.BoundsCollection.SelectMany(line => new[] { line.X, line.Y, line.Right, line.Y, line.X, line.Y + line.Height, line.Right, line.Y + line.Height }).ToArray())));
            Add(values, "inklist", string.Join("|", annotation.InkList.Select(stroke => Pairs(page.FromPagePoints(stroke)))));
            Add(values, "imagedata", annotation.Image != null ? "data:image/png;base64," + Convert.ToBase64String(annotation.Image) : string.Empty);
            if (annotation.Type == PdfAnnotationType.Line && annotation.Points.Length == 4)
            {
                float[] line = page.FromPagePoints(annotation.Points);
                values["start"] = Join(line.Take(2));
                values["end"] = Join(line.Skip(2));
                values["tail"] = annotation.HasArrow ? "OpenArrow" : "None";
            }
            else
            {
                Add(values, "vertices", Pairs(page.FromPagePoints(annotation.Points)));
            }

            if (annotation.Type == PdfAnnotationType.FreeText)
            {
                values["defaultappearance"] = FreeTextAppearance(annotation);
            }

            return values;
        }

        /// <summary>Makes an annotation of its values, for a page; null for a kind the library does not model.</summary>
        private static PdfAnnotation? FromValues(PdfPageBase page, Dictionary<string, string> values)
        {
            string type = values.GetValueOrDefault("type", string.Empty);
            PdfAnnotationType kind = type == "stamp" ? PdfAnnotationType.RubberStamp : Enum.TryParse(type, true, out PdfAnnotationType parsed) ? parsed : PdfAnnotationType.Other;
            float[] rect = Numbers(values.GetValueOrDefault("rect"));
            if (kind == PdfAnnotationType.Other || rect.Length != 4)
            {
                return null;
            }

            string[] flags = values.GetValueOrDefault("flags", string.Empty).Split(',');
            int flagBits = (flags.Contains("hidden") ? (int)PdfAnnotationFlags.Hidden : 0) | (flags.Contains("locked") ? (int)PdfAnnotationFlags.Locked : 0);
            RectangleF bounds = page.ToPageBounds(new PdfRectangle(Math.Min(rect[0], rect[2]), Math.Min(rect[1], rect[3]), Math.Max(rect[0], rect[2]), Math.Max(rect[1], rect[3])));
            PdfLoadedAnnotation annotation = PdfAnnotationReader.Create(kind, -1, bounds, values.GetValueOrDefault("contents", string.Empty), flagBits, values.GetValueOrDefault("icon", string.Empty));
            annotation.IconName = values.GetValueOrDefault("icon", string.Empty);
            annotation.Color = FromHex(values.GetValueOrDefault("color"));
            annotation.InnerColor = FromHex(values.GetValueOrDefault("interior-color"));
            annotation.Opacity = Numbers(values.GetValueOrDefault("opacity")).FirstOrDefault(1);
            annotation.BorderWidth = Numbers(values.GetValueOrDefault("width")).FirstOrDefault(1);
            annotation.Author = values.GetValueOrDefault("title", string.Empty);
            annotation.Name = values.GetValueOrDefault("name", string.Empty);
            annotation.IsCloudy = values.GetValueOrDefault("style") == "cloudy";
            annotation.Points = page.ToPagePoints(Numbers(values.GetValueOrDefault("vertices") ?? values.GetValueOrDefault("start") + "," + values.GetValueOrDefault("end")));
            annotation.HasArrow = values.GetValueOrDefault("tail", "None") != "None";
            annotation.InkList = values.GetValueOrDefault("inklist", string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries).Select(stroke => page.ToPagePoints(Numbers(stroke))).ToList();
            float[] coords = page.ToPagePoints(Numbers(values.GetValueOrDefault("coords")));
            for (int i = 0; i + 7 < coords.Length; i += 8)
            {
                float[] xs = { coords[i], coords[i + 2], coords[i + 4], coords[i + 6] };
                float[] ys = { coords[i + 1], coords[i + 3], coords[i + 5], coords[i + 7] };
                annotation.BoundsCollection.Add(new RectangleF(xs.Min(), ys.Min(), xs.Max() - xs.Min(), ys.Max() - ys.Min()));
            }

            string[] appearance = values.GetValueOrDefault("defaultappearance", string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int tf = Array.IndexOf(appearance, "Tf");
            annotation.FontSize = tf > 0 ? float.Parse(appearance[tf - 1], CultureInfo.InvariantCulture) : 0;
            annotation.TextColor = appearance.Length > 3 && appearance[^1] == "rg" ? PdfColor.FromComponents(appearance[^4..^1].Select(value => double.Parse(value, CultureInfo.InvariantCulture)).ToList()) : default;
            string image = values.GetValueOrDefault("imagedata", string.Empty);
            annotation.Image = image.Length > 0 ? Convert.FromBase64String(image.Substring(image.IndexOf(',') + 1)) : null;
            return annotation;
        }

        /// <summary>Gets the default appearance of free text: its font size and text colour (black when none).</summary>
        internal static string FreeTextAppearance(PdfAnnotation annotation)
        {
            PdfColor color = annotation.TextColor;
            return string.Format(CultureInfo.InvariantCulture, "/Helv {0} Tf {1:0.###} {2:0.###} {3:0.###} rg", annotation.FontSize, color.R / 255f, color.G / 255f, color.B / 255f);
        }

        /// <summary>Adds a value unless it is empty.</summary>
        private static void Add(Dictionary<string, string> values, string key, string value)
        {
            if (value.Length > 0)
            {
                values[key] = value;
            }
        }

        /// <summary>Writes numbers separated by commas.</summary>
        private static string Join(IEnumerable<float> values)
        {
            return string.Join(",", values.Select(value => Math.Round(value, 3).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>Writes x and y values as "x,y" pairs separated by semicolons.</summary>
        private static string Pairs(float[] values)
        {
            return string.Join(";", values.Chunk(2).Select(Join));
        }

        /// <summary>Reads numbers separated by commas or semicolons.</summary>
        private static float[] Numbers(string? text)
        {
            return (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Writes a colour as #RRGGBB; none as empty.</summary>
        private static string ToHex(PdfColor color)
        {
            return color.IsEmpty ? string.Empty : string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        /// <summary>Reads #RRGGBB into a colour; none as empty.</summary>
        private static PdfColor FromHex(string? hex)
        {
            byte Byte(int at) => byte.Parse(hex!.Substring(at, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return hex is { Length: 7 } ? new PdfColor(Byte(1), Byte(3), Byte(5)) : default;
        }

        #endregion
    }
}
