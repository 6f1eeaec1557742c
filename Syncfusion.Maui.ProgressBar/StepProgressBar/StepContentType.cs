namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Specifies what is drawn inside the marker of a step.
    /// </summary>
    public enum StepContentType
    {
        /// <summary>
        /// A tick.
        /// </summary>
        Tick,

        /// <summary>
        /// A dot.
        /// </summary>
        Dot,

        /// <summary>
        /// Nothing.
        /// </summary>
        None,
    }
}
