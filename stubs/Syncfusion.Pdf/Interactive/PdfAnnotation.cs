// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): an annotation of a page, read from the file or made
// to be added. Bounds and points are in points, with the origin at the top left of the unrotated page.
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>An annotation: its kind, place, look and content.</summary>
    public class PdfAnnotation
    {
        #region Constructor

        /// <summary>Creates an annotation of a kind at bounds on its page.</summary>
        public PdfAnnotation(PdfAnnotationType type, RectangleF bounds)
        {
            this.Type = type;
            this.Bounds = bounds;
        }

        #endregion

        #region Properties

        /// <summary>Gets the kind of the annotation.</summary>
        public PdfAnnotationType Type { get; }

        /// <summary>Gets or sets the bounds (its /Rect).</summary>
        public RectangleF Bounds { get; set; }

        /// <summary>Gets or sets the text (its /Contents).</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>Gets or sets the flags (its /F).</summary>
        public PdfAnnotationFlags AnnotationFlags { get; set; }

        /// <summary>Gets or sets the stroke colour (its /C).</summary>
        public PdfColor Color { get; set; }

        /// <summary>Gets or sets the fill colour (its /IC).</summary>
        public PdfColor InnerColor { get; set; }

        /// <summary>Gets or sets the opacity (its /CA).</summary>
        public float Opacity { get; set; } = 1;

        /// <summary>Gets or sets the border width (its /BS /W).</summary>
        public float BorderWidth { get; set; } = 1;

        /// <summary>Gets or sets a value indicating whether the border is drawn as clouds (its /BE /S /C).</summary>
        public bool IsCloudy { get; set; }

        /// <summary>Gets or sets the author (its /T).</summary>
        public string Author { get; set; } = string.Empty;

        /// <summary>Gets or sets the unique name (its /NM).</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets the icon of a note or the face of a stamp (its /Name).</summary>
        public string IconName { get; set; } = string.Empty;

        /// <summary>Gets or sets the points of a line (x1, y1, x2, y2; its /L) or the vertices of a polygon or polyline (its /Vertices).</summary>
        public float[] Points { get; set; } = Array.Empty<float>();

        /// <summary>Gets or sets a value indicating whether a line ends in an open arrow (its /LE).</summary>
        public bool HasArrow { get; set; }

        /// <summary>Gets or sets the strokes of an ink, each x and y in turn (its /InkList).</summary>
        public List<float[]> InkList { get; set; } = new List<float[]>();

        /// <summary>Gets or sets the marked lines of a text markup (its /QuadPoints).</summary>
        public List<RectangleF> BoundsCollection { get; set; } = new List<RectangleF>();

        /// <summary>Gets or sets the font size of free text (from its /DA).</summary>
        public float FontSize { get; set; }

        /// <summary>Gets or sets the text colour of free text (from its /DA).</summary>
        public PdfColor TextColor { get; set; }

        /// <summary>Gets or sets the PNG that a custom stamp shows (the image of its appearance), or null.</summary>
        public byte[]? Image { get; set; }

        #endregion
    }
}
