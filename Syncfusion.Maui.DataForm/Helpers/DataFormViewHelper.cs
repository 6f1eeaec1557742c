using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Inputs;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Sets editors up, validates their values, and gives the sizes, positions, styles and settings of the item views.
    /// </summary>
    internal static class DataFormViewHelper
    {
        #region Fields

        /// <summary>
        /// The height of an editor.
        /// </summary>
        private const double EditorHeight = 40;

        /// <summary>
        /// The height of a group header without a template.
        /// </summary>
        private const double GroupHeaderHeight = 48;

        /// <summary>
        /// The space between a label above an editor and the editor, and between an editor and its message.
        /// </summary>
        internal const double Spacing = 4;

        #endregion

        #region Editors and values

        /// <summary>
        /// Joins an editor view to its item view: the item view redraws the editor's border when the focus changes.
        /// </summary>
        internal static void OnInitializeDataEditor(DataFormItem dataFormItem, View view)
        {
            // The handler is static and finds the item view through Parent when the event fires. A
            // redraw therefore happens only when the editor's direct parent is an SfView.
            view.Focused += OnEditorFocusChanged;
            view.Unfocused += OnEditorFocusChanged;
        }

        /// <summary>
        /// Gets the value of a drop-down editor: the selected value or item, or else the typed text.
        /// </summary>
        internal static object? GetDropDownViewValue(View view)
        {
            if (view is not DropDownListBase dropDown)
            {
                return null;
            }

            if (dropDown.SelectedItem != null)
            {
                // With a SelectedValuePath, the value at that path is returned instead of the
                // whole item.
                return string.IsNullOrEmpty(dropDown.SelectedValuePath) ? dropDown.SelectedItem : dropDown.SelectedValue;
            }

            // Typed text counts only when nothing is selected. Empty text gives null, so it is the
            // same as no value.
            return string.IsNullOrEmpty(dropDown.Text) ? null : dropDown.Text;
        }

        /// <summary>
        /// Selects the data object's value in a drop-down editor.
        /// </summary>
        internal static void SetDropDownSelectedItem(DataFormItem dataFormItem, View view, IEnumerable? itemsSource)
        {
            if (view is not DropDownListBase dropDown)
            {
                return;
            }

            object? value = GetEditorCellValue(dataFormItem);
            if (string.IsNullOrEmpty(dropDown.SelectedValuePath))
            {
                // Without a value path, the source item that Equals the value is selected. When
                // none does, or the source is null, the raw value is selected anyway.
                dropDown.SelectedItem = itemsSource?.Cast<object>().FirstOrDefault(item => Equals(item, value)) ?? value;
            }
            else
            {
                // With a value path, the drop-down itself finds the item by its value.
                dropDown.SelectedValue = value;
            }
        }

        /// <summary>
        /// Gets the data object's value of an item as its editor shows it: through the item's converter.
        /// </summary>
        internal static object? GetEditorCellValue(DataFormItem dataFormItem)
        {
            object? value = dataFormItem.GetValue();
            // The converter runs only when a PropertyInfo exists, because the target type comes
            // from it.
            return dataFormItem.Converter != null && dataFormItem.PropertyInfo != null ? dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture) : value;
        }

        /// <summary>
        /// Writes the value of an item's editor to the data object: back through the item's converter.
        /// </summary>
        internal static void CommitEditorValue(DataFormItem dataFormItem, object? value)
        {
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                // This is the reverse of GetEditorCellValue, so a value that goes through a
                // converter reaches the data object in the property's form.
                value = dataFormItem.Converter.ConvertBack(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// Sets up the view of a text, multi-line text, date, time or picker editor: the theme's keyed style, the
        /// placeholder (unless the text input layout shows it as helper text), the editor text style, the read-only
        /// state, the height and what a screen reader reads.
        /// </summary>
        internal static void UpdateEditorSettings(DataFormItem dataFormItem, View view, string styleKey, string? text)
        {
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                // A dynamic resource lets the style follow later theme changes. It is set only
                // when a theme is applied.
                view.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            }

            BindableProperty? placeholder = GetTextStyleProperties(view).Placeholder;
            // In a text input layout with helper text on, the layout shows the placeholder itself,
            // so the editor does not get it too. Date and time pickers have no placeholder
            // property at all.
            if (placeholder != null && (GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !GetShowHelperText(dataFormItem)))
            {
                view.SetValue(placeholder, dataFormItem.PlaceholderText);
            }

            UpdateEditorTextStyle(dataFormItem, view, "Empty");
            UpdateEditorReadOnly(dataFormItem);
            // Every such editor is 40 high.
            view.HeightRequest = GetEditorHeight(dataFormItem);
            SetSemanticProperties(view, dataFormItem, text);
        }

        /// <summary>
        /// Applies a changed editor text style property ("Empty" for all of them, with the placeholder colour) or the
        /// item's placeholder colour to the view of a text, multi-line text, date, time or picker editor.
        /// </summary>
        internal static void UpdateEditorTextStyle(DataFormItem dataFormItem, View view, string propertyName)
        {
            DataFormTextStyle textStyle = GetEditorTextStyle(dataFormItem);
            var properties = GetTextStyleProperties(view);
            // "Empty" is the marker for a full update. Any other name must match a style property
            // name exactly, or nothing changes.
            bool all = propertyName == "Empty";
            if (all || propertyName == "TextColor")
            {
                view.SetValue(properties.TextColor, textStyle.TextColor);
            }

            if (all || propertyName == "FontSize")
            {
                view.SetValue(properties.FontSize, textStyle.FontSize);
            }

            if (all || propertyName == "FontFamily")
            {
                view.SetValue(properties.FontFamily, textStyle.FontFamily);
            }

            if (all || propertyName == "FontAttributes")
            {
                view.SetValue(properties.FontAttributes, textStyle.FontAttributes);
            }

            // A full update pushes the placeholder colour only when the item sets one, so an unset
            // colour leaves the view's own. An explicit "PlaceholderColor" change pushes the value
            // even when it is null.
            if (properties.PlaceholderColor != null && (propertyName == "PlaceholderColor" || (all && dataFormItem.PlaceholderColor != null)))
            {
                view.SetValue(properties.PlaceholderColor, dataFormItem.PlaceholderColor);
            }
        }

        /// <summary>
        /// Makes the view of a text, multi-line text, date, time or picker editor read-only as the item or the form is:
        /// a text input takes no typing, a picker is disabled.
        /// </summary>
        internal static void UpdateEditorReadOnly(DataFormItem dataFormItem)
        {
            bool isReadOnly = GetItemReadOnly(dataFormItem);
            if (dataFormItem.DataFormEditorView is InputView inputView)
            {
                // Pickers have no IsReadOnly, so they are disabled instead. A disabled picker then
                // draws the disabled border colour and is skipped by keyboard navigation.
                inputView.IsReadOnly = isReadOnly;
            }
            else if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !isReadOnly;
            }
        }

        /// <summary>
        /// Validates a value of an item by the data annotations of its property, then by the ValidateProperty event,
        /// and shows the result under the editor.
        /// </summary>
        /// <returns>True when the value is valid.</returns>
        internal static bool ValidateView(DataFormItem dataFormItem, object? value, IDataFormItemInfo dataFormItemInfo)
        {
            bool isValid = true;
            string errorMessage = string.Empty;
            string validMessage = string.Empty;
            PropertyInfo? property = dataFormItem.PropertyInfo;
            // Without a property or a data object, no annotations run. The value then starts valid
            // with no message, and only the event can fail it.
            if (property != null && dataFormItem.DataFormInfo?.DataObject is object dataObject)
            {
                // The value comes from the editor, so it is converted back to the property's form
                // before the annotations check it.
                object? propertyValue = dataFormItem.Converter != null ? dataFormItem.Converter.ConvertBack(value, property.PropertyType, null, CultureInfo.CurrentUICulture) : value;
                // If conversion fails, the unconverted value is checked as it is.
                if (DataFormItemHelper.TryConvertValue(propertyValue, property.PropertyType, out object? converted))
                {
                    propertyValue = converted;
                }

                var results = new List<ValidationResult>();
                // The display name is the label, so annotation messages that name the field show
                // the label text.
                var context = new ValidationContext(dataObject) { MemberName = property.Name, DisplayName = dataFormItem.LabelText ?? property.Name };
                // Only the property's own ValidationAttributes are checked, inherited ones
                // included. A null value is passed through, so Required fails it.
                isValid = Validator.TryValidateValue(propertyValue!, context, results, property.GetCustomAttributes<ValidationAttribute>(true));
                // Only the first failure's message is kept.
                errorMessage = results.FirstOrDefault()?.ErrorMessage ?? string.Empty;
            }

            if (dataFormItemInfo.CanRaiseValidatePropertyEvent())
            {
                // The event receives the editor's value, not the converted one.
                DataFormValidatePropertyEventArgs args = dataFormItemInfo.RaiseValidatePropertyEvent(new DataFormValidatePropertyEventArgs(dataFormItem.FieldName, value, isValid, errorMessage));
                isValid = args.IsValid;
                errorMessage = args.ErrorMessage;
                validMessage = args.ValidMessage;
            }

            dataFormItem.IsValid = isValid;
            // Each message is cleared for the opposite state, so an old error never shows under a
            // valid value and an old valid message never shows under an invalid one.
            dataFormItem.ErrorMessage = isValid ? string.Empty : errorMessage;
            dataFormItem.ValidMessage = isValid ? validMessage : string.Empty;
            // Every view of the item is updated: a text input layout updates its own message, and
            // a plain item view redraws to recolour its border.
            foreach (IDataFormItemView itemView in GetItemViews(dataFormItemInfo).Where(view => view.DataFormItemBase == dataFormItem))
            {
                if (itemView is DataFormItemTextInputLayout textInputLayout)
                {
                    textInputLayout.UpdateValidation();
                }
                else if (itemView is DataFormItemView dataFormItemView)
                {
                    dataFormItemView.InvalidateDrawable();
                }
            }

            // The message changes the item's height (see GetValidationLabelHeight), so the rows
            // must be laid out again.
            dataFormItem.DataFormInfo?.UpdateLayout();
            return isValid;
        }

        /// <summary>
        /// Gets a value indicating whether the item or the whole form is read-only.
        /// </summary>
        internal static bool GetItemReadOnly(DataFormItem dataFormItem)
        {
            // A read-only form makes every item read-only, whatever the item's own setting.
            return dataFormItem.IsReadOnly || dataFormItem.DataFormInfo?.IsReadOnly == true;
        }

        /// <summary>
        /// Sets what a screen reader reads for an editor: the label, the text (not a password's) and the placeholder as hint.
        /// </summary>
        internal static void SetSemanticProperties(View view, DataFormItem dataFormItem, string? text)
        {
            // The field name is read when the item has no label.
            string description = dataFormItem.LabelText ?? dataFormItem.FieldName;
            // A password's text is never added to what a screen reader reads.
            if (!string.IsNullOrEmpty(text) && !(view is Entry entry && entry.IsPassword))
            {
                description += ", " + text;
            }

            SemanticProperties.SetDescription(view, description);
            if (dataFormItem.PlaceholderText != null)
            {
                SemanticProperties.SetHint(view, dataFormItem.PlaceholderText);
            }
        }

        /// <summary>
        /// Updates what a screen reader reads for an item's editor after its text changed.
        /// </summary>
        internal static void SetSemanticScreenReader(string? text, DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                SetSemanticProperties(dataFormItem.DataFormEditorView, dataFormItem, text);
            }
        }

        #endregion

        #region Settings and styles

        /// <summary>
        /// Gets the layout type of the form.
        /// </summary>
        internal static DataFormLayoutType GetLayoutType(DataFormItem dataFormItem)
        {
            return dataFormItem.DataFormInfo?.LayoutType ?? DataFormLayoutType.Default;
        }

        /// <summary>
        /// Gets a value indicating whether the text input layout shows the placeholder text as helper text.
        /// </summary>
        internal static bool GetShowHelperText(DataFormItem dataFormItem)
        {
            // With no settings, helper text counts as shown, so a text input layout keeps the
            // placeholder out of the editor.
            return dataFormItem.DataFormInfo?.TextInputLayoutSettings?.ShowHelperText ?? true;
        }

        /// <summary>
        /// Gets the label position of the default layout.
        /// </summary>
        internal static DataFormLabelPosition GetLabelPosition(DataFormItem dataFormItem)
        {
            return dataFormItem.DataFormInfo?.DefaultLayoutSettings?.LabelPosition ?? DataFormLabelPosition.Left;
        }

        /// <summary>
        /// Gets the editor text style of the form, with the default font size in place of a negative one.
        /// </summary>
        internal static DataFormTextStyle GetEditorTextStyle(DataFormItem dataFormItem)
        {
            return Resolve(dataFormItem.DataFormInfo?.EditorTextStyle, 14);
        }

        /// <summary>
        /// Gets the label text style of the form; a label above its editor is smaller by default.
        /// </summary>
        internal static DataFormTextStyle GetLabelTextStyle(DataFormItem dataFormItem, DataFormLabelPosition labelPosition)
        {
            // The default font size is 12 for a label on top and 14 for a label on the left;
            // editors default to 14.
            return Resolve(dataFormItem.DataFormInfo?.LabelTextStyle, labelPosition == DataFormLabelPosition.Top ? 12 : 14);
        }

        /// <summary>
        /// Gets the text style of the item's message: the valid message style or the error style.
        /// </summary>
        internal static DataFormTextStyle GetValidationLabelTextStyle(DataFormItem dataFormItem)
        {
            IDataFormInfo? info = dataFormItem.DataFormInfo;
            return Resolve(dataFormItem.IsValid ? info?.ValidMessageLabelTextStyle : info?.ErrorLabelTextStyle, 12);
        }

        /// <summary>
        /// Gets the flow direction in force for an element.
        /// </summary>
        internal static FlowDirection GetEffectiveFlowDirection(VisualElement element)
        {
            // This is a bit test, so right-to-left is found even when the flag comes combined with
            // others.
            return (((IVisualElementController)element).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) != 0 ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Gets the colour of a solid brush; transparent for other brushes.
        /// </summary>
        internal static Color BrushToColorConverter(Brush brush)
        {
            // Gradient and other non-solid brushes give transparent.
            return (brush as SolidColorBrush)?.Color ?? Colors.Transparent;
        }

        /// <summary>
        /// Creates a group header view from a template, bound to the group.
        /// </summary>
        internal static View? CreateTemplateView(DataTemplate template, DataFormGroupItem dataFormGroupItem, FlowDirection flowDirection)
        {
            // A template whose content is not a View gives no header view.
            if (template.CreateContent() is not View view)
            {
                return null;
            }

            view.BindingContext = dataFormGroupItem;
            view.FlowDirection = flowDirection;
            return view;
        }

        /// <summary>
        /// Gets the default label share of the item width.
        /// </summary>
        internal static double GetDefaultLabelWidth()
        {
            // Label and editor shares of 2 and 3 give the label two fifths of the width.
            return 2;
        }

        /// <summary>
        /// Gets the default editor share of the item width.
        /// </summary>
        internal static double GetDefaultEditorWidth()
        {
            return 3;
        }

        #endregion

        #region Sizes and positions

        /// <summary>
        /// Gets the space before and after the text of a group header.
        /// </summary>
        internal static Thickness GetDataFormPadding()
        {
            return new Thickness(12, 0, 12, 0);
        }

        /// <summary>
        /// Gets the space around the label and editor of an item.
        /// </summary>
        internal static Thickness GetItemPadding(DataFormItem dataFormItem)
        {
            return new Thickness(12, 8, 12, 8);
        }

        /// <summary>
        /// Gets the height of an editor.
        /// </summary>
        internal static double GetEditorHeight(DataFormItem dataFormItem)
        {
            return EditorHeight;
        }

        /// <summary>
        /// Gets where the label column of an item ends: its share of the width on the left, or the whole width above the editor.
        /// </summary>
        internal static double GetActualLabelWidth(DataFormItem dataFormItem, double width, DataFormLabelPosition labelPosition)
        {
            DataFormDefaultLayoutSettings? settings = dataFormItem.DataFormInfo?.DefaultLayoutSettings;
            // A label on top spans the full width. With no settings, or shares summing to 0 or
            // less, the full width is used, which also avoids dividing by zero.
            if (labelPosition == DataFormLabelPosition.Top || settings == null || settings.LabelWidth + settings.EditorWidth <= 0)
            {
                return width;
            }

            // For example, 500 * 2 / (2 + 3) = 200.
            return width * settings.LabelWidth / (settings.LabelWidth + settings.EditorWidth);
        }

        /// <summary>
        /// Gets the height of the label (or the leading view in its place) of an item of the given width.
        /// </summary>
        internal static double GetLabelHeight(DataFormItem dataFormItem, double width)
        {
            // A shown leading view takes the label's place; ShowLabel does not matter then.
            View? label = dataFormItem.ShowLeadingView && dataFormItem.LeadingView != null ? dataFormItem.LeadingView : dataFormItem.ShowLabel ? dataFormItem.LabelView : null;
            if (label == null)
            {
                return 0;
            }

            Thickness padding = GetItemPadding(dataFormItem);
            // The label is measured in its column less the horizontal padding, for example 200 -
            // 24 = 176, clamped at 0. An infinite height lets it wrap.
            double labelWidth = GetActualLabelWidth(dataFormItem, width, GetLabelPosition(dataFormItem)) - padding.HorizontalThickness;
            return label.Measure(Math.Max(0, labelWidth), double.PositiveInfinity).Height;
        }

        /// <summary>
        /// Gets the height of an item view in a form of the given width.
        /// </summary>
        internal static double GetItemHeight(IDataFormItemView itemView, double width)
        {
            DataFormViewItem item = itemView.DataFormItemBase;
            // Items share the form width by ColumnCount, at least 1, so 600 with 2 columns gives
            // 300. Group headers span the full width.
            double itemWidth = item.IsGroup ? width : width / Math.Max(1, item.DataFormInfo?.ColumnCount ?? 1);
            if (itemView.IsTextInputView && itemView is View textInputLayout)
            {
                return textInputLayout.Measure(itemWidth, double.PositiveInfinity).Height;
            }

            if (item is DataFormGroupItem group)
            {
                // A header with a template view is measured; otherwise it is 48 high.
                return group.CustomView?.Measure(itemWidth, double.PositiveInfinity).Height ?? GroupHeaderHeight;
            }

            // Any item reaching this point that is not a DataFormItem throws InvalidCastException.
            DataFormItem dataFormItem = (DataFormItem)item;
            Thickness padding = GetItemPadding(dataFormItem);
            double label = GetLabelHeight(dataFormItem, itemWidth);
            double editor = dataFormItem.DataFormEditorView != null ? GetEditorHeight(dataFormItem) : 0;
            // On top, the content is label + 4 + editor; on the left, it is the taller of the two.
            // For example, a top label of 16 gives 8 + 16 + 4 + 40 + 8 = 76 with no message.
            double content = GetLabelPosition(dataFormItem) == DataFormLabelPosition.Top ? label + Spacing + editor : Math.Max(label, editor);
            return padding.Top + content + GetValidationLabelHeight(dataFormItem) + padding.Bottom;
        }

        /// <summary>
        /// Gets where a row of the form starts.
        /// </summary>
        internal static double GetArrangeStartPosition(SfDataForm dataForm, int rowIndex)
        {
            return GetArrangeStartPosition(dataForm, rowIndex, GetLayoutWidth(dataForm));
        }

        /// <summary>
        /// Gets where a row of a form of the given width starts.
        /// </summary>
        internal static double GetArrangeStartPosition(IDataFormItemInfo dataFormItemInfo, int rowIndex, double width)
        {
            // The heights of the rows before rowIndex are summed; a negative row starts at 0.
            return GetRowHeights(dataFormItemInfo, width).Take(Math.Max(0, rowIndex)).Sum();
        }

        /// <summary>
        /// Gets where a row of the form starts and ends; a negative row leaves them as they are.
        /// </summary>
        internal static void GetItemYPosition(SfDataForm dataForm, double width, ref double end, ref double start, int index)
        {
            List<double> heights = GetRowHeights(dataForm, width);
            // An index out of range leaves start and end as the caller gave them.
            if (index < 0 || index >= heights.Count)
            {
                return;
            }

            start = heights.Take(index).Sum();
            end = start + heights[index];
        }

        /// <summary>
        /// Gets the height of each row of a form of the given width: the height of its tallest item view.
        /// </summary>
        internal static List<double> GetRowHeights(IDataFormItemInfo dataFormItemInfo, double width)
        {
            var heights = new List<double>();
            foreach (IDataFormItemView itemView in GetItemViews(dataFormItemInfo))
            {
                int row = itemView.DataFormItemBase.RowIndex;
                // Items that are not laid out take no row.
                if (row < 0)
                {
                    continue;
                }

                while (heights.Count <= row)
                {
                    // Rows with no view stay 0 high, so they take no space.
                    heights.Add(0);
                }

                // With several columns, a row is as high as its tallest item.
                heights[row] = Math.Max(heights[row], GetItemHeight(itemView, width));
            }

            return heights;
        }

        /// <summary>
        /// Gets the item views of the form: those of the default layout and group headers, then those of the text input layout.
        /// </summary>
        internal static IEnumerable<IDataFormItemView> GetItemViews(IDataFormItemInfo dataFormItemInfo)
        {
            // Null collections count as empty.
            IEnumerable<IDataFormItemView> itemViews = dataFormItemInfo.DataFormItemsView ?? Enumerable.Empty<IDataFormItemView>();
            return itemViews.Concat(dataFormItemInfo.TextInputLayoutsView ?? Enumerable.Empty<IDataFormItemView>());
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Gets the item view of the next (or, with Shift, the previous) enabled editor in row and column order.
        /// </summary>
        internal static IDataFormItemView? GetNextFocusableEditor(IDataFormItemInfo dataFormItemInfo, DataFormViewItem currentItem, bool isShiftPressed)
        {
            // Only laid-out items with an enabled editor count. A read-only picker is disabled and
            // so skipped, but a read-only text input is not.
            List<IDataFormItemView> editors = GetItemViews(dataFormItemInfo)
                .Where(view => view.DataFormItemBase is DataFormItem item && item.RowIndex >= 0 && item.DataFormEditorView?.IsEnabled == true)
                .OrderBy(view => view.DataFormItemBase.RowIndex).ThenBy(view => view.DataFormItemBase.ColumnIndex).ToList();
            int index = editors.FindIndex(view => view.DataFormItemBase == currentItem);
            // When the current item is not found, navigation starts at the first editor, or the
            // last one with Shift. Moving past either end gives null; it does not wrap.
            int next = index < 0 ? (isShiftPressed ? editors.Count - 1 : 0) : index + (isShiftPressed ? -1 : 1);
            return next >= 0 && next < editors.Count ? editors[next] : null;
        }

        /// <summary>
        /// Finds a group of the form by name.
        /// </summary>
        internal static DataFormGroupItem? GetDataFormGroupItem(IDataFormItemInfo dataFormItemInfo, string groupName)
        {
            // Only top-level groups are searched; the first with the name wins.
            return dataFormItemInfo.Items?.OfType<DataFormGroupItem>().FirstOrDefault(group => group.Name == groupName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the height of the message under an item's editor; 0 when none shows.
        /// </summary>
        private static double GetValidationLabelHeight(DataFormItem dataFormItem)
        {
            // The message is chosen by validity and its show flag. An item without an editor view
            // never reserves message space.
            string? text = dataFormItem.IsValid ? (dataFormItem.ShowValidMessageLabel ? dataFormItem.ValidMessage : null) : (dataFormItem.ShowErrorLabel ? dataFormItem.ErrorMessage : null);
            if (string.IsNullOrEmpty(text) || dataFormItem.DataFormEditorView == null)
            {
                return 0;
            }

            // The height is the measured message plus 4 for the spacing above it.
            return text.Measure(GetValidationLabelTextStyle(dataFormItem)).Height + Spacing;
        }

        /// <summary>
        /// Gets the width the form lays its items out in.
        /// </summary>
        private static double GetLayoutWidth(SfDataForm dataForm)
        {
            // Before the form has a width, its MinimumWidthRequest is used.
            return dataForm.Width > 0 ? dataForm.Width : dataForm.MinimumWidthRequest;
        }

        /// <summary>
        /// Copies a style, with a default font size in place of a negative one.
        /// </summary>
        private static DataFormTextStyle Resolve(DataFormTextStyle? style, double defaultFontSize)
        {
            // Each call makes a new style, so changing the result never touches the form's style.
            // A negative font size means unset and takes the default.
            return new DataFormTextStyle
            {
                TextColor = style?.TextColor ?? Colors.Black,
                FontSize = style == null || style.FontSize < 0 ? defaultFontSize : style.FontSize,
                FontFamily = style?.FontFamily ?? string.Empty,
                FontAttributes = style?.FontAttributes ?? FontAttributes.None,
            };
        }

        /// <summary>
        /// Gets the text style properties of the view of a text, multi-line text, date, time or picker editor, and its
        /// placeholder and placeholder colour (a picker's title; a date or time picker has none).
        /// </summary>
        private static (BindableProperty TextColor, BindableProperty FontSize, BindableProperty FontFamily, BindableProperty FontAttributes, BindableProperty? Placeholder, BindableProperty? PlaceholderColor) GetTextStyleProperties(View view)
        {
            // The picker cases come first. Any other view is taken to be an InputView and gets
            // InputView's properties.
            return view switch
            {
                DatePicker => (DatePicker.TextColorProperty, DatePicker.FontSizeProperty, DatePicker.FontFamilyProperty, DatePicker.FontAttributesProperty, null, null),
                TimePicker => (TimePicker.TextColorProperty, TimePicker.FontSizeProperty, TimePicker.FontFamilyProperty, TimePicker.FontAttributesProperty, null, null),
                Picker => (Picker.TextColorProperty, Picker.FontSizeProperty, Picker.FontFamilyProperty, Picker.FontAttributesProperty, Picker.TitleProperty, Picker.TitleColorProperty),
                _ => (InputView.TextColorProperty, InputView.FontSizeProperty, InputView.FontFamilyProperty, InputView.FontAttributesProperty, InputView.PlaceholderProperty, InputView.PlaceholderColorProperty),
            };
        }

        /// <summary>
        /// Redraws the item view of an editor whose focus changed.
        /// </summary>
        private static void OnEditorFocusChanged(object? sender, FocusEventArgs e)
        {
            ((sender as View)?.Parent as SfView)?.InvalidateDrawable();
        }

        #endregion
    }
}
