// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a radio button field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A radio button field: one widget a button, each with its value.</summary>
    public class PdfLoadedRadioButtonListField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a radio button field with the index of its selected button.</summary>
        internal PdfLoadedRadioButtonListField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets, int selectedIndex)
            : base(name, field, widgets)
        {
            this.SelectedIndex = selectedIndex;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the index of the selected button, or -1; Save writes it.</summary>
        public int SelectedIndex { get; set; }

        #endregion
    }
}
