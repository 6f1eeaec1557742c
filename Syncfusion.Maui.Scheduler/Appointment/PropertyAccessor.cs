using System.Reflection;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Reads and writes one property of business objects.
    /// </summary>
    internal class PropertyAccessor : IPropertyAccessor
    {
        /// <summary>
        /// The property read and written.
        /// </summary>
        private readonly PropertyInfo propertyInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessor"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property read and written.</param>
        internal PropertyAccessor(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
        }

        /// <inheritdoc/>
        public object GetValue(object instance)
        {
            // The null-forgiving operator only quiets the compiler. The property can still return
            // null.
            return this.propertyInfo.GetValue(instance)!;
        }

        /// <inheritdoc/>
        public void SetValue(object instance, object? value)
        {
            // Writes to a property without a setter are silently ignored rather than throwing.
            if (this.propertyInfo.CanWrite)
            {
                this.propertyInfo.SetValue(instance, value);
            }
        }
    }
}
