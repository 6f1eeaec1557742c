/*
 * Converts annotations both ways between the viewer's model and the PDF library's PdfAnnotation.
 * ToAnnotation picks a viewer type by the PDF kind, with some kinds also needing enough points or
 * strokes. It then copies the colour, opacity, author, name and flag state that every kind shares.
 * ToPdf maps the viewer type back to a PDF kind, fills the shared fields, and then sets the fields
 * of each kind. ReadImage supplies a custom stamp's bytes, and ToPdfColor turns a fully
 * transparent colour into the default PdfColor. Both converters return null for kinds outside
 * their mapping.
 */
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using PdfRectangle = Syncfusion.Drawing.RectangleF;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Converts the viewer's annotations into the PDF library's and back: kind, bounds, points, colours, opacity, border, text, icon, author, name, hidden and locked state.</summary>
    internal static class AnnotationsConverter
    {
        #region Methods

        /// <summary>Makes the viewer annotation of a PDF annotation on a page; null for a kind the viewer does not show.</summary>
        internal static Annotation? ToAnnotation(PdfAnnotation pdf, int pageNumber)
        {
            RectF bounds = new RectF(pdf.Bounds.X, pdf.Bounds.Y, pdf.Bounds.Width, pdf.Bounds.Height);
            // The flat coordinate array is paired as x,y. When the count is odd, Chunk(2) leaves a
            // last chunk of length 1, and the Where drops it: [1,2,3,4,5] gives (1,2),(3,4).
            List<PointF> points = pdf.Points.Chunk(2).Where(pair => pair.Length == 2).Select(pair => new PointF(pair[0], pair[1])).ToList();
            // Text markups keep one rectangle for each marked line, taken from BoundsCollection.
            List<RectF> lines = pdf.BoundsCollection.Select(line => new RectF(line.X, line.Y, line.Width, line.Height)).ToList();
            Annotation? annotation;
            switch (pdf.Type)
            {
                case PdfAnnotationType.Square:
                    SquareAnnotation square = new SquareAnnotation(bounds, pageNumber);
                    square.SetBorderStyleWithoutNotification(pdf.IsCloudy ? BorderStyle.Cloudy : BorderStyle.Solid);
                    annotation = square;
                    break;
                case PdfAnnotationType.Circle:
                    annotation = new CircleAnnotation(bounds, pageNumber);
                    break;
                // A line needs exactly four numbers, its two end points. Any other length matches
                // no case and reaches default, which returns null.
                case PdfAnnotationType.Line when pdf.Points.Length == 4:
                    LineAnnotation line = new LineAnnotation(pdf.Points, pageNumber);
                    line.LineEndingStyle = pdf.HasArrow ? LineEndingStyle.Open : LineEndingStyle.None;
                    annotation = line;
                    break;
                // Polygons and polylines need at least two paired points; with fewer, the
                // annotation is dropped through default.
                case PdfAnnotationType.Polygon when points.Count > 1:
                    PolygonAnnotation polygon = new PolygonAnnotation(points, pageNumber);
                    polygon.SetBorderStyleWithoutNotification(pdf.IsCloudy ? BorderStyle.Cloudy : BorderStyle.Solid);
                    annotation = polygon;
                    break;
                case PdfAnnotationType.PolyLine when points.Count > 1:
                    annotation = new PolylineAnnotation(points, pageNumber);
                    break;
                case PdfAnnotationType.Ink when pdf.InkList.Count > 0:
                    annotation = new InkAnnotation(pdf.InkList.Select(stroke => stroke.ToList()).ToList(), pageNumber);
                    break;
                case PdfAnnotationType.FreeText:
                    FreeTextAnnotation freeText = new FreeTextAnnotation(pdf.Text, pageNumber, bounds);
                    // A font size of zero or less keeps the size the constructor set.
                    freeText.FontSize = pdf.FontSize > 0 ? pdf.FontSize : freeText.FontSize;
                    // An empty PDF colour keeps the border colour the constructor gave.
                    freeText.BorderColor = AnnotationsLoader.ToColor(pdf.Color, freeText.BorderColor);
                    freeText.BorderWidth = pdf.BorderWidth;
                    annotation = freeText;
                    break;
                case PdfAnnotationType.Text:
                    // An icon name that does not parse as a StickyNoteIcon falls back to Note.
                    StickyNoteIcon icon = Enum.TryParse(pdf.IconName, out StickyNoteIcon parsed) ? parsed : StickyNoteIcon.Note;
                    // The note is anchored at the top-left corner of the bounds and is marked as
                    // not newly added.
                    annotation = new StickyNoteAnnotation(icon, pdf.Text, pageNumber, new Point(bounds.X, bounds.Y)) { IsNewlyAdded = false };
                    break;
                // Cases are tried in order, so stored image bytes win. A loaded rubber stamp
                // without an image uses the next case, and any other rubber stamp returns null.
                case PdfAnnotationType.RubberStamp when pdf.Image != null:
                    annotation = new StampAnnotation(new MemoryStream(pdf.Image), pageNumber, bounds);
                    break;
                case PdfAnnotationType.RubberStamp when pdf is PdfLoadedRubberStampAnnotation stamp:
                    annotation = new StampAnnotation(bounds, pageNumber, stamp);
                    break;
                case PdfAnnotationType.Highlight:
                    annotation = new HighlightAnnotation(pageNumber, lines, bounds);
                    break;
                case PdfAnnotationType.Underline:
                    annotation = new UnderlineAnnotation(pageNumber, lines, bounds);
                    break;
                case PdfAnnotationType.StrikeOut:
                    annotation = new StrikeOutAnnotation(pageNumber, lines, bounds);
                    break;
                case PdfAnnotationType.Squiggly:
                    annotation = new SquigglyAnnotation(pageNumber, lines, bounds);
                    break;
                default:
                    return null;
            }

            // Shapes take the border width as thickness and the inner colour as fill, with
            // transparent fill when that colour is empty. Ink takes only the thickness.
            if (annotation is ShapeAnnotation shape)
            {
                shape.SetThickness(pdf.BorderWidth);
                shape.SetFillColor(AnnotationsLoader.ToColor(pdf.InnerColor, Colors.Transparent));
            }
            else if (annotation is InkAnnotation ink)
            {
                ink.SetThickness(pdf.BorderWidth);
            }

            // Free text takes its colour from TextColor, because pdf.Color already went to its
            // border above. For every kind, an empty PDF colour keeps the current colour.
            annotation.SetColor(AnnotationsLoader.ToColor(annotation is FreeTextAnnotation ? pdf.TextColor : pdf.Color, annotation.Color));
            // Only free text reads its fill here; other kinds keep the fill they already have.
            annotation.SetFillColor(annotation is FreeTextAnnotation ? AnnotationsLoader.ToColor(pdf.InnerColor, Colors.Transparent) : annotation.FillColor);
            annotation.SetOpacity(pdf.Opacity);
            annotation.Author = pdf.Author;
            annotation.Name = pdf.Name;
            // Either the Hidden or the NoView flag hides the annotation.
            annotation.Hidden = (pdf.AnnotationFlags & (PdfAnnotationFlags.Hidden | PdfAnnotationFlags.NoView)) != 0;
            annotation.IsLocked = (pdf.AnnotationFlags & PdfAnnotationFlags.Locked) != 0;
            return annotation;
        }

        /// <summary>Makes the PDF annotation of a viewer annotation; null for one the library does not write.</summary>
        internal static PdfAnnotation? ToPdf(Annotation annotation)
        {
            // Any type not listed maps to Other, and the check below returns null for it.
            PdfAnnotationType type = annotation switch
            {
                SquareAnnotation => PdfAnnotationType.Square,
                CircleAnnotation => PdfAnnotationType.Circle,
                LineAnnotation => PdfAnnotationType.Line,
                PolygonAnnotation => PdfAnnotationType.Polygon,
                PolylineAnnotation => PdfAnnotationType.PolyLine,
                InkAnnotation => PdfAnnotationType.Ink,
                FreeTextAnnotation => PdfAnnotationType.FreeText,
                StickyNoteAnnotation => PdfAnnotationType.Text,
                StampAnnotation => PdfAnnotationType.RubberStamp,
                HighlightAnnotation => PdfAnnotationType.Highlight,
                UnderlineAnnotation => PdfAnnotationType.Underline,
                StrikeOutAnnotation => PdfAnnotationType.StrikeOut,
                SquigglyAnnotation => PdfAnnotationType.Squiggly,
                _ => PdfAnnotationType.Other,
            };
            if (type == PdfAnnotationType.Other)
            {
                return null;
            }

            RectF bounds = annotation.BoundingBox;
            // A negative opacity is written as 1. Of the flags, only Hidden and Locked are
            // written.
            PdfAnnotation pdf = new PdfAnnotation(type, new PdfRectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height))
            {
                Color = ToPdfColor(annotation.Color),
                InnerColor = ToPdfColor(annotation.FillColor),
                Opacity = annotation.Opacity < 0 ? 1 : annotation.Opacity,
                Author = annotation.Author,
                Name = annotation.Name,
                AnnotationFlags = (annotation.Hidden ? PdfAnnotationFlags.Hidden : 0) | (annotation.IsLocked ? PdfAnnotationFlags.Locked : 0),
            };
            // The first matching case wins, so each annotation gets the fields of a single branch.
            switch (annotation)
            {
                case ShapeAnnotation shape:
                    // Negative border widths are written as 0.
                    pdf.BorderWidth = Math.Max(0, shape.BorderWidth);
                    // The as-casts give null for other shapes, so only squares and polygons can be
                    // written as cloudy.
                    pdf.IsCloudy = (shape as SquareAnnotation)?.BorderStyle == BorderStyle.Cloudy || (shape as PolygonAnnotation)?.BorderStyle == BorderStyle.Cloudy;
                    pdf.HasArrow = (shape as LineAnnotation)?.LineEndingStyle == LineEndingStyle.Open;
                    // Line points are written as they are. Polygon and polyline points are
                    // flattened back to x,y pairs, the reverse of the pairing in ToAnnotation:
                    // (1,2),(3,4) gives [1,2,3,4].
                    pdf.Points = shape switch
                    {
                        LineAnnotation line => line.Points.ToArray(),
                        PolygonAnnotation polygon => polygon.Points.SelectMany(point => new[] { point.X, point.Y }).ToArray(),
                        PolylineAnnotation polyline => polyline.Points.SelectMany(point => new[] { point.X, point.Y }).ToArray(),
                        _ => Array.Empty<float>(),
                    };
                    break;
                case InkAnnotation ink:
                    pdf.BorderWidth = Math.Max(0, ink.BorderWidth);
                    pdf.InkList = ink.PointsCollection.Select(stroke => stroke.ToArray()).ToList();
                    break;
                // Color is overwritten with the border colour, and the annotation's own colour
                // goes to TextColor, matching how ToAnnotation reads them.
                case FreeTextAnnotation freeText:
                    pdf.Text = freeText.Text;
                    pdf.FontSize = freeText.FontSize;
                    pdf.TextColor = ToPdfColor(freeText.Color);
                    pdf.Color = ToPdfColor(freeText.BorderColor);
                    pdf.BorderWidth = Math.Max(0, freeText.BorderWidth);
                    break;
                case StickyNoteAnnotation note:
                    pdf.Text = note.Text;
                    pdf.IconName = note.Icon.ToString();
                    break;
                case StampAnnotation stamp:
                    // A custom stamp writes an empty icon name and its image bytes; a built-in
                    // stamp writes its type name and no image.
                    pdf.IconName = stamp.IsCustomStamp ? string.Empty : stamp.StampType.ToString();
                    pdf.Image = stamp.IsCustomStamp ? ReadImage(stamp) : null;
                    break;
                case TextMarkupAnnotation markup:
                    pdf.BoundsCollection = markup.GetTextBounds().Select(line => new PdfRectangle(line.X, line.Y, line.Width, line.Height)).ToList();
                    break;
            }

            return pdf;
        }

        /// <summary>Gets the PNG of a custom stamp: its image stream, or a capture of its view.</summary>
        private static byte[]? ReadImage(StampAnnotation stamp)
        {
            // The stamp's stream comes first. Otherwise the custom stamp view, or else the stamp's
            // view, is captured, waiting synchronously on each step. Null results at any step give
            // null here.
            Stream? image = stamp.Stream ?? (stamp.CustomStampView ?? stamp.View)?.CaptureAsync().GetAwaiter().GetResult()?.OpenReadAsync().GetAwaiter().GetResult();
            if (image == null)
            {
                return null;
            }

            using MemoryStream copy = new MemoryStream();
            // A seekable stream is read from its start and then put back at its saved position. A
            // non-seekable stream is copied from wherever it stands.
            long position = image.CanSeek ? image.Position : 0;
            if (image.CanSeek)
            {
                image.Position = 0;
            }

            image.CopyTo(copy);
            if (image.CanSeek)
            {
                image.Position = position;
            }

            return copy.ToArray();
        }

        /// <summary>Gets the PDF colour of a colour; a transparent one gives none.</summary>
        private static PdfColor ToPdfColor(Color color)
        {
            // Alpha is not passed on: a colour with any non-zero alpha is written fully opaque,
            // and an alpha of 0 gives the default PdfColor.
            color.ToRgb(out byte red, out byte green, out byte blue);
            return color.Alpha == 0 ? default : new PdfColor(red, green, blue);
        }

        #endregion
    }
}
