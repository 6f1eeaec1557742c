namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Names the properties of business objects that give the values of the steps.
    /// </summary>
    internal class StepProgressBarItemMapping
    {
        /// <summary>
        /// Gets or sets the name of the property that gives the status.
        /// </summary>
        public string? StatusMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that gives the primary text.
        /// </summary>
        public string? PrimaryTextMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that gives the secondary text.
        /// </summary>
        public string? SecondaryTextMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that gives the progress value.
        /// </summary>
        public string? ProgressValueMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that gives the image source.
        /// </summary>
        public string? ImageSourceMapping { get; set; }
    }
}
