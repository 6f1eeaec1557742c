namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editor of a date item: a date picker that shows a <see cref="DateTime"/> or <see cref="DateOnly"/> property's date and writes the picked one back.
    /// </summary>
    internal class DataFormDateEditor : DataFormEditor<DatePicker>
    {
        #region Fields

        /// <summary>
        /// The item the editor edits.
        /// </summary>
        private DataFormItem? dataFormItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormDateEditor"/> class.
        /// </summary>
        internal DataFormDateEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override DatePicker OnCreateEditorView(DataFormItem dataFormItem)
        {
            // The editor keeps the last item it created a view for, and its event handlers commit
            // to that item, so each item needs its own editor.
            this.dataFormItem = dataFormItem;
            return new DatePicker();
        }

        /// <inheritdoc />
        internal override void OnInitializeView(DataFormItem dataFormItem, DatePicker view)
        {
            this.OnUpdateEditorView(dataFormItem, view);
            // This runs after the value is shown, so the text passed comes from the item's date,
            // or from the picker's default date once it is cleared.
            DataFormViewHelper.UpdateEditorSettings(dataFormItem, view, "DataFormDatePickerEditor", view.Date.ToShortDateString());
            // These handlers must be detached in OnUnWireEvents, or a removed picker would still
            // commit to the item.
            view.Unfocused += this.OnViewUnfocused;
            view.DateSelected += this.OnViewDateSelected;
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc />
        internal override void OnCommitValue(DataFormItem dataFormItem, DatePicker view)
        {
            DataFormViewHelper.CommitEditorValue(dataFormItem, this.OnGetEditorValue(dataFormItem, view));
        }

        /// <inheritdoc />
        internal override bool OnValidateValue(DataFormItem dataFormItem, DatePicker view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, this.OnGetEditorValue(dataFormItem, view), this.DataFormInfo);
        }

        /// <summary>
        /// Gets the picked date: a <see cref="DateOnly"/> for a <see cref="DateOnly"/> property, null while none was shown or picked.
        /// </summary>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, DatePicker view)
        {
            // The date is not set before a value is shown or after a null cleared it, so an empty
            // picker gives null instead of its default date.
            if (!view.IsSet(DatePicker.DateProperty))
            {
                return null;
            }

            Type? type = dataFormItem.PropertyInfo?.PropertyType;
            // A nullable DateOnly also gives a DateOnly; any other type, or no PropertyInfo, gives
            // a DateTime.
            return type != null && (Nullable.GetUnderlyingType(type) ?? type) == typeof(DateOnly) ? DateOnly.FromDateTime(view.Date) : view.Date;
        }

        /// <inheritdoc />
        internal override void OnUnWireEvents(DatePicker view)
        {
            view.Unfocused -= this.OnViewUnfocused;
            view.DateSelected -= this.OnViewDateSelected;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, DatePicker view)
        {
            this.OnUpdateEditorView(dataFormItem, view, DataFormViewHelper.GetEditorCellValue(dataFormItem));
        }

        /// <summary>
        /// Shows a <see cref="DateTime"/> or <see cref="DateOnly"/> value, clears the picker for null; the picker keeps its date for any other.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, DatePicker view, object? cellvalue)
        {
            if (cellvalue is DateTime date)
            {
                view.Date = date;
            }
            else if (cellvalue is DateOnly dateOnly)
            {
                // A DateOnly is shown as that date at midnight.
                view.Date = dateOnly.ToDateTime(TimeOnly.MinValue);
            }
            else if (cellvalue == null)
            {
                // Clearing unsets the date, so OnGetEditorValue gives null until a date is picked.
                view.ClearValue(DatePicker.DateProperty);
            }
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            DataFormViewHelper.UpdateEditorReadOnly(dataFormItem);
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, DatePicker view, string propertyName)
        {
            DataFormViewHelper.UpdateEditorTextStyle(dataFormItem, view, propertyName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates and commits the date on focus loss, as the modes say.
        /// </summary>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            // The sender is always a DatePicker, because these handlers are attached only to the
            // view in OnInitializeView.
            this.OnEditorValueChanged(this.dataFormItem, (DatePicker)sender!, true);
        }

        /// <summary>
        /// Validates and commits a picked date, as the modes say.
        /// </summary>
        private void OnViewDateSelected(object? sender, DateChangedEventArgs e)
        {
            // A picked date counts as a value change, so the property-changed modes apply and the
            // screen reader text is updated.
            this.OnEditorValueChanged(this.dataFormItem, (DatePicker)sender!, false);
        }

        #endregion
    }
}
