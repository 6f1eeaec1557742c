/*
 * Draws a toolbar separator as a BoxView, either inline on the toolbar or inside the more-items
 * list. The constructor copies the item's Stroke and StrokeThickness once and sets the thickness
 * across the toolbar's axis. MeasureOverride then caps the line's length at the item's Size.
 */
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Toolbar
{
    internal class SeparatorView : BoxView
    {
        internal IToolbar Toolbar;

        private SeparatorToolbarItem? separatorToolbarItem;
        private bool isDefaultView;

        internal SeparatorView(SeparatorToolbarItem separatorToolbarItem, IToolbar toolbar, bool isDefaultView)
        {
            HorizontalOptions = LayoutOptions.Center;
            this.separatorToolbarItem = separatorToolbarItem;
            Toolbar = toolbar;
            // Only the starting color is read here; later Stroke changes reach this view through
            // the item's OnStrokeChanged callback.
            Color = separatorToolbarItem.Stroke;
            this.isDefaultView = isDefaultView;

            if (this.isDefaultView)
            {
                HorizontalOptions = LayoutOptions.Center;
                if (Toolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    WidthRequest = this.separatorToolbarItem.StrokeThickness;
                    VerticalOptions = LayoutOptions.Center;
                    HorizontalOptions = LayoutOptions.Fill;
                }
                else
                {
                    HeightRequest = this.separatorToolbarItem.StrokeThickness;
                    VerticalOptions = LayoutOptions.Fill;
                    HorizontalOptions = LayoutOptions.Center;
                }
            }
            else
            {
                // A separator in the more-items list is always one unit tall, whatever
                // StrokeThickness is.
                HeightRequest = 1;
            }
        }

        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            // The first component of the returned Size is the width. For a horizontal toolbar with
            // Size 32 and a heightConstraint of 48, the result is (widthConstraint, 32). A
            // non-default view returns both constraints unchanged.
            double height = widthConstraint;
            double width = heightConstraint;
            if (isDefaultView)
            {
                if (Toolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    width = separatorToolbarItem!.Size < heightConstraint ? separatorToolbarItem.Size : heightConstraint;
                }
                else
                {
                    height = separatorToolbarItem!.Size < widthConstraint ? separatorToolbarItem.Size : widthConstraint;
                }
            }

            return new Size(height, width);
        }
    }
}
