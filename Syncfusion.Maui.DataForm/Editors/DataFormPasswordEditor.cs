/*
 * Binds a data form item to a MAUI Entry with IsPassword set, so typed characters are masked.
 * OnCreateEditorView records the item and builds the entry. OnInitializeView then loads the text
 * and applies placeholder, theme style, text style, keyboard, length limit and semantic
 * properties, and only after that wires Unfocused and TextChanged. Values move through the item's
 * converter in both directions, and null is shown as an empty string. The handlers validate and
 * commit according to the form's ValidationMode and CommitMode, either on focus loss or on each
 * text change.
 */
namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the class that provides properties and functions to support 
    /// the <see cref="SfDataForm"/> editing functionalities.
    /// </summary>
    internal class DataFormPasswordEditor : DataFormEditor<Entry>
    {
        /// <summary>
        /// Item remembered at creation for the event handlers, which skip all work while it is
        /// null.
        /// </summary>
        private DataFormItem? dataFormItem;
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormPasswordEditor"/> class. 
        /// </summary>
        internal DataFormPasswordEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {

        }

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override Entry? OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new Entry() { IsPassword = true };
        }

        /// <inheritdoc />
        internal override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            // The text is loaded before events are wired, so filling in the stored password does
            // not reach OnViewTextChanged and cannot commit or validate it.
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            this.OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc />
        internal override void OnCommitValue(DataFormItem dataFormItem, Entry view)
        {
            object? value;

            // With a converter and property metadata the entry text is converted back to the
            // property type; otherwise the raw string is committed.
            if (dataFormItem.Converter != null && (dataFormItem.PropertyInfo != null))
            {
                value = dataFormItem.Converter.ConvertBack(view.Text, dataFormItem.PropertyInfo.PropertyType, null, System.Globalization.CultureInfo.CurrentUICulture);
            }
            else
            {
                value = view.Text;
            }

            dataFormItem.SetValue(value);
        }

        /// <inheritdoc />
        internal override bool OnValidateValue(DataFormItem dataFormItem, Entry view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.Text, DataFormInfo);
        }

        /// <inheritdoc />
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Entry view)
        {
            // Returns the text without applying the item's converter.
            return view.Text;
        }

        /// <inheritdoc />
        internal override void OnUnWireEvents(Entry view)
        {
            view.Unfocused -= OnViewUnFocused;
            view.TextChanged -= OnViewTextChanged;
        }

        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Entry view)
        {
            var cellValue = dataFormItem.GetValue();

            if (dataFormItem.Converter != null && (dataFormItem.PropertyInfo != null))
            {
                cellValue = dataFormItem.Converter.Convert(cellValue, dataFormItem.PropertyInfo.PropertyType, null, System.Globalization.CultureInfo.CurrentUICulture);
            }
            // Skips the assignment when the entry already shows the same text; a null value never
            // matches, so it always resets the entry to an empty string.
            if ((cellValue != null && (view.Text == cellValue.ToString())))
            {
                return;
            }
            view.Text = cellValue == null ? string.Empty : cellValue.ToString();
        }

        /// <summary>
        /// Caller-supplied value: no converter is applied, and null clears the entry.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Entry view, object? cellvalue)
        {
            view.Text = cellvalue == null ? string.Empty : cellvalue.ToString();
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorView is InputView view)
            {
                // Entry is an InputView, so its IsReadOnly is set directly from the item's
                // read-only flag.
                view.IsReadOnly = DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        ///<inheritdoc/>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, Entry view, string propertyName)
        {
            // Only the named style aspect is refreshed; "Empty" reapplies text color, size, family
            // and attributes but not the placeholder color, and unknown names do nothing.
            var textStyle = DataFormViewHelper.GetEditorTextStyle(dataFormItem);

            if (propertyName == "TextColor")
            {
                view.TextColor = textStyle.TextColor;
            }
            else if (propertyName == "FontSize")
            {
                view.FontSize = textStyle.FontSize;
            }
            else if (propertyName == "FontFamily")
            {
                view.FontFamily = textStyle.FontFamily;
            }
            else if (propertyName == "FontAttributes")
            {
                view.FontAttributes = textStyle.FontAttributes;
            }
            else if (propertyName == "PlaceholderColor")
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
            else if (propertyName == "Empty")
            {
                view.TextColor = textStyle.TextColor;
                view.FontSize = textStyle.FontSize;
                view.FontFamily = textStyle.FontFamily;
                view.FontAttributes = textStyle.FontAttributes;
            }
        }

        #endregion

        #region Private Methods

        private void OnUpdateSettings(DataFormItem dataFormItem, Entry view)
        {
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Inline || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Placeholder = dataFormItem.PlaceholderText;
            }

            // When the form has a theme applied, the entry takes the "DataFormPasswordEditor"
            // style as a dynamic resource; the values assigned below are local values and take
            // precedence over that style's setters.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, "DataFormPasswordEditor");
            }
            this.OnUpdateEditorReadyOnly(dataFormItem);
            var textStyle = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = textStyle.TextColor;
            view.FontSize = textStyle.FontSize;
            view.FontFamily = textStyle.FontFamily;
            view.FontAttributes = textStyle.FontAttributes;
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            if (dataFormItem.PlaceholderColor != null)
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            // Keyboard and maximum length come only from a DataFormPasswordItem; other item types
            // keep the entry's defaults.
            if (dataFormItem is DataFormPasswordItem passwordItem)
            {
                view.Keyboard = passwordItem.Keyboard;
                view.MaxLength = passwordItem.MaxLength;
            }
            // Runs last, after OnUpdateEditorView has filled in Text during initialization, so the
            // semantic properties see the current value.
            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, view.Text);
        }

        private void OnWireEvents(Entry view)
        {
            view.Unfocused += OnViewUnFocused;
            view.TextChanged += OnViewTextChanged;
        }

        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            // Returns early unless one of the modes is LostFocus; validation precedes commit when
            // both are set, and its result is not used here.
            if (DataFormInfo.CommitMode != DataFormCommitMode.LostFocus && DataFormInfo.ValidationMode != DataFormValidationMode.LostFocus)
            {
                return;
            }

            if (sender is Entry entry && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.LostFocus)
                {
                    this.OnValidateValue(dataFormItem, entry);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.LostFocus)
                {
                    OnCommitValue(dataFormItem, entry);
                }
            }
        }

        private void OnViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            // Same gating for PropertyChanged mode, where each text change may validate and commit
            // the text.
            if (DataFormInfo.CommitMode != DataFormCommitMode.PropertyChanged && DataFormInfo.ValidationMode != DataFormValidationMode.PropertyChanged)
            {
                return;
            }

            if (sender is Entry entry && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(dataFormItem, entry);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    OnCommitValue(dataFormItem, entry);
                }
                // The screen reader update is reached only when PropertyChanged commit or
                // validation is configured, since other modes return above.
                DataFormViewHelper.SetSemanticScreenReader(entry.Text, dataFormItem);
            }
        }

        #endregion
    }
}
