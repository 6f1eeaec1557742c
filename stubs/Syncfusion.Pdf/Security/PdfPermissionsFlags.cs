// Stand-in for the maker's PDF library (Syncfusion.Pdf.Security): what an encrypted document lets its user do (the bits of its /P entry).
namespace Syncfusion.Pdf.Security
{
    /// <summary>The permission bits of an encrypted document, as the PDF's /P entry numbers them (4 print, 8 modify, 16 copy, 32 annotate, 256 fill forms, 512 extract, 1024 assemble, 2048 print at full quality).</summary>
    [Flags]
    public enum PdfPermissionsFlags
    {
        /// <summary>No permission bit set.</summary>
        None = 0,
    }
}
