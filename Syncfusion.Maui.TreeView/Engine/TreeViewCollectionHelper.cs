namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Reads and writes a named property of a data item.
    /// </summary>
    internal static class TreeViewCollectionHelper
    {
        /// <summary>
        /// Gets the value of a named property of a data item (or a key of a dictionary item).
        /// </summary>
        /// <param name="target">The data item.</param>
        /// <param name="property">The name of the property.</param>
        /// <returns>The value, or null.</returns>
        internal static object? GetValue(object target, string property)
        {
            // Dictionary items, such as ExpandoObject, are read by key. A missing key gives null
            // instead of throwing.
            if (target is IDictionary<string, object?> dictionary)
            {
                return dictionary.TryGetValue(property, out object? value) ? value : null;
            }

            // A public property is looked up by name on the runtime type, and a missing property
            // gives null.
            return target.GetType().GetProperty(property)?.GetValue(target);
        }

        /// <summary>
        /// Sets the value of a named property of a data item (or a key of a dictionary item).
        /// </summary>
        /// <param name="target">The data item.</param>
        /// <param name="property">The name of the property.</param>
        /// <param name="value">The value.</param>
        internal static void SetValue(object? target, string property, object value)
        {
            if (target is IDictionary<string, object?> dictionary)
            {
                // The indexer adds the key when it is missing.
                dictionary[property] = value;
                return;
            }

            // If the target is null or the property is missing, nothing is set.
            target?.GetType().GetProperty(property)?.SetValue(target, value);
        }
    }
}
