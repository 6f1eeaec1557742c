using System.Globalization;
using System.Reflection;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Reads and writes a property through reflection, converting the value to the property's type.
    /// </summary>
    internal class PropertyAccessor : IPropertyAccessor
    {
        /// <summary>
        /// The property.
        /// </summary>
        private readonly PropertyInfo propertyInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessor"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property.</param>
        internal PropertyAccessor(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
        }

        /// <inheritdoc/>
        public object? GetValue(object component)
        {
            return this.propertyInfo.GetValue(component);
        }

        /// <inheritdoc/>
        public void SetValue(object component, object? value)
        {
            // A Nullable<T> property converts to T, so an int? property accepts a value that
            // converts to int.
            Type type = Nullable.GetUnderlyingType(this.propertyInfo.PropertyType) ?? this.propertyInfo.PropertyType;
            // Null and values already of the property type are passed through unchanged.
            if (value != null && !type.IsInstanceOfType(value))
            {
                if (type.IsEnum)
                {
                    // Strings are parsed case-insensitively by member name, and other values by
                    // their numeric value. Enum.Parse throws on an unknown name.
                    value = value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
                }
                else if (type == typeof(ImageSource) && value is string file)
                {
                    // For an ImageSource property, a string is taken as a file name.
                    value = ImageSource.FromFile(file);
                }
                else
                {
                    // The invariant culture makes text such as "1.5" convert the same way on every
                    // device culture. This throws when no conversion exists.
                    value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
            }

            this.propertyInfo.SetValue(component, value);
        }
    }
}
