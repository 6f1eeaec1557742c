// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a field of a loaded form.
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A field of the form: its full name, its flags and the widgets it shows in.</summary>
    public abstract class PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a field with the flags of its /Ff.</summary>
        internal PdfLoadedField(string name, AcroFieldBase field, List<PdfLoadedWidget> widgets)
        {
            this.Name = name;
            this.ReadOnly = (field.FieldFlags & 1) != 0;
            this.Required = (field.FieldFlags & 2) != 0;
            this.Widgets = widgets;
        }

        #endregion

        #region Properties

        /// <summary>Gets the full name of the field (the partial names of it and its parents, joined by dots).</summary>
        public string Name { get; }

        /// <summary>Gets whether the user may not change the field.</summary>
        public bool ReadOnly { get; }

        /// <summary>Gets whether the field must have a value.</summary>
        public bool Required { get; }

        /// <summary>Gets the widgets of the field.</summary>
        public IReadOnlyList<PdfLoadedWidget> Widgets { get; }

        #endregion
    }
}
