namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The XAML loading of the step progress bar theme, as MAUI's build would generate it.
    /// </summary>
    public partial class SfStepProgressBarTheme
    {
        /// <summary>
        /// Loads the theme's XAML into the dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(SfStepProgressBarTheme));
        }
    }
}
