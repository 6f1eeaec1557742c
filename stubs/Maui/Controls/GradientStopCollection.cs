// Stand-in for .NET MAUI's Microsoft.Maui.Controls.GradientStopCollection.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    /// <summary>The stops of a gradient.</summary>
    public class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }
}
