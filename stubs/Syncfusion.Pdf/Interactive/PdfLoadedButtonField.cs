// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a push button field of a loaded form.
using Syncfusion.Pdf.Graphics;
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A push button field: its caption and background.</summary>
    public class PdfLoadedButtonField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a button field with the caption (/MK /CA) and whether a background colour (/MK /BG) is set.</summary>
        internal PdfLoadedButtonField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets, string text, bool hasBackground)
            : base(name, field, widgets)
        {
            this.Text = text;
            // This brush carries no colour read from /MK /BG, unlike Syncfusion's.
            this.BackBrush = hasBackground ? new PdfSolidBrush() : null;
        }

        #endregion

        #region Properties

        /// <summary>Gets the caption of the button.</summary>
        public string Text { get; }

        /// <summary>Gets the background fill, or null when the button sets none.</summary>
        public PdfBrush? BackBrush { get; }

        /// <summary>Gets the place the button's go-to action leads to, or null when it has none.</summary>
        public PdfDestination? Destination { get; internal set; }

        #endregion
    }
}
