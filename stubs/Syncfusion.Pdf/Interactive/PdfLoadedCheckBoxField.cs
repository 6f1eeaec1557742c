// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a check box field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A check box field, with one widget or several (one of which may be on).</summary>
    public class PdfLoadedCheckBoxField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a check box field with the index of its widget that is on and the mark it shows.</summary>
        internal PdfLoadedCheckBoxField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets, int selectedIndex, PdfCheckBoxStyle style)
            : base(name, field, widgets)
        {
            this.SelectedIndex = selectedIndex;
            this.Style = style;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets whether the check box is checked; checking an unchecked one turns its first widget on.</summary>
        public bool Checked
        {
            get => this.SelectedIndex >= 0;
            set => this.SelectedIndex = value ? Math.Max(0, this.SelectedIndex) : -1;
        }

        /// <summary>Gets or sets the index of the widget that is on, or -1; Save writes it.</summary>
        public int SelectedIndex { get; set; }

        /// <summary>Gets the mark a checked box shows.</summary>
        public PdfCheckBoxStyle Style { get; }

        #endregion
    }
}
