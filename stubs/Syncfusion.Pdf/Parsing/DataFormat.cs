// Stand-in for the maker's PDF library (Syncfusion.Pdf.Parsing): the formats of exported and imported form data.
namespace Syncfusion.Pdf.Parsing
{
    /// <summary>A format of form data.</summary>
    public enum DataFormat
    {
        /// <summary>XFDF: an xfdf element whose fields element holds a field element (name attribute, value elements) a field.</summary>
        Xfdf,

        /// <summary>FDF: a PDF-syntax file whose /FDF dictionary holds /Fields, each with its /T and /V.</summary>
        Fdf,

        /// <summary>JSON: an object with a member a field, a string or (list box) an array of strings.</summary>
        Json,

        /// <summary>XML: a Fields element with an element a field (its name encoded), repeated for each chosen item of a list box.</summary>
        Xml,
    }
}
