// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a check box field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A check box field, with one widget or several (one of which may be on).</summary>
    public class PdfLoadedCheckBoxField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a check box field with the index of its widget that is on.</summary>
        internal PdfLoadedCheckBoxField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets, int selectedIndex)
            : base(name, field, widgets)
        {
            this.SelectedIndex = selectedIndex;
        }

        #endregion

        #region Properties

        /// <summary>Gets whether the check box is checked.</summary>
        public bool Checked => this.SelectedIndex >= 0;

        /// <summary>Gets the index of the widget that is on, or -1.</summary>
        public int SelectedIndex { get; }

        #endregion
    }
}
