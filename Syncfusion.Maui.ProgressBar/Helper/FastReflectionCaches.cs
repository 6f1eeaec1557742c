namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The reflection caches of the assembly.
    /// </summary>
    internal static class FastReflectionCaches
    {
        /// <summary>
        /// Gets the cache of property accessors.
        /// </summary>
        internal static PropertyAccessorCache PropertyAccessorCache { get; } = new PropertyAccessorCache();
    }
}
