namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The XAML loading of the circular progress bar styles, as MAUI's build would generate it.
    /// </summary>
    public partial class SfCircularProgressBarStyles
    {
        /// <summary>
        /// Loads the styles' XAML into the dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(SfCircularProgressBarStyles));
        }
    }
}
