namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies how the height of a node is found.
    /// </summary>
    public enum TreeViewNodeSizeMode
    {
        /// <summary>
        /// Every node is <see cref="SfTreeView.ItemHeight"/> high, unless <see cref="SfTreeView.QueryNodeSize"/> says otherwise.
        /// </summary>
        None,

        /// <summary>
        /// Each node is as high as its content, and follows it when the content changes size.
        /// </summary>
        Dynamic,
    }
}
