// Stand-in for .NET MAUI's Microsoft.Maui.Layouts.LayoutExtensions.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Layouts
{
    /// <summary>Helpers of layouts.</summary>
    public static class LayoutExtensions
    {
        /// <summary>Gets a value indicating whether a view lays its content out from left to right.</summary>
        public static bool ShouldArrangeLeftToRight(this IView view)
        {
            return view is not IVisualElementController controller || !controller.EffectiveFlowDirection.IsRightToLeft();
        }
    }
}
