using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Theme of the SfStepProgressBar.
    /// </summary>
    public partial class SfStepProgressBarTheme : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfStepProgressBarTheme"/> class.
        /// </summary>
        public SfStepProgressBarTheme()
        { 
            // Loads the resources declared in the paired XAML file; without this call the
            // dictionary stays empty.
            InitializeComponent();
        }

    }
}
