namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies the gesture on a node.
    /// </summary>
    internal enum TreeViewTouchGesture
    {
        /// <summary>
        /// A tap.
        /// </summary>
        Tap,
    }
}
