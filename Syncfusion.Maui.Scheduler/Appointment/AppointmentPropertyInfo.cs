using System.Reflection;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds the property of a business object that one mapping of <see cref="SchedulerAppointmentMapping"/> names, and reads and writes it.
    /// </summary>
    internal class AppointmentPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentPropertyInfo"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property of the business object.</param>
        internal AppointmentPropertyInfo(PropertyInfo propertyInfo)
        {
            this.PropertyInfo = propertyInfo;
            // The accessor is built once and cached along with the property.
            this.Accessor = new PropertyAccessor(propertyInfo);
        }

        /// <summary>
        /// Gets the property of the business object.
        /// </summary>
        internal PropertyInfo PropertyInfo { get; }

        /// <summary>
        /// Gets the accessor that reads and writes the property.
        /// </summary>
        internal IPropertyAccessor Accessor { get; }

        /// <summary>
        /// Gets the property of a business object that a mapping names, from the cache or found and cached; null when the mapping names none.
        /// </summary>
        internal static AppointmentPropertyInfo? Get(Dictionary<string, AppointmentPropertyInfo> cache, object item, string propertyName)
        {
            // An empty or null name means the mapping is not set, so there is nothing to look up.
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // The key includes the type's full name, so different business types with the same
            // property name get separate entries.
            string key = item.GetType().FullName + "." + propertyName;
            if (!cache.TryGetValue(key, out AppointmentPropertyInfo? propertyInfo))
            {
                PropertyInfo? property = item.GetType().GetProperty(propertyName);
                if (property == null)
                {
                    // A missing property is not cached, so the reflection lookup repeats on every
                    // call for that type and name.
                    return null;
                }

                propertyInfo = new AppointmentPropertyInfo(property);
                // The cache belongs to the caller and is shared across items of the same type.
                cache[key] = propertyInfo;
            }

            return propertyInfo;
        }
    }
}
