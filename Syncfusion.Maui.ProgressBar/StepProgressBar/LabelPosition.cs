namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Specifies where the text of a step is placed relative to its marker.
    /// </summary>
    public enum LabelPosition
    {
        /// <summary>
        /// Before the marker.
        /// </summary>
        Start,

        /// <summary>
        /// After the marker.
        /// </summary>
        End,

        /// <summary>
        /// Above the marker.
        /// </summary>
        Top,

        /// <summary>
        /// Below the marker.
        /// </summary>
        Bottom,
    }
}
