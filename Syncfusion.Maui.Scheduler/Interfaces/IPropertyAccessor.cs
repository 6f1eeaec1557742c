namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Get and set of one property by reflection; SetValue accepts null, while GetValue is declared
    /// to return a non-null object.
    /// </summary>
    internal interface IPropertyAccessor
    {
        /// <summary>
        /// Gets the value from the specified property to the specified instance.
        /// </summary>
        /// <param name="instance">The specified instance.</param>
        /// <returns>Returns the instance property value. </returns>
        object GetValue(object instance);

        /// <summary>
        /// Sets the property value to the specified instance.
        /// </summary>
        /// <param name="instance">The specified instance.</param>
        /// <param name="value">The property value.</param>
        void SetValue(object instance, object? value);
    }
}
