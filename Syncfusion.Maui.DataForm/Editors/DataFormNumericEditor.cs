/*
 * Adapts a data form item to an SfNumericEntry editor. OnCreateEditorView makes the entry and
 * remembers the item. OnInitializeView then fills in the value and applies style and numeric
 * settings, and only afterwards attaches the Unfocused and ValueChanged handlers. Values read from
 * the item may pass through the item's converter and are turned into double before they reach the
 * entry, and committed values go back through ConvertBack. The two handlers validate and commit
 * according to the form's ValidationMode and CommitMode, either on focus loss or on each value
 * change.
 */
using Syncfusion.Maui.Inputs;

namespace Syncfusion.Maui.DataForm
{
    #region DataForm_Numeric_Editor

    /// <summary>
    /// Represents the class that provides properties and functions to support the <see cref="SfDataForm"/> editing functionalities.
    /// </summary>
    internal class DataFormNumericEditor: DataFormEditor<SfNumericEntry>
    {
        /// <summary>
        /// Item captured when the view is created; the event handlers read it and do nothing while
        /// it is still null.
        /// </summary>
        private DataFormItem? dataFormItem;
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormNumericEditor"/> class.
        /// </summary>
        internal DataFormNumericEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {

        }

        internal override View? OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new SfNumericEntry();
        }

        /// <summary>
        /// The value is loaded before events are wired, so setting the initial Value does not reach
        /// OnValueChanged and cannot trigger a commit or validation of the value that was just
        /// read.
        /// </summary>
        internal override void OnInitializeView(DataFormItem dataFormItem, SfNumericEntry view)
        {
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            this.OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// Refreshes only the style aspect named by propertyName; "Empty" reapplies the four text
        /// style values at once but not the placeholder color, and any other name leaves the view
        /// unchanged.
        /// </summary>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, SfNumericEntry view, string propertyName)
        {
            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);

            if (propertyName == "TextColor")
            {
                view.TextColor = style.TextColor;
            }
            else if (propertyName == "FontSize")
            {
                view.FontSize = style.FontSize;
            }
            else if (propertyName == "FontFamily")
            {
                view.FontFamily = style.FontFamily;
            }
            else if (propertyName == "FontAttributes")
            {
                view.FontAttributes = style.FontAttributes;
            }
            else if (propertyName == "PlaceholderColor")
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
            else if (propertyName == "Empty")
            {
                view.TextColor = style.TextColor;
                view.FontSize = style.FontSize;
                view.FontFamily = style.FontFamily;
                view.FontAttributes = style.FontAttributes;
            }
        }

        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // Reads the bound value and, when both a converter and property metadata exist,
            // converts it for display in the current UI culture.
            var cellValue = dataFormItem.GetValue();

            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                cellValue = dataFormItem.Converter.Convert(cellValue, dataFormItem.PropertyInfo.PropertyType, null, System.Globalization.CultureInfo.CurrentUICulture);
            }

            // A null value, or a value of a type not matched below (for example long), leaves the
            // entry's current Value untouched rather than clearing it.
            if (cellValue != null)
            {
                // Each supported numeric type is widened to double, so an int 5 shows as 5.0;
                // decimals can lose digits beyond double precision.
                if (cellValue is double doubleValue)
                {
                    view.Value = doubleValue;
                }
                else if (cellValue is int intValue)
                {
                    view.Value = (double)intValue;
                }
                else if (cellValue is float floatValue)
                {
                    view.Value = (double)floatValue;
                }
                else if (cellValue is decimal decimalValue)
                {
                    view.Value = (double)decimalValue;
                }
                else if (cellValue is string stringValue)
                {
                    // Text is parsed leniently: under an en-US culture "1,234.5" becomes 1234.5,
                    // while text that does not parse sets Value to null instead of throwing.
                    view.Value = double.TryParse(stringValue, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.CurrentUICulture, out double parsedValue) ? parsedValue : null;
                }
            }
        }

        /// <summary>
        /// Shows a value supplied by the caller; unlike the overload above it applies no converter,
        /// clears the entry when the value is null, and parses strings with double.Parse, which
        /// throws a FormatException for text that is not a number.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfNumericEntry view, object? cellvalue)
        {
            if (cellvalue != null)
            {

                if (cellvalue is double doubleValue)
                {
                    view.Value = doubleValue;
                }
                else if (cellvalue is int intValue)
                {
                    view.Value = (double)intValue;
                }
                else if (cellvalue is float floatValue)
                {
                    view.Value = (double)floatValue;
                }
                else if (cellvalue is decimal decimalValue)
                {
                    view.Value = (double)decimalValue;
                }
                else if (cellvalue is string stringValue)
                {
                    view.Value = double.Parse(stringValue, System.Globalization.CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                view.Value = null;
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorView is SfNumericEntry view)
            {
                // The entry exposes editability rather than read-only, so the item's read-only
                // flag is inverted.
                view.IsEditable = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <summary>
        /// Passes the entry's double value back through the converter when one is configured
        /// together with property metadata; otherwise the raw nullable double is stored on the
        /// item.
        /// </summary>
        internal override void OnCommitValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            object? value;

            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.Value, dataFormItem.PropertyInfo.PropertyType, null, System.Globalization.CultureInfo.CurrentUICulture);
                dataFormItem.SetValue(value);
            }
            else
            {
                value = view.Value;
            }

            dataFormItem.SetValue(value);
        }

        internal override bool OnValidateValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // Validates the entry's numeric Value, not its text; the focus and value handlers call
            // this and ignore the returned result.
            return DataFormViewHelper.ValidateView(dataFormItem, view.Value, DataFormInfo);
        }

        /// <summary>
        /// Returns the entry's value as is, without applying the item's converter.
        /// </summary>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            return view.Value;
        }

        internal override void OnUnWireEvents(SfNumericEntry view)
        {
            view.Unfocused -= OnViewUnFocused;
            view.ValueChanged -= OnValueChanged;
        }

        private void OnUpdateSettings(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // The placeholder is set only for inline layout or when helper text is hidden;
            // otherwise it stays unset.
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Inline || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Placeholder = dataFormItem.PlaceholderText;
            }
            this.OnUpdateEditorReadyOnly(dataFormItem);
            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = style.TextColor;
            view.FontSize = style.FontSize;
            view.FontFamily = style.FontFamily;
            view.FontAttributes = style.FontAttributes;
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            view.ValueChangeMode = ValueChangeMode.OnValueChange;
            if (dataFormItem.PlaceholderColor != null)
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            // Range, step sizes, culture, clear button and up-down placement apply only when the
            // item is a DataFormNumericItem; other items get just the common text styling.
            if (dataFormItem is DataFormNumericItem maskedItem)
            {
                view.AllowNull = maskedItem.AllowNull;
                view.SmallChange = maskedItem.SmallChange;
                view.LargeChange = maskedItem.LargeChange;
                view.Background = maskedItem.Background;
                view.Culture = maskedItem.Culture;
                view.Maximum = maskedItem.Maximum;
                view.Minimum = maskedItem.Minimum;
                view.UpDownPlacementMode = maskedItem.UpDownPlacementMode;
                view.ShowClearButton = maskedItem.ShowClearButton;

                // Without property metadata the method returns here, so the item's CustomFormat is
                // never applied to the entry.
                if (dataFormItem.PropertyInfo == null)
                {
                    return;
                }

                // For an int property, or any type an int is assignable to such as object, the
                // item's CustomFormat is overwritten with "#0", which shows whole numbers without
                // decimals and replaces any format set on the item.
                if (dataFormItem.PropertyInfo.PropertyType.IsAssignableFrom(typeof(int)))
                {
                    maskedItem.CustomFormat = "#0";
                }

                view.CustomFormat = maskedItem.CustomFormat;
            }
        }

        private void OnWireEvents(SfNumericEntry view)
        {
            view.Unfocused += OnViewUnFocused;
            view.ValueChanged += OnValueChanged;
        }

        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            // Returns at once unless focus-loss commit or validation is configured; when both
            // apply, validation runs before commit.
            if (DataFormInfo.CommitMode != DataFormCommitMode.LostFocus && DataFormInfo.ValidationMode != DataFormValidationMode.LostFocus)
            {
                return;
            }

            if (sender is SfNumericEntry entry && dataFormItem != null)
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

        private void OnValueChanged(object? sender, NumericEntryValueChangedEventArgs e)
        {
            // Mirrors the focus handler for PropertyChanged mode, so with that mode each value
            // change is validated and then written to the item.
            if (DataFormInfo.CommitMode != DataFormCommitMode.PropertyChanged && DataFormInfo.ValidationMode != DataFormValidationMode.PropertyChanged)
            {
                return;
            }

            if (sender is SfNumericEntry dataFormNumericItem && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(dataFormItem, dataFormNumericItem);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    OnCommitValue(dataFormItem, dataFormNumericItem);
                }
            }
        }
    }

    #endregion
}
