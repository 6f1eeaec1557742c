namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Specifies how a node comes into its row when rows are added.
    /// </summary>
    internal enum AnimationType
    {
        /// <summary>
        /// No animation.
        /// </summary>
        None,

        /// <summary>
        /// The node fades in.
        /// </summary>
        FadeIn,

        /// <summary>
        /// The node slides down to its new row.
        /// </summary>
        Transform,
    }
}
