using System.Collections.Concurrent;
using System.Reflection;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Keeps one property accessor for each property.
    /// </summary>
    internal class PropertyAccessorCache
    {
        /// <summary>
        /// The accessors by property.
        /// </summary>
        private readonly ConcurrentDictionary<PropertyInfo, IPropertyAccessor> accessors = new ConcurrentDictionary<PropertyInfo, IPropertyAccessor>();

        /// <summary>
        /// Gets the accessor of a property.
        /// </summary>
        /// <param name="key">The property.</param>
        /// <returns>The accessor.</returns>
        internal IPropertyAccessor Get(PropertyInfo key)
        {
            // Under concurrent calls the factory may run more than once, but only one accessor is
            // stored and returned for each property.
            return this.accessors.GetOrAdd(key, property => new PropertyAccessor(property));
        }
    }
}
