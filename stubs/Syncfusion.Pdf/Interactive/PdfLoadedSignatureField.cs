// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a signature field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A signature field; Save draws a field set to flatten into its page and takes it out of the form.</summary>
    public class PdfLoadedSignatureField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a signature field, signed when its /V holds a signature.</summary>
        internal PdfLoadedSignatureField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets, bool isSigned)
            : base(name, field, widgets)
        {
            this.IsSigned = isSigned;
        }

        #endregion

        #region Properties

        /// <summary>Gets whether the field holds a signature.</summary>
        public bool IsSigned { get; }

        /// <summary>Gets or sets whether Save draws the field's appearance into its page, leaving no field.</summary>
        public bool Flatten { get; set; }

        #endregion
    }
}
