/*
 * Restores form fields to their recorded values when a change is undone or redone. Each record
 * holds a field, its values before and after the change, and optionally a property name. Undo
 * applies every old value and redo every new one, both in list order. A field's own value goes
 * through a setter chosen by the field's type, and a named property is set by reflection on the
 * field's runtime type.
 */
using System.Reflection;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>One or several form fields changed: undo sets the old values back, redo the new ones.</summary>
    internal class FormFieldEditCommand : IChangeCommand
    {
        private readonly List<FormFieldChangeRecord> records;

        /// <summary>Initializes a new instance of the <see cref="FormFieldEditCommand"/> class for one change.</summary>
        internal FormFieldEditCommand(FormFieldChangeRecord record)
        {
            this.records = new List<FormFieldChangeRecord> { record };
        }

        /// <summary>Initializes a new instance of the <see cref="FormFieldEditCommand"/> class for several changes.</summary>
        internal FormFieldEditCommand(List<FormFieldChangeRecord> records)
        {
            // The list is kept as given, so records added to it later also take part in undo and
            // redo.
            this.records = records;
        }

        /// <inheritdoc/>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Undo method is not trim compatible")]
        public void Undo()
        {
            foreach (FormFieldChangeRecord record in this.records)
            {
                SetValue(record, record.OldValue);
            }
        }

        /// <inheritdoc/>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Redo method is not trim compatible")]
        public void Redo()
        {
            foreach (FormFieldChangeRecord record in this.records)
            {
                SetValue(record, record.NewValue);
            }
        }

        /// <summary>Sets the changed property (or the field's value) of a record's field.</summary>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The property is found by name")]
        private static void SetValue(FormFieldChangeRecord record, object? value)
        {
            switch (record.FormField)
            {
                // A list box takes this path for its value and for SelectedItems alike. The
                // selection is replaced as a whole, and a value that is not a string sequence
                // leaves it empty.
                case ListBoxFormField listBox when record.PropertyName == null || record.PropertyName == nameof(ListBoxFormField.SelectedItems):
                    if (listBox.SelectedItems.Count > 0)
                    {
                        listBox.SelectedItems.Clear();
                    }

                    foreach (string item in value as IEnumerable<string> ?? Array.Empty<string>())
                    {
                        listBox.SelectedItems.Add(item);
                    }

                    return;
                case TextFormField text when record.PropertyName == null:
                    // A non-string value, such as null, empties the text.
                    text.Text = value as string ?? string.Empty;
                    return;
                case CheckboxFormField checkbox when record.PropertyName == null:
                    // Only a boxed true checks the box; null or any other value unchecks it.
                    checkbox.IsChecked = value is true;
                    return;
                case RadioButtonFormField radio when record.PropertyName == null:
                    // A non-string value clears the selection to null.
                    radio.SelectedItem = value as string;
                    return;
                case ComboBoxFormField comboBox when record.PropertyName == null:
                    comboBox.SelectedItem = value as string;
                    return;
            }

            // A named property on any field, other than a list box's SelectedItems, ends up here.
            // A null name on an unmatched field type changes nothing.
            if (record.PropertyName != null)
            {
                PropertyInfo? property = record.FormField.GetType().GetProperty(record.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A missing or read-only property is skipped without error.
                if (property?.SetMethod != null)
                {
                    property.SetValue(record.FormField, value);
                }
            }
        }
    }
}
