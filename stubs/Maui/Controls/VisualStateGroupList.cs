// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualStateGroupList.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    /// <summary>The visual state groups of an element.</summary>
    public class VisualStateGroupList : Collection<VisualStateGroup>
    {
    }
}
