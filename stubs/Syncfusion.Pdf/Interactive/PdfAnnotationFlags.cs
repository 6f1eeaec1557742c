// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the flags of an annotation (the bits of its /F entry).
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The flags of an annotation, with the bit values of the PDF's /F entry.</summary>
    [Flags]
    public enum PdfAnnotationFlags
    {
        /// <summary>The annotation is not shown, printed or interacted with (bit 2).</summary>
        Hidden = 2,

        /// <summary>The annotation is neither shown nor printed, yet still there (bit 6).</summary>
        NoView = 32,

        /// <summary>The annotation can't be moved, resized or deleted (bit 8).</summary>
        Locked = 128,
    }
}
