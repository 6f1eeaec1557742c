// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the mark a check box shows (the ZapfDingbats character of its /MK /CA).
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The mark of a checked box.</summary>
    public enum PdfCheckBoxStyle
    {
        /// <summary>A check mark (character 4, the default).</summary>
        Check,

        /// <summary>A circle (character l).</summary>
        Circle,

        /// <summary>A cross (character 8).</summary>
        Cross,

        /// <summary>A diamond (character u).</summary>
        Diamond,

        /// <summary>A square (character n).</summary>
        Square,

        /// <summary>A star (character H).</summary>
        Star,
    }
}
