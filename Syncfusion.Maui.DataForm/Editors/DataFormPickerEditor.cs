using System.Linq;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editor of a picker item: a picker of the item's list that selects the property's value and writes the picked item back.
    /// </summary>
    internal class DataFormPickerEditor : DataFormEditor<Picker>
    {
        #region Fields

        /// <summary>
        /// The item the editor edits.
        /// </summary>
        private DataFormItem? dataFormItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormPickerEditor"/> class.
        /// </summary>
        internal DataFormPickerEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override Picker OnCreateEditorView(DataFormItem dataFormItem)
        {
            // Kept so the event handlers know which item to validate and commit.
            this.dataFormItem = dataFormItem;
            return new Picker();
        }

        /// <inheritdoc />
        internal override void OnInitializeView(DataFormItem dataFormItem, Picker view)
        {
            // ToList takes a snapshot, so later changes to the item's source are not seen. A
            // non-list item, or a null source, leaves ItemsSource null and nothing can be
            // selected.
            view.ItemsSource = (dataFormItem as DataFormListItem)?.ItemsSource?.Cast<object>().ToList();
            // The selection is made before the settings, so UpdateEditorSettings receives the
            // selected item's text. The events are wired afterwards, so this first selection
            // commits nothing.
            this.OnUpdateEditorView(dataFormItem, view);
            DataFormViewHelper.UpdateEditorSettings(dataFormItem, view, "DataFormPickerEditor", view.SelectedItem?.ToString());
            view.Unfocused += this.OnViewUnfocused;
            view.SelectedIndexChanged += this.OnViewSelectedIndexChanged;
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc />
        internal override void OnCommitValue(DataFormItem dataFormItem, Picker view)
        {
            // SelectedItem is null when nothing is picked, so null is committed in that case.
            DataFormViewHelper.CommitEditorValue(dataFormItem, view.SelectedItem);
        }

        /// <inheritdoc />
        internal override bool OnValidateValue(DataFormItem dataFormItem, Picker view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.SelectedItem, this.DataFormInfo);
        }

        /// <inheritdoc />
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Picker view)
        {
            return view.SelectedItem;
        }

        /// <inheritdoc />
        internal override void OnUnWireEvents(Picker view)
        {
            view.Unfocused -= this.OnViewUnfocused;
            view.SelectedIndexChanged -= this.OnViewSelectedIndexChanged;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view)
        {
            this.OnUpdateEditorView(dataFormItem, view, DataFormViewHelper.GetEditorCellValue(dataFormItem));
        }

        /// <summary>
        /// Selects the value in the list; none when the list does not hold it.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view, object? cellvalue)
        {
            // IndexOf matches by Equals. With the list [A, B] and the value C, the index is -1 and
            // nothing is selected; a null ItemsSource also gives -1.
            view.SelectedIndex = view.ItemsSource?.IndexOf(cellvalue) ?? -1;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            DataFormViewHelper.UpdateEditorReadOnly(dataFormItem);
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, Picker view, string propertyName)
        {
            DataFormViewHelper.UpdateEditorTextStyle(dataFormItem, view, propertyName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates and commits the picked item on focus loss, as the modes say.
        /// </summary>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            // true marks a focus loss, which the LostFocus modes act on.
            this.OnEditorValueChanged(this.dataFormItem, (Picker)sender!, true);
        }

        /// <summary>
        /// Validates and commits a picked item, as the modes say.
        /// </summary>
        private void OnViewSelectedIndexChanged(object? sender, EventArgs e)
        {
            // false marks a value change, which the PropertyChanged modes act on.
            this.OnEditorValueChanged(this.dataFormItem, (Picker)sender!, false);
        }

        #endregion
    }
}
