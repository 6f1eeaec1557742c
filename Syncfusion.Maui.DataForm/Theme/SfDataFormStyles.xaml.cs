/*
 * Resource dictionary whose entries come from its paired XAML markup.
 */
namespace Syncfusion.Maui.DataForm
{
	public partial class SfDataFormStyles : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		public SfDataFormStyles()
		{
			// Until this runs, the dictionary holds no resources.
			InitializeComponent();
		}
	}
}
