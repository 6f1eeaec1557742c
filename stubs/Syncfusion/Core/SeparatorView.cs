// Stand-in for Syncfusion.Maui.Core.Internals' SeparatorView (the maker's separator line of toolbars and lists).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>A thin line that separates items: vertical in a horizontal bar, horizontal in a vertical list.</summary>
    public class SeparatorView : BoxView
    {
        public SeparatorView(bool isVertical)
        {
            if (isVertical)
            {
                this.WidthRequest = 1;
                this.VerticalOptions = LayoutOptions.Fill;
            }
            else
            {
                this.HeightRequest = 1;
                this.HorizontalOptions = LayoutOptions.Fill;
            }
        }
    }
}
