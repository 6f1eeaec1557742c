// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the kinds of annotation (the /Subtype of its dictionary).
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The kind of an annotation.</summary>
    public enum PdfAnnotationType
    {
        /// <summary>A kind the library does not model (a link, a pop-up, a sound ...).</summary>
        Other,

        /// <summary>A rectangle (/Square).</summary>
        Square,

        /// <summary>An ellipse (/Circle).</summary>
        Circle,

        /// <summary>A line, with or without an arrow head (/Line).</summary>
        Line,

        /// <summary>A closed shape of straight sides (/Polygon).</summary>
        Polygon,

        /// <summary>An open shape of straight sides (/PolyLine).</summary>
        PolyLine,

        /// <summary>Free-hand strokes (/Ink).</summary>
        Ink,

        /// <summary>Text written on the page (/FreeText).</summary>
        FreeText,

        /// <summary>A note shown as an icon (/Text).</summary>
        Text,

        /// <summary>A rubber stamp (/Stamp).</summary>
        RubberStamp,

        /// <summary>Highlighted text (/Highlight).</summary>
        Highlight,

        /// <summary>Underlined text (/Underline).</summary>
        Underline,

        /// <summary>Struck-out text (/StrikeOut).</summary>
        StrikeOut,

        /// <summary>Text with a wavy underline (/Squiggly).</summary>
        Squiggly,
    }
}
