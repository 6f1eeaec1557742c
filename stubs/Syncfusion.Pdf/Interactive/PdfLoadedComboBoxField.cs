// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a combo box field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A combo box field: its items and the one chosen.</summary>
    public class PdfLoadedComboBoxField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a combo box field from its /Opt and /V (or /I).</summary>
        internal PdfLoadedComboBoxField(string name, AcroComboBoxField field, List<PdfLoadedWidget> widgets)
            : base(name, field, widgets)
        {
            this.Items = field.Options.Select(option => option.Name).ToArray();
            this.SelectedValue = field.SelectedOptions?.FirstOrDefault() ?? string.Empty;
            this.SelectedIndex = field.SelectedOptionIndices?.Count > 0
                ? field.SelectedOptionIndices[0]
                : field.Options.ToList().FindIndex(option => option.Name == this.SelectedValue || option.ExportValue == this.SelectedValue);
        }

        #endregion

        #region Properties

        /// <summary>Gets the items to choose from.</summary>
        public string[] Items { get; }

        /// <summary>Gets the index of the chosen item, or -1 when none is chosen or the text typed is not an item.</summary>
        public int SelectedIndex { get; }

        /// <summary>Gets the chosen value (an item, or the text typed into an editable combo box).</summary>
        public string SelectedValue { get; }

        #endregion
    }
}
