namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editor of a time item: a time picker that shows a <see cref="TimeSpan"/> or <see cref="TimeOnly"/> property's time and writes the picked one back.
    /// </summary>
    internal class DataFormTimeEditor : DataFormEditor<TimePicker>
    {
        #region Fields

        /// <summary>
        /// The item the editor edits.
        /// </summary>
        private DataFormItem? dataFormItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTimeEditor"/> class.
        /// </summary>
        internal DataFormTimeEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override TimePicker OnCreateEditorView(DataFormItem dataFormItem)
        {
            // Kept so the event handlers know which item to validate and commit.
            this.dataFormItem = dataFormItem;
            return new TimePicker();
        }

        /// <inheritdoc />
        internal override void OnInitializeView(DataFormItem dataFormItem, TimePicker view)
        {
            this.OnUpdateEditorView(dataFormItem, view);
            // The time text passed here is TimeSpan's default format, for example "09:30:00".
            DataFormViewHelper.UpdateEditorSettings(dataFormItem, view, "DataFormTimePickerEditor", view.Time.ToString());
            view.Unfocused += this.OnViewUnfocused;
            // TimeSelected is raised for a picked time, and the PropertyChanged modes act on it.
            view.TimeSelected += this.OnViewTimeSelected;
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc />
        internal override void OnCommitValue(DataFormItem dataFormItem, TimePicker view)
        {
            DataFormViewHelper.CommitEditorValue(dataFormItem, this.OnGetEditorValue(dataFormItem, view));
        }

        /// <inheritdoc />
        internal override bool OnValidateValue(DataFormItem dataFormItem, TimePicker view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, this.OnGetEditorValue(dataFormItem, view), this.DataFormInfo);
        }

        /// <summary>
        /// Gets the picked time: a <see cref="TimeOnly"/> for a <see cref="TimeOnly"/> property, null while none was shown or picked.
        /// </summary>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, TimePicker view)
        {
            // A picker that was cleared or never given a time reports TimeSpan.Zero. IsSet tells
            // that case apart from a real midnight, so the value is null rather than 00:00.
            if (!view.IsSet(TimePicker.TimeProperty))
            {
                return null;
            }

            Type? type = dataFormItem.PropertyInfo?.PropertyType;
            // GetUnderlyingType unwraps TimeOnly?, so nullable TimeOnly properties also receive a
            // TimeOnly. A picked 14:05 then becomes TimeOnly 14:05; any other or unknown property
            // type receives the TimeSpan.
            return type != null && (Nullable.GetUnderlyingType(type) ?? type) == typeof(TimeOnly) ? TimeOnly.FromTimeSpan(view.Time) : view.Time;
        }

        /// <inheritdoc />
        internal override void OnUnWireEvents(TimePicker view)
        {
            view.Unfocused -= this.OnViewUnfocused;
            view.TimeSelected -= this.OnViewTimeSelected;
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, TimePicker view)
        {
            this.OnUpdateEditorView(dataFormItem, view, DataFormViewHelper.GetEditorCellValue(dataFormItem));
        }

        /// <summary>
        /// Shows a <see cref="TimeSpan"/> or <see cref="TimeOnly"/> value, clears the picker for null; the picker keeps its time for any other.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, TimePicker view, object? cellvalue)
        {
            if (cellvalue is TimeSpan time)
            {
                view.Time = time;
            }
            else if (cellvalue is TimeOnly timeOnly)
            {
                view.Time = timeOnly.ToTimeSpan();
            }
            else if (cellvalue == null)
            {
                // ClearValue is used rather than setting zero, so OnGetEditorValue sees the time
                // as unset and returns null.
                view.ClearValue(TimePicker.TimeProperty);
            }
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            DataFormViewHelper.UpdateEditorReadOnly(dataFormItem);
        }

        /// <inheritdoc />
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, TimePicker view, string propertyName)
        {
            DataFormViewHelper.UpdateEditorTextStyle(dataFormItem, view, propertyName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates and commits the time on focus loss, as the modes say.
        /// </summary>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            this.OnEditorValueChanged(this.dataFormItem, (TimePicker)sender!, true);
        }

        /// <summary>
        /// Validates and commits a picked time, as the modes say.
        /// </summary>
        private void OnViewTimeSelected(object? sender, TimeChangedEventArgs e)
        {
            this.OnEditorValueChanged(this.dataFormItem, (TimePicker)sender!, false);
        }

        #endregion
    }
}
