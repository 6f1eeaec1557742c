using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Finds, validates and commits the items of the form.
    /// </summary>
    internal static class DataFormItemHelper
    {
        #region Methods

        /// <summary>
        /// Validates the items of a group.
        /// </summary>
        /// <returns>True when every item is valid.</returns>
        internal static bool ValidateDataFormGroupItem(ObservableCollection<DataFormViewItem> items, SfDataForm dataForm)
        {
            bool isValid = true;
            foreach (DataFormItem item in GetDataFormItems(items))
            {
                // This uses &= and not &&, so every item is still validated and shows its message
                // after the first one fails.
                isValid &= ValidateDataFormItem(item, dataForm);
            }

            return isValid;
        }

        /// <summary>
        /// Validates the value in an item's editor, or the property's value when the item has no editor of the part.
        /// </summary>
        /// <returns>True when the value is valid.</returns>
        internal static bool ValidateDataFormItem(DataFormItem dataFormItem, SfDataForm dataForm)
        {
            // A built-in editor validates the value shown in its view. Any other item has its
            // property's value validated, with the form as the item info.
            if (dataFormItem.DataFormEditorBase is IDataFormEditorBase editor && dataFormItem.DataFormEditorView != null)
            {
                return editor.ValidateValue(dataFormItem, dataFormItem.DataFormEditorView);
            }

            return DataFormViewHelper.ValidateView(dataFormItem, dataFormItem.GetValue(), dataForm);
        }

        /// <summary>
        /// Gets the data of the ValidateForm event: the error message of each item that is not valid.
        /// </summary>
        internal static DataFormValidateFormEventArgs GetValidateFormEventArgDetails(SfDataForm dataForm)
        {
            // ToDictionary needs unique field names among the items that are not valid; a
            // duplicate throws ArgumentException. A null ErrorMessage becomes an empty string.
            Dictionary<string, string> errors = GetDataFormItems(dataForm.Items).Where(item => !item.IsValid).ToDictionary(item => item.FieldName, item => item.ErrorMessage ?? string.Empty);
            return new DataFormValidateFormEventArgs(dataForm.DataObject, errors);
        }

        /// <summary>
        /// Finds the item of a property, in groups too.
        /// </summary>
        internal static DataFormItem? GetDataFormItem(SfDataForm dataForm, string propertyName)
        {
            // This is the first match in depth-first order, so the children of a group are found
            // too. If two items share a field name, the earlier one wins.
            return GetDataFormItems(dataForm.Items).FirstOrDefault(item => item.FieldName == propertyName);
        }

        /// <summary>
        /// Writes the values of the editors of a group back to the data object.
        /// </summary>
        internal static void CommitDataFormGroupItem(ObservableCollection<DataFormViewItem> items)
        {
            // This does not recurse: CommitDataFormItem skips anything that is not a DataFormItem,
            // so a group nested in this group is not committed.
            foreach (DataFormViewItem item in items)
            {
                CommitDataFormItem(item);
            }
        }

        /// <summary>
        /// Writes the value of an item's editor back to the data object.
        /// </summary>
        internal static void CommitDataFormItem(DataFormViewItem item)
        {
            if (item is not DataFormItem dataFormItem)
            {
                return;
            }

            // A built-in editor commits from its view, and a custom IDataFormEditor commits
            // without one. An item with neither kind of editor writes nothing.
            if (dataFormItem.DataFormEditorBase is IDataFormEditorBase editor && dataFormItem.DataFormEditorView != null)
            {
                editor.CommitValue(dataFormItem, dataFormItem.DataFormEditorView);
            }
            else if (dataFormItem.DataFormEditorBase is IDataFormEditor customEditor)
            {
                customEditor.CommitValue(dataFormItem);
            }
        }

        /// <summary>
        /// Gets the row of the laid-out item view of a property.
        /// </summary>
        /// <returns>The row, or -1 when the property has no laid-out item view.</returns>
        internal static int GetItemIndex(string fieldName, List<DataFormItemTextInputLayout>? textInputLayouts, List<DataFormItemView>? itemViews)
        {
            // Null lists count as empty. Text input layouts are searched before plain item views.
            IEnumerable<IDataFormItemView> views = (textInputLayouts ?? new List<DataFormItemTextInputLayout>()).Cast<IDataFormItemView>().Concat(itemViews ?? new List<DataFormItemView>());
            // A RowIndex below 0 marks an item that is not laid out, so such an item never
            // matches.
            IDataFormItemView? view = views.FirstOrDefault(view => view.DataFormItemBase is DataFormItem item && item.FieldName == fieldName && item.RowIndex >= 0);
            return view?.DataFormItemBase.RowIndex ?? -1;
        }

        /// <summary>
        /// Gets the public readable properties of a type, in declaration order.
        /// </summary>
        internal static List<PropertyInfo> GetPropertyInfoCollection(Type type)
        {
            // Indexers are left out because they cannot be read without arguments.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.CanRead && property.GetIndexParameters().Length == 0).ToList();
        }

        /// <summary>
        /// Gets the items that edit properties, in groups too, in order.
        /// </summary>
        internal static IEnumerable<DataFormItem> GetDataFormItems(IEnumerable<DataFormViewItem>? items)
        {
            // A null sequence yields nothing. The walk is lazy and depth-first, and a group's
            // children appear in place of the group.
            foreach (DataFormViewItem item in items ?? Enumerable.Empty<DataFormViewItem>())
            {
                if (item is DataFormGroupItem group)
                {
                    foreach (DataFormItem child in GetDataFormItems(group.Items))
                    {
                        yield return child;
                    }
                }
                else if (item is DataFormItem dataFormItem)
                {
                    yield return dataFormItem;
                }
            }
        }

        /// <summary>
        /// Converts a value to a property type: nulls to reference and nullable types, names and numbers to enums, and convertible values.
        /// </summary>
        /// <returns>True when the value converts.</returns>
        internal static bool TryConvertValue(object? value, Type type, out object? result)
        {
            // The target unwraps Nullable<T>, so int? becomes int.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            result = value;
            if (value == null)
            {
                // Null is accepted for reference types and for Nullable<T> (target differs from
                // type), but not for a plain value type such as int. The result stays null in
                // every case.
                return !type.IsValueType || target != type;
            }

            // A value that is already of the target type is returned unchanged; a boxed int passes
            // for int?.
            if (target.IsInstanceOfType(value))
            {
                return true;
            }

            try
            {
                if (target.IsEnum)
                {
                    // Names parse case-insensitively, and Enum.Parse also accepts numeric strings.
                    // Numbers go through Enum.ToObject, which accepts values the enum does not
                    // define.
                    result = value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value);
                }
                else
                {
                    // Parsing follows the current culture, so "1,5" reads as 1.5 only where the
                    // comma is the decimal separator.
                    result = Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
                }

                return true;
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException)
            {
                result = null;
                return false;
            }
        }

        #endregion
    }
}
