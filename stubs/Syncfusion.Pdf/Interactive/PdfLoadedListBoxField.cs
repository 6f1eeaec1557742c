// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a list box field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A list box field: its items and the ones chosen.</summary>
    public class PdfLoadedListBoxField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a list box field from its /Opt and /I (or /V).</summary>
        internal PdfLoadedListBoxField(string name, AcroListBoxField field, List<PdfLoadedWidget> widgets)
            : base(name, field, widgets)
        {
            List<AcroChoiceOption> options = field.Options.ToList();
            this.Items = options.Select(option => option.Name).ToArray();
            this.MultiSelect = field.SupportsMultiSelect;
            this.SelectedIndexes = field.SelectedOptionIndices?.Count > 0
                ? field.SelectedOptionIndices.ToArray()
                : (field.SelectedOptions ?? new List<string>()).Select(value => options.FindIndex(option => option.Name == value || option.ExportValue == value)).Where(index => index >= 0).ToArray();
        }

        #endregion

        #region Properties

        /// <summary>Gets the items to choose from.</summary>
        public string[] Items { get; }

        /// <summary>Gets or sets the indexes of the chosen items; Save writes them.</summary>
        public int[] SelectedIndexes { get; set; }

        /// <summary>Gets whether more than one item may be chosen.</summary>
        public bool MultiSelect { get; }

        #endregion
    }
}
