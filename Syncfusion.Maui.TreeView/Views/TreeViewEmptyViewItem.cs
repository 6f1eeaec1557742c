namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Represents the row that shows the empty view of <see cref="SfTreeView"/> over the whole tree.
    /// </summary>
    internal class TreeViewEmptyViewItem : TreeViewItem
    {
    }
}
