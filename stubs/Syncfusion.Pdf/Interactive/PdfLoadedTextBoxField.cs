// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a text field of a loaded form.
using Syncfusion.Pdf.Graphics;
using UglyToad.PdfPig.AcroForms.Fields;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A text field: its text and how it shows it.</summary>
    public class PdfLoadedTextBoxField : PdfLoadedField
    {
        #region Constructor

        /// <summary>Creates a text field with its alignment (/Q) and font size (from /DA).</summary>
        internal PdfLoadedTextBoxField(string name, AcroTextField field, List<PdfLoadedWidget> widgets, int quadding, float fontSize)
            : base(name, field, widgets)
        {
            this.Text = field.Value ?? string.Empty;
            this.MaxLength = field.MaxLength ?? 0;
            this.Multiline = field.IsMultiline;
            this.Password = field.Flags.HasFlag(AcroTextFieldFlags.Password);
            this.TextAlignment = quadding == 1 ? PdfTextAlignment.Center : quadding == 2 ? PdfTextAlignment.Right : PdfTextAlignment.Left;
            this.FontSize = fontSize;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the text (the field's /V); Save writes it.</summary>
        public string Text { get; set; }

        /// <summary>Gets the most characters the field takes, or 0 for no limit.</summary>
        public int MaxLength { get; }

        /// <summary>Gets whether the text may run over several lines.</summary>
        public bool Multiline { get; }

        /// <summary>Gets whether the text is a password, shown hidden.</summary>
        public bool Password { get; }

        /// <summary>Gets the alignment of the text.</summary>
        public PdfTextAlignment TextAlignment { get; }

        /// <summary>Gets the font size, or 0 when the text is sized to fit.</summary>
        public float FontSize { get; }

        #endregion
    }
}
