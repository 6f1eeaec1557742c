using System.Dynamic;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Tells dynamic data items apart.
    /// </summary>
    internal static class DynamicHelper
    {
        /// <summary>
        /// Gets a value indicating whether items of a type are dynamic objects, whose members reflection does not see.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>True for a dynamic type.</returns>
        internal static bool CheckIsDynamicObject(Type type)
        {
            // True for ExpandoObject and any other IDynamicMetaObjectProvider, whose members exist
            // only at run time.
            return typeof(IDynamicMetaObjectProvider).IsAssignableFrom(type);
        }
    }
}
