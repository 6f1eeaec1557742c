// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): writes the annotations added to the pages, and takes
// the removed ones out, in the copy that Save writes through PDFsharp; a custom stamp's image becomes its appearance.
using System.Globalization;
using System.IO.Compression;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>Writes the changes to the pages' annotations.</summary>
    internal static class PdfAnnotationWriter
    {
        #region Methods

        /// <summary>Takes the removed annotations out of each page's /Annots and adds the new ones.</summary>
        internal static void Write(PdfLoadedDocument document, PdfSharp.Pdf.PdfDocument target)
        {
            foreach (PdfPageBase page in document.Pages.Where(page => page.LoadedAnnotations != null))
            {
                PdfLoadedAnnotationCollection annotations = page.LoadedAnnotations!;
                PdfPage targetPage = target.Pages[page.Index];
                PdfArray? annots = targetPage.Elements.GetArray("/Annots");
                if (annots == null)
                {
                    annots = new PdfArray(target);
                    targetPage.Elements["/Annots"] = annots;
                }

                List<PdfItem> removed = annotations.Removed.Select(annotation => annots.Elements[annotation.Position]).ToList();
                removed.ForEach(item => annots.Elements.Remove(item));
                foreach (PdfAnnotation annotation in annotations.Added)
                {
                    annots.Elements.Add(Write(target, page, annotation).Reference!);
                }
            }
        }

        /// <summary>Writes an annotation dictionary into the target.</summary>
        private static PdfDictionary Write(PdfSharp.Pdf.PdfDocument target, PdfPageBase page, PdfAnnotation annotation)
        {
            PdfDictionary dictionary = new PdfDictionary(target);
            dictionary.Elements.SetName("/Type", "/Annot");
            dictionary.Elements.SetName("/Subtype", "/" + SubtypeName(annotation.Type));
            dictionary.Elements["/Rect"] = Numbers(target, page.FromPageBounds(annotation.Bounds));
            dictionary.Elements.SetInteger("/F", (int)annotation.AnnotationFlags | 4);
            dictionary.Elements.SetReal("/CA", annotation.Opacity);
            SetText(dictionary, "/Contents", annotation.Text);
            SetText(dictionary, "/T", annotation.Author);
            SetText(dictionary, "/NM", annotation.Name);
            if (annotation.IconName.Length > 0)
            {
                dictionary.Elements.SetName("/Name", "/" + annotation.IconName);
            }

            if (!annotation.Color.IsEmpty)
            {
                dictionary.Elements["/C"] = Numbers(target, Components(annotation.Color));
            }

            if (!annotation.InnerColor.IsEmpty)
            {
                dictionary.Elements["/IC"] = Numbers(target, Components(annotation.InnerColor));
            }

            PdfDictionary border = new PdfDictionary(target);
            border.Elements.SetReal("/W", annotation.BorderWidth);
            dictionary.Elements["/BS"] = border;
            if (annotation.IsCloudy)
            {
                PdfDictionary effect = new PdfDictionary(target);
                effect.Elements.SetName("/S", "/C");
                effect.Elements.SetInteger("/I", 1);
                dictionary.Elements["/BE"] = effect;
            }

            if (annotation.Points.Length > 0)
            {
                dictionary.Elements[annotation.Type == PdfAnnotationType.Line ? "/L" : "/Vertices"] = Numbers(target, page.FromPagePoints(annotation.Points));
            }

            if (annotation.Type == PdfAnnotationType.Line)
            {
                // The start is always None and the end OpenArrow or None. Syncfusion's line
                // annotation sets each end's style on its own.
                dictionary.Elements["/LE"] = new PdfArray(target, new PdfName("/None"), new PdfName(annotation.HasArrow ? "/OpenArrow" : "/None"));
            }

            if (annotation.InkList.Count > 0)
            {
                dictionary.Elements["/InkList"] = new PdfArray(target, annotation.InkList.Select(stroke => (PdfItem)Numbers(target, page.FromPagePoints(stroke))).ToArray());
            }

            if (annotation.BoundsCollection.Count > 0)
            {
                dictionary.Elements["/QuadPoints"] = Numbers(target, page.FromPagePoints(annotation.BoundsCollection.SelectMany(line => new[] { line.X, line.Y, line.Right, line.Y, line.X, line.Y + line.Height, line.Right, line.Y + line.Height }).ToArray()));
            }

            if (annotation.Type == PdfAnnotationType.FreeText)
            {
                dictionary.Elements.SetString("/DA", PdfAnnotationData.FreeTextAppearance(annotation));
            }

            if (annotation.Image != null)
            {
                PdfDictionary appearance = new PdfDictionary(target);
                appearance.Elements["/N"] = WriteImageForm(target, annotation.Image, annotation.Bounds).Reference!;
                dictionary.Elements["/AP"] = appearance;
            }

            target.Internals.AddObject(dictionary);
            return dictionary;
        }

        /// <summary>Writes a form that draws a PNG over its bounds: an RGB image with its alpha as soft mask.</summary>
        private static PdfDictionary WriteImageForm(PdfSharp.Pdf.PdfDocument target, byte[] png, RectangleF bounds)
        {
            using SKBitmap decoded = SKBitmap.Decode(png);
            using SKBitmap bitmap = decoded.Copy(SKColorType.Rgba8888);
            byte[] rgb = new byte[bitmap.Width * bitmap.Height * 3];
            byte[] alpha = new byte[bitmap.Width * bitmap.Height];
            for (int i = 0; i < alpha.Length; i++)
            {
                SKColor pixel = bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width);
                (rgb[i * 3], rgb[(i * 3) + 1], rgb[(i * 3) + 2], alpha[i]) = (pixel.Red, pixel.Green, pixel.Blue, pixel.Alpha);
            }

            PdfDictionary mask = WriteImage(target, alpha, bitmap.Width, bitmap.Height, "/DeviceGray");
            PdfDictionary image = WriteImage(target, rgb, bitmap.Width, bitmap.Height, "/DeviceRGB");
            image.Elements["/SMask"] = mask.Reference!;
            PdfDictionary images = new PdfDictionary(target);
            images.Elements["/Im0"] = image.Reference!;
            PdfDictionary resources = new PdfDictionary(target);
            resources.Elements["/XObject"] = images;
            PdfDictionary form = new PdfDictionary(target);
            form.Elements.SetName("/Type", "/XObject");
            form.Elements.SetName("/Subtype", "/Form");
            form.Elements["/BBox"] = Numbers(target, new[] { 0, 0, bounds.Width, bounds.Height });
            form.Elements["/Resources"] = resources;
            form.CreateStream(System.Text.Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "q {0} 0 0 {1} 0 0 cm /Im0 Do Q", bounds.Width, bounds.Height)));
            target.Internals.AddObject(form);
            return form;
        }

        /// <summary>Writes an 8-bit image XObject of the pixels, Flate-encoded.</summary>
        private static PdfDictionary WriteImage(PdfSharp.Pdf.PdfDocument target, byte[] pixels, int width, int height, string colorSpace)
        {
            using MemoryStream compressed = new MemoryStream();
            using (ZLibStream deflater = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                deflater.Write(pixels);
            }

            PdfDictionary image = new PdfDictionary(target);
            image.Elements.SetName("/Type", "/XObject");
            image.Elements.SetName("/Subtype", "/Image");
            image.Elements.SetInteger("/Width", width);
            image.Elements.SetInteger("/Height", height);
            image.Elements.SetName("/ColorSpace", colorSpace);
            image.Elements.SetInteger("/BitsPerComponent", 8);
            image.Elements.SetName("/Filter", "/FlateDecode");
            image.CreateStream(compressed.ToArray());
            target.Internals.AddObject(image);
            return image;
        }

        /// <summary>Gets the components (0 to 1) of a colour.</summary>
        private static float[] Components(PdfColor color)
        {
            return new[] { color.R / 255f, color.G / 255f, color.B / 255f };
        }

        /// <summary>Sets a text entry unless the text is empty.</summary>
        private static void SetText(PdfDictionary dictionary, string key, string text)
        {
            if (text.Length > 0)
            {
                dictionary.Elements.SetString(key, text);
            }
        }

        /// <summary>Makes an array of numbers.</summary>
        private static PdfArray Numbers(PdfSharp.Pdf.PdfDocument target, IEnumerable<float> values)
        {
            return new PdfArray(target, values.Select(value => (PdfItem)new PdfReal(Math.Round(value, 3))).ToArray());
        }

        /// <summary>Gets the /Subtype of a kind of annotation.</summary>
        private static string SubtypeName(PdfAnnotationType type)
        {
            return type == PdfAnnotationType.RubberStamp ? "Stamp" : type.ToString();
        }

        #endregion
    }
}
