/*
 * Adapts an SfComboBox as a data form editor. Settings copy the placeholder, text style, height,
 * items, editability and search mode from the item, and the item's current value selects a
 * matching entry. Changes flow back through validation and commit, driven by selection changes
 * and, for an editable combo box only, by loss of focus. Both handlers rely on the item stored by
 * OnCreateEditorView and honor the form's commit and validation modes in the same way, skipping
 * all work when both are manual.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormComboBoxEditor : DataFormEditor<SfComboBox> {
        #region Internal Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormComboBoxEditor" /> class.
        /// </summary>
        /// <param name="dataFormInfo">Passes the information of the <see cref="DataForm" />.</param>
        internal DataFormComboBoxEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo) {

        }
        #endregion

        #region Private Member
        /// <summary>
        /// Set in OnCreateEditorView and read by both event handlers, which skip work while it is
        /// null.
        /// </summary>
        private DataFormItem? dataFormItem;
        #endregion

        #region Internal Override methods

        /// <summary>
        /// Stores the item before returning a bare control, so later selection and focus events
        /// know which item to use.
        /// </summary>
        internal override SfComboBox OnCreateEditorView(DataFormItem dataFormItem) {
            this.dataFormItem = dataFormItem;
            return new SfComboBox();
        }

        /// <summary>
        /// Settings must run before OnUpdateEditorView, since they assign ItemsSource and
        /// SelectedValuePath, which the initial selection needs. Wiring events last keeps that
        /// initial selection from triggering a commit.
        /// </summary>
        internal override void OnInitializeView(DataFormItem dataFormItem, SfComboBox view) {
            OnUpdateSettings(dataFormItem, view);
            OnUpdateEditorView(dataFormItem, view);
            OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// The converter's ConvertBack runs only when both Converter and PropertyInfo exist. It
        /// targets the property's type with the current UI culture; otherwise the dropdown value is
        /// stored unchanged.
        /// </summary>
        internal override void OnCommitValue(DataFormItem dataFormItem, SfComboBox view) {
            var value = DataFormViewHelper.GetDropDownViewValue(view);
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null) {
                value = dataFormItem.Converter.ConvertBack(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// Validates the same dropdown value that OnCommitValue stores, before any conversion.
        /// </summary>
        internal override bool OnValidateValue(DataFormItem dataFormItem, SfComboBox view) {
            var value = DataFormViewHelper.GetDropDownViewValue(view);
            return DataFormViewHelper.ValidateView(dataFormItem, value, DataFormInfo);
        }

        internal override object? OnGetEditorValue(DataFormItem dataFormItem, SfComboBox view) {
            return view.SelectedValue;
        }

        /// <summary>
        /// Removes both handlers added in OnWireEvents; any new handler wired there needs a
        /// matching removal here.
        /// </summary>
        internal override void OnUnWireEvents(SfComboBox view) {
            view.SelectionChanged -= OnViewSelectionChanged;
            view.Unfocused -= OnViewUnfocused;
        }

        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfComboBox view) {
            DataFormViewHelper.SetDropDownSelectedItem(dataFormItem, view, view.ItemsSource);
        }

        /// <summary>
        /// With an empty SelectedValuePath the cell value is the item itself. With a path set, for
        /// example Id, a value of 5 selects the item whose Id is 5.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfComboBox view, object? cellvalue) {
            if (string.IsNullOrEmpty(view.SelectedValuePath))
                view.SelectedItem = cellvalue;
            else
                view.SelectedValue = cellvalue;
        }

        /// <summary>
        /// Works on the item's DataFormEditorView, not on a passed view, and has no effect until
        /// that view is assigned.
        /// </summary>
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem) {
            if (dataFormItem.DataFormEditorView != null) {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <summary>
        /// Only the property named by propertyName is refreshed. Empty reapplies the four text
        /// properties without touching the placeholder color, and unknown names do nothing.
        /// </summary>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, SfComboBox view, string propertyName) {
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
        /// The new source is copied into a list through OfType, so null entries are dropped. The
        /// selection is cleared only when a non-null source is given; a null source leaves
        /// SelectedItem as it was.
        /// </summary>
        internal void RefreshItemSource(View view, IEnumerable? itemsSource) {
            var comboBox = view as SfComboBox;
            if (comboBox != null) {
                if (itemsSource != null) {
                    comboBox.ItemsSource = itemsSource.OfType<object>().ToList();
                    comboBox.SelectedItem = null;
                }
                else {
                    comboBox.ItemsSource = null;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The placeholder is applied only for a TextBox layout or when helper text is not shown.
        /// </summary>
        void OnUpdateSettings(DataFormItem dataFormItem, SfComboBox view) {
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

            if (dataFormItem.PlaceholderColor != null) {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            // Update ComboBox settings
            if (dataFormItem is DataFormComboBoxItem comboBoxItem) {
                // Applied only for a DataFormComboBoxItem. IsEditable also decides whether
                // OnViewUnfocused acts, and any TextSearchMode other than StartsWith maps to
                // Contains.
                view.DisplayMemberPath = comboBoxItem.DisplayMemberPath;
                view.SelectedValuePath = comboBoxItem.SelectedValuePath;
                view.ItemsSource = comboBoxItem.ItemsSource;
                view.IsEditable = comboBoxItem.IsEditable;
                view.MaxDropDownHeight = comboBoxItem.MaxDropDownHeight;
                if (comboBoxItem.TextSearchMode == DataFormTextSearchMode.StartsWith) {
                    view.TextSearchMode = Inputs.ComboBoxTextSearchMode.StartsWith;
                }
                else {
                    view.TextSearchMode = Inputs.ComboBoxTextSearchMode.Contains;
                }
            }

        }
        void OnWireEvents(SfComboBox view) {
            view.SelectionChanged += OnViewSelectionChanged;
            // Focus loss is wired alongside selection so an editable combo box is validated and
            // committed when the user leaves it, even without a selection change.
            view.Unfocused += (OnViewUnfocused);
        }
        /// <summary>
        /// Same mode checks as the selection handler. A non-editable combo box is handled through
        /// selection changes alone, so this handler returns before touching the item.
        /// </summary>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            if (DataFormInfo.CommitMode == DataFormCommitMode.Manual &&
                          DataFormInfo.ValidationMode == DataFormValidationMode.Manual) {
                return;
            }
            if (sender is SfComboBox view) {
                if(view.IsEditable == false) {
                    return;
                }
                if (dataFormItem != null) {
                    if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual) {
                        OnValidateValue(dataFormItem, view);
                    }

                    if (DataFormInfo.CommitMode != DataFormCommitMode.Manual) {
                        OnCommitValue(dataFormItem, view);
                    }
                }
            }
        }

        /// <summary>
        /// Validation runs unless its mode is Manual, and commit runs unless its mode is Manual.
        /// For example, with Manual commit and another validation mode, a new selection is checked
        /// but not written to the item.
        /// </summary>
        void OnViewSelectionChanged(object? sender, Inputs.SelectionChangedEventArgs e) {
            if (DataFormInfo.CommitMode == DataFormCommitMode.Manual &&
                          DataFormInfo.ValidationMode == DataFormValidationMode.Manual) {
                return;
            }
            if (sender is SfComboBox view) {
                if (dataFormItem != null) {
                    if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual) {
                        OnValidateValue(dataFormItem, view);
                    }

                    if (DataFormInfo.CommitMode != DataFormCommitMode.Manual) {
                        OnCommitValue(dataFormItem, view);
                    }
                }
            }
        }
        #endregion

        
    }
}
