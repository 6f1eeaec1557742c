// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): writes the values of a form's fields into the copy that Save writes, through PDFsharp.
using PdfSharp.Pdf;
using PdfItem = PdfSharp.Pdf.PdfItem;
using SharpArray = PdfSharp.Pdf.PdfArray;
using SharpDictionary = PdfSharp.Pdf.PdfDictionary;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>Writes field values: a text box's and combo box's /V, a list box's /V and /I, and for check boxes and radio buttons the field's
    /// /V and each widget's /AS (the on state of the one that is on, Off for the others); the form then asks readers to draw the fields anew.</summary>
    internal static class PdfFormValueWriter
    {
        #region Methods

        /// <summary>Writes the values of the fields into the same fields of the copy.</summary>
        internal static void WriteValues(SharpDocument target, IEnumerable<PdfLoadedField> fields)
        {
            SharpDictionary? form = target.Internals.Catalog.Elements.GetDictionary("/AcroForm");
            SharpArray? roots = form?.Elements.GetArray("/Fields");
            if (roots == null)
            {
                return;
            }

            Dictionary<string, (SharpDictionary Field, SharpArray Parent, PdfItem Item)> terminals = new Dictionary<string, (SharpDictionary, SharpArray, PdfItem)>();
            PdfLoadedForm.CollectFields(roots, string.Empty, terminals);
            foreach (PdfLoadedField field in fields)
            {
                if (!terminals.TryGetValue(field.Name, out var terminal))
                {
                    continue;
                }

                SharpDictionary dictionary = terminal.Field;
                switch (field)
                {
                    case PdfLoadedTextBoxField text:
                        dictionary.Elements["/V"] = Text(text.Text);
                        break;
                    case PdfLoadedComboBoxField combo:
                        dictionary.Elements["/V"] = Text(combo.SelectedValue);
                        break;
                    case PdfLoadedListBoxField list:
                        dictionary.Elements["/V"] = new SharpArray(target, list.SelectedIndexes.Select(index => (PdfItem)Text(list.Items[index])).ToArray());
                        dictionary.Elements["/I"] = new SharpArray(target, list.SelectedIndexes.Select(index => (PdfItem)new PdfInteger(index)).ToArray());
                        break;
                    case PdfLoadedCheckBoxField box:
                        WriteState(dictionary, field, box.SelectedIndex);
                        break;
                    case PdfLoadedRadioButtonListField radio:
                        WriteState(dictionary, field, radio.SelectedIndex);
                        break;
                }
            }

            form!.Elements.SetBoolean("/NeedAppearances", true);
        }

        /// <summary>Writes which widget of a check box or radio button field is on: the field's /V and the widgets' /AS.</summary>
        private static void WriteState(SharpDictionary dictionary, PdfLoadedField field, int selectedIndex)
        {
            string state = selectedIndex >= 0 ? field.Widgets[selectedIndex].Value : "Off";
            dictionary.Elements["/V"] = new PdfName("/" + state);
            SharpArray? kids = dictionary.Elements.GetArray("/Kids");
            List<SharpDictionary> widgets = kids == null ? new List<SharpDictionary> { dictionary } : kids.Elements.Select(PdfLoadedForm.GetDictionary).OfType<SharpDictionary>().ToList();
            for (int i = 0; i < widgets.Count; i++)
            {
                widgets[i].Elements["/AS"] = new PdfName("/" + (i == selectedIndex ? state : "Off"));
            }
        }

        /// <summary>Makes a text string: PDFDocEncoding for plain ASCII, else UTF-16.</summary>
        private static PdfString Text(string text)
        {
            return text.All(character => character < 128) ? new PdfString(text) : new PdfString(text, PdfStringEncoding.Unicode);
        }

        #endregion
    }
}
