// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): what a free text annotation is meant as (its /IT entry).
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The intent of a free text annotation.</summary>
    public enum PdfAnnotationIntent
    {
        /// <summary>No intent: a plain text box.</summary>
        None,

        /// <summary>A callout with a line to a point (/FreeTextCallout).</summary>
        FreeTextCallout,

        /// <summary>Text typed onto the page, with no border (/FreeTextTypeWriter).</summary>
        FreeTextTypeWriter,
    }
}
