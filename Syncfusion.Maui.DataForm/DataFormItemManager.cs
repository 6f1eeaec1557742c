using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Reads and writes the properties of the data object for the items; an app may derive from it and set it as <see cref="SfDataForm.ItemManager"/>.
    /// </summary>
    public class DataFormItemManager
    {
        /// <summary>
        /// Reads the value of an item's property from the data object.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="dataObject">The data object.</param>
        /// <returns>The value.</returns>
        public virtual object? GetValue(DataFormItem dataFormItem, object dataObject)
        {
            PropertyInfo? property = dataFormItem.PropertyInfo;
            // A missing property or one without a getter reads as null instead of throwing.
            return property == null || !property.CanRead ? null : property.GetValue(dataObject);
        }

        /// <summary>
        /// Writes a value to an item's property of the data object, converted to the property's type; a value that does not convert is not written.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="value">The value.</param>
        public virtual void SetValue(DataFormItem dataFormItem, object dataObject, object? value)
        {
            PropertyInfo? property = dataFormItem.PropertyInfo;
            // Only a public setter is ever called; a missing property, a read-only one or one with
            // a non-public setter leaves the object as it is.
            if (property == null || !property.CanWrite || property.SetMethod?.IsPublic != true)
            {
                return;
            }

            // The setter is skipped when the converted value equals the current one, so an
            // unchanged value causes no write.
            if (DataFormItemHelper.TryConvertValue(value, property.PropertyType, out object? converted) && !Equals(property.GetValue(dataObject), converted))
            {
                property.SetValue(dataObject, converted);
            }
        }
    }
}
