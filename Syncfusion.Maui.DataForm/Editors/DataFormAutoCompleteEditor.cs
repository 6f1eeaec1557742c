/*
 * Adapts an SfAutocomplete control as a data form editor. It builds the control, copies the item's
 * placeholder, text style, height, items and search settings onto it, selects the entry matching
 * the item's current value, and then listens for selection changes. The item passed at creation is
 * kept in a field so the selection handler can validate and commit without being handed the item;
 * the handler does nothing until OnCreateEditorView has run. A commit reads the selected value
 * through DataFormViewHelper, runs it back through the item's converter when one is set, and
 * writes it to the item.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs; 
using System;
using System.Collections;
using System.Globalization;
using System.Linq; 
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormAutoCompleteEditor : DataFormEditor<SfAutocomplete> {
        #region Internal Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormAutoCompleteEditor" /> class.
        /// </summary>
        /// <param name="dataFormInfo">Passes the information of the <see cref="DataForm" />.</param>
        internal DataFormAutoCompleteEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo) {
           
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Item captured in OnCreateEditorView and read by OnViewSelectionChanged, which skips all
        /// work while it is still null.
        /// </summary>
        private DataFormItem? dataFormItem;
        #endregion

        #region Internal Override methods

        /// <summary>
        /// Stores the item before returning a bare control, so later selection events know which
        /// item to validate and commit.
        /// </summary>
        internal override SfAutocomplete OnCreateEditorView(DataFormItem dataFormItem) {
            this.dataFormItem = dataFormItem;
            return new SfAutocomplete();
        }

        /// <summary>
        /// Order matters here. Settings run first because they assign ItemsSource and
        /// SelectedValuePath, which OnUpdateEditorView then uses to find the selected entry. Events
        /// are wired last, so setting the initial selection does not pass through
        /// OnViewSelectionChanged and commit the value straight back.
        /// </summary>
        internal override void OnInitializeView(DataFormItem dataFormItem, SfAutocomplete view) {
            OnUpdateSettings(dataFormItem, view);
            OnUpdateEditorView(dataFormItem, view);
            OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }       
        

        /// <summary>
        /// ConvertBack runs only when both Converter and PropertyInfo are present. It uses the
        /// property's type as the target, no parameter and the current UI culture. Otherwise the
        /// raw dropdown value is stored as is.
        /// </summary>
        internal override void OnCommitValue(DataFormItem dataFormItem, SfAutocomplete view) {
            var value = DataFormViewHelper.GetDropDownViewValue(view);
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(value,  dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            } 
            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// Validates the same value OnCommitValue would store, taken before any converter runs.
        /// </summary>
        internal override bool OnValidateValue(DataFormItem dataFormItem, SfAutocomplete view) {
            var value = DataFormViewHelper.GetDropDownViewValue(view);   
            return DataFormViewHelper.ValidateView(dataFormItem, value, DataFormInfo);
        }

        internal override object? OnGetEditorValue(DataFormItem dataFormItem, SfAutocomplete view) {
            return view.SelectedValue;
        }

        internal override void OnUnWireEvents(SfAutocomplete view) {
            view.SelectionChanged -= OnViewSelectionChanged;
        }

        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfAutocomplete view) {
            DataFormViewHelper.SetDropDownSelectedItem(dataFormItem, view, view.ItemsSource);
        }

        /// <summary>
        /// With no SelectedValuePath the cell value is taken as the item object itself. With a path
        /// such as Id, a cell value of 5 is matched through SelectedValue against each item's Id.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfAutocomplete view, object? cellvalue) {
            if (string.IsNullOrEmpty(view.SelectedValuePath)) {
                view.SelectedItem = cellvalue;
            }
            else {
                view.SelectedValue = cellvalue;
            }
        }

        /// <summary>
        /// Acts on the item's DataFormEditorView rather than on a passed view, and does nothing
        /// while that view is not assigned.
        /// </summary>
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem) {
            if (dataFormItem.DataFormEditorView != null) {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <summary>
        /// propertyName picks the single property to refresh. Empty reapplies all four text
        /// properties but not the placeholder color, and any other name changes nothing.
        /// </summary>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, SfAutocomplete view, string propertyName) {
            var textStyle = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            if (propertyName == "TextColor") {
                view.TextColor = textStyle.TextColor;            
            }
            else if (propertyName == "FontSize") {
                view.FontSize = textStyle.FontSize;
            }
            else if (propertyName == "FontFamily") {
                view.FontFamily = textStyle.FontFamily;
            }
            else if (propertyName == "FontAttributes") {
                view.FontAttributes = textStyle.FontAttributes;
            }
            else if (propertyName == "PlaceholderColor") {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
            else if (propertyName == "Empty") {
                view.TextColor = textStyle.TextColor;            
                view.FontSize = textStyle.FontSize;
                view.FontFamily = textStyle.FontFamily;
                view.FontAttributes = textStyle.FontAttributes;
            }
        }

        /// <summary>
        /// Copies the source into a new list through OfType, which also drops null entries, so a
        /// source of a, null, b becomes a, b. The selection is cleared in every case, including
        /// when the source is null.
        /// </summary>
        internal void RefreshItemSource(View view, IEnumerable? itemsSource) {
            var autocomplete = view as SfAutocomplete;
            if (autocomplete != null) {
                if (itemsSource != null) {
                    autocomplete.ItemsSource = itemsSource.OfType<object>().ToList();
                }
                else {
                    autocomplete.ItemsSource = null;
                }
                autocomplete.SelectedItem = null;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The placeholder is set only for a TextBox layout or when helper text is hidden; in any
        /// other case it is left unset.
        /// </summary>
        void OnUpdateSettings(DataFormItem dataFormItem, SfAutocomplete view) {
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.TextBox ||
               !DataFormViewHelper.GetShowHelperText(dataFormItem)) {
                view.Placeholder = dataFormItem.PlaceholderText;
            }
            OnUpdateEditorReadyOnly(dataFormItem);
            // Update Text Style
            var textStyle = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = textStyle.TextColor;
            view.FontSize = textStyle.FontSize;
            view.FontFamily = textStyle.FontFamily;
            view.FontAttributes = textStyle.FontAttributes;
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            // Centers the inner SfInputView vertically when it is the child at index one.
            if(view.Children != null &&  view.Children.Count > 0) {
                if(view.Children[1] is SfInputView inputView) {
                    inputView.VerticalOptions = LayoutOptions.Center;
                }
            }            
            if (dataFormItem.PlaceholderColor != null) {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            // UpdateAutocomplete settings

            if (dataFormItem is DataFormAutoCompleteItem autoCompleteItem) {
                // These settings apply only to a DataFormAutoCompleteItem. TextSearchMode
                // StartsWith maps to StartsWith, and every other mode falls back to Contains.
                view.DisplayMemberPath = autoCompleteItem.DisplayMemberPath;
                view.SelectedValuePath = autoCompleteItem.SelectedValuePath;
                view.ItemsSource = autoCompleteItem.ItemsSource;
                view.MaxDropDownHeight = autoCompleteItem.MaxDropDownHeight;
                if (autoCompleteItem.TextSearchMode == DataFormTextSearchMode.StartsWith) {
                    view.TextSearchMode = Inputs.AutocompleteTextSearchMode.StartsWith;
                }
                else {
                    view.TextSearchMode = Inputs.AutocompleteTextSearchMode.Contains;
                }
            }
        }
        void OnWireEvents(SfAutocomplete view) {
            view.SelectionChanged += OnViewSelectionChanged;
        }
        /// <summary>
        /// Returns early when both commit and validation are manual. Otherwise each step is decided
        /// on its own, so with Manual commit and any other validation mode a selection is validated
        /// but not stored on the item.
        /// </summary>
        void OnViewSelectionChanged(object? sender, Inputs.SelectionChangedEventArgs e) {
            if (DataFormInfo.CommitMode == DataFormCommitMode.Manual &&
                           DataFormInfo.ValidationMode == DataFormValidationMode.Manual) {
                return;
            }
            if (sender is SfAutocomplete view) {
                if (dataFormItem != null) {
                    if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual) {
                        OnValidateValue(dataFormItem,view);
                    }

                    if (DataFormInfo.CommitMode != DataFormCommitMode.Manual) {
                        OnCommitValue(dataFormItem,view);
                    }
                }
            }
        }
        #endregion


    }
}
