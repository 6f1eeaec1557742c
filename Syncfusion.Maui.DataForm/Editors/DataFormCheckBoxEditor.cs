/*
 * Adapts an SfCheckBox as a data form editor for a boolean-like value. The item's value, passed
 * forward through its converter, sets IsChecked, and StateChanged events validate and commit
 * IsChecked back to the item according to the form's validation and commit modes. The item given
 * to OnCreateEditorView is held in a field for the event handler, which ignores events while that
 * field is null.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;
using System;
using System.Globalization;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormCheckBoxEditor : DataFormEditor<SfCheckBox> {
        #region Internal Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormCheckBoxEditor" /> class.
        /// </summary>
        /// <param name="dataFormInfo">Passes the information of the <see cref="DataForm" />.</param>
        internal DataFormCheckBoxEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo) {
           
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Set in OnCreateEditorView; OnStateChanged needs it to know which item to validate and
        /// commit.
        /// </summary>
        private DataFormItem? dataFormItem;
        #endregion

        #region Internal Override methods

        internal override SfCheckBox OnCreateEditorView(DataFormItem dataFormItem) {
            this.dataFormItem = dataFormItem;
            return new SfCheckBox();
        }

        /// <summary>
        /// IsChecked is set from the item before StateChanged is wired, so loading the initial
        /// value does not run a validation or commit through OnStateChanged.
        /// </summary>
        internal override void OnInitializeView(DataFormItem dataFormItem, SfCheckBox view) {
            OnUpdateEditorView(dataFormItem, view);
            OnUpdateSettings(dataFormItem, view);
            OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }        

        /// <summary>
        /// Without both a converter and PropertyInfo, the raw IsChecked value is stored. With them,
        /// ConvertBack maps it to the property's type using the current UI culture.
        /// </summary>
        internal override void OnCommitValue(DataFormItem dataFormItem, SfCheckBox view) {
            object? result;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null) {
                result =  dataFormItem.Converter.ConvertBack(view.IsChecked, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else {
                result = view.IsChecked;
            }
            dataFormItem.SetValue(result);
        }
        
        internal override bool OnValidateValue(DataFormItem dataFormItem, SfCheckBox view) {
            return DataFormViewHelper.ValidateView(dataFormItem, view.IsChecked, DataFormInfo);
        }

        internal override object? OnGetEditorValue(DataFormItem dataFormItem, SfCheckBox view) {            
            return view.IsChecked;
        }

        internal override void OnUnWireEvents(SfCheckBox view) {
            view.StateChanged -= OnStateChanged;
        }

        /// <summary>
        /// The forward Convert runs on the stored value before Convert.ToBoolean, so a converter
        /// can turn the property's value into something convertible to bool. A null result unchecks
        /// the box, and a number is checked when nonzero, so 1 checks and 0 unchecks. Values
        /// Convert.ToBoolean cannot handle make it throw.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfCheckBox view) {
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null) {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            if (value is not null) {
                view.IsChecked = Convert.ToBoolean(value);
            }
            else {
                view.IsChecked = false;
            }
        }

        /// <summary>
        /// Same null-to-false rule as above, but the cell value skips the converter and goes
        /// straight to Convert.ToBoolean.
        /// </summary>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfCheckBox view, object? cellvalue) {
            if (cellvalue is not null) {
                view.IsChecked = Convert.ToBoolean(cellvalue);
            }
            else {
                view.IsChecked = false;
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem) {
            if (dataFormItem.DataFormEditorView != null) {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// HorizontalOptions Start keeps the box at its natural width at the left of its cell.
        /// </summary>
        void OnUpdateSettings(DataFormItem dataFormItem, SfCheckBox view) {
            view.HorizontalOptions = LayoutOptions.Start;           
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            OnUpdateEditorReadyOnly(dataFormItem);       
            // Update Checkbox color
            if (dataFormItem is DataFormCheckBoxItem checkBoxItem && checkBoxItem.Color is not null) {
                view.CheckedColor = checkBoxItem.Color;
                view.UncheckedColor = checkBoxItem.Color;
            }

            // Set Semantic Properties
            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }
        void OnWireEvents(SfCheckBox view) {
            view.StateChanged += OnStateChanged;
        }
        /// <summary>
        /// Returns early when both commit and validation are manual. Otherwise validation runs
        /// unless its mode is Manual, and commit runs unless its mode is Manual, each decided
        /// separately.
        /// </summary>
        void OnStateChanged(object? sender, StateChangedEventArgs e) {
            if (DataFormInfo.CommitMode == DataFormCommitMode.Manual &&
                          DataFormInfo.ValidationMode == DataFormValidationMode.Manual) {
                return;
            }
            if (sender is SfCheckBox view) {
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
