namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Key is contravariant and value covariant, so a cache can stand in where a wider key or
    /// narrower value type is expected.
    /// </summary>
    internal interface IFastReflectionCache<in TKey, out TValue>
    {
        /// <summary>
        /// Method to get the property. 
        /// </summary>
        /// <param name="key">The key for the property.</param>
        /// <returns>Returns the value.</returns>
        TValue Get(TKey key);
    }
}
