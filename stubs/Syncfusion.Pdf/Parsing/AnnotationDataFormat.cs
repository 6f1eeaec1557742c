// Stand-in for the maker's PDF library (Syncfusion.Pdf.Parsing): the formats that annotations are exported to and imported from.
namespace Syncfusion.Pdf.Parsing
{
    /// <summary>A format of annotation data.</summary>
    public enum AnnotationDataFormat
    {
        /// <summary>XFDF, the XML format of forms data and annotations.</summary>
        XFdf,

        /// <summary>JSON.</summary>
        Json,
    }
}
