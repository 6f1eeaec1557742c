namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The XAML loading of the scheduler styles, as MAUI's build would generate it.
    /// </summary>
    public partial class SfSchedulerStyles
    {
        /// <summary>
        /// Loads the styles' XAML into the dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(SfSchedulerStyles));
        }
    }
}
