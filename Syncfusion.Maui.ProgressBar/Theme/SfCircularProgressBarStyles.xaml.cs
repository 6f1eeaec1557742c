/*
 * Resource dictionary for the circular progress bar, filled from its companion XAML file when
 * constructed.
 */
using Syncfusion.Maui.Core.Internals;

#nullable disable

namespace Syncfusion.Maui.ProgressBar
{
    [Microsoft.Maui.Controls.Xaml.XamlFilePath("SfCircularProgressBar\\Theme\\SfCircularProgressBarStyles.xaml")]
    public partial class SfCircularProgressBarStyles : Microsoft.Maui.Controls.ResourceDictionary
    {
        public SfCircularProgressBarStyles()
        {
            // Loads the XAML-declared resources; without this call the dictionary stays empty.
            this.InitializeComponent();
        }
    }
}
