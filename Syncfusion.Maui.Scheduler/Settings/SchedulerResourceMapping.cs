namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Maps the properties of business objects to the properties of <see cref="SchedulerResource"/>.
    /// </summary>
    public class SchedulerResourceMapping
    {
        /// <summary>
        /// Gets or sets the name of the property that holds the resource's name.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the name of the property that holds the resource's id.
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the name of the property that holds the resource's background.
        /// </summary>
        public string Background { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the name of the property that holds the resource's foreground.
        /// </summary>
        public string Foreground { get; set; } = string.Empty;
    }
}
