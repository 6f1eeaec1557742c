namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Reads and writes one property of objects.
    /// </summary>
    internal interface IPropertyAccessor
    {
        /// <summary>
        /// Gets the value of the property of an object.
        /// </summary>
        /// <param name="component">The object.</param>
        /// <returns>The value.</returns>
        object? GetValue(object component);

        /// <summary>
        /// Sets the value of the property of an object.
        /// </summary>
        /// <param name="component">The object.</param>
        /// <param name="value">The value.</param>
        void SetValue(object component, object? value);
    }
}
