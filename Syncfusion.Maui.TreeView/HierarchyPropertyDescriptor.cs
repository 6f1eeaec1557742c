namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Names the property that holds the child items of the data items of a type.
    /// </summary>
    public class HierarchyPropertyDescriptor
    {
        /// <summary>
        /// Gets or sets the type of the data items; null for any type.
        /// </summary>
        public Type? TargetType { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the child items.
        /// </summary>
        public string ChildPropertyName { get; set; } = string.Empty;
    }
}
