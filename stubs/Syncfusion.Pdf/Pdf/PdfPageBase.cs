// Stand-in for the maker's PDF library (Syncfusion.Pdf): a page of a loaded document, read through PdfPig.
using Syncfusion.Drawing;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using UglyToad.PdfPig.Annotations;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Tokens;
using SharpArray = PdfSharp.Pdf.PdfArray;
using SharpDictionary = PdfSharp.Pdf.PdfDictionary;
using SharpPage = PdfSharp.Pdf.PdfPage;
using SharpReference = PdfSharp.Pdf.Advanced.PdfReference;

namespace Syncfusion.Pdf
{
    /// <summary>A page: its size and rotation, its annotations and its text. Bounds are in points, with the origin at the top left of the unrotated page's crop box.</summary>
    public abstract class PdfPageBase
    {
        #region Fields

        /// <summary>The share of the font size above the baseline that a character's bounds take.</summary>
        private const double Ascent = 0.8;

        /// <summary>The share of the font size below the baseline that a character's bounds take.</summary>
        private const double Descent = 0.2;

        /// <summary>The share of the font size that a gap between two letters must pass to part two words.</summary>
        private const double WordGap = 0.15;

        /// <summary>The document of the page.</summary>
        private readonly PdfLoadedDocument document;

        /// <summary>The crop box in default user space, read on first use.</summary>
        private PdfRectangle? cropBox;

        /// <summary>The clockwise rotation in degrees.</summary>
        private int rotation;

        /// <summary>The annotations, read on first use.</summary>
        private PdfLoadedAnnotationCollection? annotations;

        #endregion

        #region Constructor

        /// <summary>Creates the page at an index of a document.</summary>
        internal PdfPageBase(PdfLoadedDocument document, int index)
        {
            this.document = document;
            this.Index = index;
        }

        #endregion

        #region Properties

        /// <summary>Gets the size of the unrotated page (its crop box) in points.</summary>
        public SizeF Size => new SizeF((float)this.CropBox.Width, (float)this.CropBox.Height);

        /// <summary>Gets the rotation the page is shown at.</summary>
        public PdfPageRotateAngle Rotation
        {
            get
            {
                this.ReadGeometry();
                return (PdfPageRotateAngle)(this.rotation / 90);
            }
        }

        /// <summary>Gets the annotations of the page, in the order of its /Annots array, and those added since; the widgets of form fields belong to the form and are not among them. Threads that ask at once get the one collection, read under the document's lock.</summary>
        public PdfLoadedAnnotationCollection Annotations => this.annotations ?? this.document.Read(document => this.annotations ??= new PdfLoadedAnnotationCollection(this.ReadAnnotations(document)));

        /// <summary>Gets the annotations if they were read, else null.</summary>
        internal PdfLoadedAnnotationCollection? LoadedAnnotations => this.annotations;

        /// <summary>Gets the index of the page in its document.</summary>
        internal int Index { get; }

        /// <summary>Gets the crop box in default user space.</summary>
        internal PdfRectangle CropBox
        {
            get
            {
                this.ReadGeometry();
                return this.cropBox!.Value;
            }
        }

        #endregion

        #region Methods

        /// <summary>Extracts the text of the page as lines of words, each word with the bounds of its characters; returns the lines' text, a line a row.</summary>
        public string ExtractText(out TextLineCollection textLines)
        {
            TextLineCollection lines = this.document.Read(document => this.ReadLines(this.ReadPage(document)));
            textLines = lines;
            return string.Join(Environment.NewLine, lines.TextLine.Select(line => line.Text));
        }

        /// <summary>Turns a rectangle of default user space into page bounds.</summary>
        internal RectangleF ToPageBounds(PdfRectangle rectangle)
        {
            PdfRectangle crop = this.CropBox;
            return new RectangleF((float)(rectangle.Left - crop.Left), (float)(crop.Top - rectangle.Top), (float)rectangle.Width, (float)rectangle.Height);
        }

        /// <summary>Turns page bounds into a rectangle of default user space: left, bottom, right, top.</summary>
        internal float[] FromPageBounds(RectangleF bounds)
        {
            float[] corners = this.FromPagePoints(new[] { bounds.X, bounds.Y + bounds.Height, bounds.Right, bounds.Y });
            return corners;
        }

        /// <summary>Turns x and y values of page points into default user space.</summary>
        internal float[] FromPagePoints(float[] values)
        {
            PdfRectangle crop = this.CropBox;
            return values.Select((value, index) => (float)(index % 2 == 0 ? value + crop.Left : crop.Top - value)).ToArray();
        }

        /// <summary>Turns x and y values of default user space into page points.</summary>
        internal float[] ToPagePoints(float[] values)
        {
            PdfRectangle crop = this.CropBox;
            return values.Select((value, index) => (float)(index % 2 == 0 ? value - crop.Left : crop.Top - value)).ToArray();
        }

        /// <summary>Turns a point of default user space into a page point.</summary>
        internal PointF ToPagePoint(double x, double y)
        {
            PdfRectangle crop = this.CropBox;
            return new PointF((float)(x - crop.Left), (float)(crop.Top - y));
        }

        /// <summary>Writes the flags of the annotations changed since loading into the same page of the copy that Save writes.</summary>
        internal void SaveAnnotationFlags(SharpPage page)
        {
            SharpArray? annots = page.Elements.GetArray("/Annots");
            foreach (PdfLoadedAnnotation annotation in this.annotations?.OfType<PdfLoadedAnnotation>().Where(item => item.IsFlagsChanged && item.Position >= 0) ?? Enumerable.Empty<PdfLoadedAnnotation>())
            {
                PdfSharp.Pdf.PdfItem item = annots!.Elements[annotation.Position];
                SharpDictionary? target = item is SharpReference reference ? reference.Value as SharpDictionary : item as SharpDictionary;
                target?.Elements.SetInteger("/F", (int)annotation.AnnotationFlags);
            }
        }

        /// <summary>Gets the text of the page in the order it draws its letters.</summary>
        internal string ExtractPlainText()
        {
            return this.document.Read(document => this.ReadPage(document).Text);
        }

        /// <summary>Reads the crop box and the rotation of the page, unless a read of the page has already.</summary>
        private void ReadGeometry()
        {
            if (this.cropBox == null)
            {
                this.document.Read(this.ReadPage);
            }
        }

        /// <summary>Reads the page through PdfPig, keeping its crop box and rotation.</summary>
        private Page ReadPage(UglyToad.PdfPig.PdfDocument document)
        {
            Page page = document.GetPage(this.Index + 1);
            this.rotation = page.Rotation.Value;
            this.cropBox = page.CropBox.Bounds;
            return page;
        }

        /// <summary>Reads the annotations of the page; each keeps its place in /Annots for Save.</summary>
        private List<PdfAnnotation> ReadAnnotations(UglyToad.PdfPig.PdfDocument document)
        {
            List<PdfAnnotation> result = new List<PdfAnnotation>();
            int position = 0;
            foreach (Annotation annotation in this.ReadPage(document).GetAnnotations())
            {
                if (annotation.Type != AnnotationType.Widget)
                {
                    result.Add(annotation.Type == AnnotationType.Link
                        ? this.CreateLink(position, this.ToPageBounds(this.document.ReadRectangle(annotation.AnnotationDictionary)), (int)annotation.Flags, annotation.Action)
                        : PdfAnnotationReader.Read(this.document, this, annotation, position));
                }

                position++;
            }

            return result;
        }

        /// <summary>Makes a link annotation of what its action does: open a web address or go to a place of the document; other links are plain annotations.</summary>
        private PdfLoadedAnnotation CreateLink(int position, RectangleF bounds, int flags, UglyToad.PdfPig.Actions.PdfAction? action)
        {
            PdfDestination? destination = this.document.ToDestination((action as UglyToad.PdfPig.Actions.GoToAction)?.Destination);
            return action is UglyToad.PdfPig.Actions.UriAction { Uri: string uri } ? new PdfLoadedUriAnnotation(position, bounds, flags, uri)
                : destination != null ? new PdfLoadedDocumentLinkAnnotation(position, bounds, flags, destination)
                : new PdfLoadedAnnotation(position, bounds, string.Empty, flags);
        }

        /// <summary>Groups the letters of a page into lines (a new line where the baseline moves or the text goes back), words (split at spaces and at gaps wider than 0.15 of the font size, each space its own word) and glyphs (one a character).</summary>
        private TextLineCollection ReadLines(Page page)
        {
            TextLineCollection lines = new TextLineCollection();
            TextLine? line = null;
            TextWord? word = null;
            double baseline = 0;
            double lineSize = 0;
            double previousRight = 0;
            foreach (Letter letter in page.Letters)
            {
                if (string.IsNullOrEmpty(letter.Value))
                {
                    continue;
                }

                RectangleF box = this.GetLetterBounds(page, letter, out double letterBaseline);
                double size = Math.Max(letter.PointSize, box.Height);
                bool isSpace = string.IsNullOrWhiteSpace(letter.Value);
                if (line == null || Math.Abs(letterBaseline - baseline) > 0.5 * Math.Max(size, lineSize) || box.X < previousRight - size)
                {
                    line = new TextLine();
                    lines.TextLine.Add(line);
                    word = null;
                    baseline = letterBaseline;
                    lineSize = size;
                }
                else if (!isSpace && word != null && box.X - previousRight > WordGap * size)
                {
                    AddWord(line, " ", new RectangleF((float)previousRight, word.Bounds.Y, (float)(box.X - previousRight), word.Bounds.Height));
                    word = null;
                }

                if (isSpace)
                {
                    AddWord(line, " ", box);
                    word = null;
                }
                else
                {
                    word ??= AddWord(line, string.Empty, box);
                    for (int i = 0; i < letter.Value.Length; i++)
                    {
                        float width = box.Width / letter.Value.Length;
                        word.Glyphs.Add(new TextGlyph(new RectangleF(box.X + (i * width), box.Y, width, box.Height)));
                    }

                    word.Text += letter.Value;
                    word.Bounds = Union(word.Bounds, box);
                }

                previousRight = box.Right;
            }

            foreach (TextLine item in lines.TextLine)
            {
                item.Text = string.Concat(item.WordCollection.Select(entry => entry.Text));
                item.Bounds = item.WordCollection.Select(entry => entry.Bounds).Aggregate(Union);
            }

            return lines;
        }

        /// <summary>Adds a word to a line; a space gets its one glyph at once.</summary>
        private static TextWord AddWord(TextLine line, string text, RectangleF bounds)
        {
            TextWord word = new TextWord { Text = text, Bounds = bounds };
            if (text.Length > 0)
            {
                word.Glyphs.Add(new TextGlyph(bounds));
            }

            line.WordCollection.Add(word);
            return word;
        }

        /// <summary>Gets the union of two rectangles.</summary>
        private static RectangleF Union(RectangleF first, RectangleF second)
        {
            float left = Math.Min(first.X, second.X);
            float top = Math.Min(first.Y, second.Y);
            return new RectangleF(left, top, Math.Max(first.Right, second.Right) - left, Math.Max(first.Y + first.Height, second.Y + second.Height) - top);
        }

        /// <summary>Gets the bounds of a letter in page space: from its baseline start to its end, the font size high, for text that runs left to right on the unrotated page; else the box around its glyph.</summary>
        private RectangleF GetLetterBounds(Page page, Letter letter, out double baseline)
        {
            PdfPoint start = this.FromPigPoint(page, letter.StartBaseLine);
            PdfPoint end = this.FromPigPoint(page, letter.EndBaseLine);
            if (end.X >= start.X && Math.Abs(end.Y - start.Y) <= 0.1 * (end.X - start.X))
            {
                baseline = start.Y;
                return new RectangleF((float)start.X, (float)(start.Y - (Ascent * letter.PointSize)), (float)(end.X - start.X), (float)((Ascent + Descent) * letter.PointSize));
            }

            PdfRectangle glyph = letter.BoundingBox;
            PdfPoint[] corners = new[] { glyph.BottomLeft, glyph.BottomRight, glyph.TopLeft, glyph.TopRight }.Select(point => this.FromPigPoint(page, point)).ToArray();
            double left = corners.Min(point => point.X);
            double top = corners.Min(point => point.Y);
            baseline = corners.Max(point => point.Y);
            return new RectangleF((float)left, (float)top, (float)(corners.Max(point => point.X) - left), (float)(baseline - top));
        }

        /// <summary>Turns a point as PdfPig gives it (on the rotated page, from the bottom left of the crop box) into page space.</summary>
        private PdfPoint FromPigPoint(Page page, PdfPoint point)
        {
            double width = this.CropBox.Width;
            double height = this.CropBox.Height;
            return page.Rotation.Value switch
            {
                90 => new PdfPoint(width - point.Y, height - point.X),
                180 => new PdfPoint(width - point.X, point.Y),
                270 => new PdfPoint(point.Y, point.X),
                _ => new PdfPoint(point.X, height - point.Y),
            };
        }

        #endregion
    }
}
