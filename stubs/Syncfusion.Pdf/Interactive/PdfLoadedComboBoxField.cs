// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a combo box field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A combo box field: its items and the one chosen.</summary>
    public class PdfLoadedComboBoxField : PdfLoadedField
    {
        #region Fields

        /// <summary>The chosen value.</summary>
        private string selectedValue;

        #endregion

        #region Constructor

        /// <summary>Creates a combo box field from its /Opt and /V (or /I).</summary>
        internal PdfLoadedComboBoxField(string name, AcroComboBoxField field, List<PdfLoadedWidget> widgets)
            : base(name, field, widgets)
        {
            this.Items = field.Options.Select(option => option.Name).ToArray();
            this.selectedValue = field.SelectedOptions?.FirstOrDefault() ?? string.Empty;
            this.SelectedIndex = field.SelectedOptionIndices?.Count > 0
                ? field.SelectedOptionIndices[0]
                : field.Options.ToList().FindIndex(option => option.Name == this.SelectedValue || option.ExportValue == this.SelectedValue);
        }

        #endregion

        #region Properties

        /// <summary>Gets the items to choose from.</summary>
        public string[] Items { get; }

        /// <summary>Gets the index of the chosen item, or -1 when none is chosen or the text typed is not an item.</summary>
        public int SelectedIndex { get; private set; }

        /// <summary>Gets or sets the chosen value (an item, or the text typed into an editable combo box); Save writes it.</summary>
        public string SelectedValue
        {
            get => this.selectedValue;
            set
            {
                this.selectedValue = value;
                this.SelectedIndex = Array.IndexOf(this.Items, value);
            }
        }

        #endregion
    }
}
