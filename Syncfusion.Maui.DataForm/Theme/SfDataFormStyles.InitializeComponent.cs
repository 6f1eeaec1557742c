namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The XAML loading of the data form styles, as MAUI's build would generate it.
    /// </summary>
    public partial class SfDataFormStyles
    {
        /// <summary>
        /// Loads the styles' XAML into the dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(SfDataFormStyles));
        }
    }
}
