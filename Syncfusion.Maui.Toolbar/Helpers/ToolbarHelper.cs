using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Helps the toolbar and its items: item views, selection, separators, templates and tooltips.
    /// </summary>
    internal static class ToolbarHelper
    {
        #region Internal Methods

        /// <summary>
        /// Gets the view that shows the item in the bar.
        /// </summary>
        internal static View? GetView(SfToolbarItem toolbarItem)
        {
            return toolbarItem.DefaultView;
        }

        /// <summary>
        /// Moves the selection from the previous item to the item.
        /// </summary>
        internal static void UpdateItemSelection(SfToolbarItem toolbarItem, SfToolbarItem? previousItem, IToolbar? toolbar)
        {
            // The previous view is cleared only when it belongs to another item; clearing the same
            // item would undo the selection set just below. Views that are not
            // DefaultToolbarItemView are skipped.
            if (previousItem != null && previousItem != toolbarItem && previousItem.DefaultView is DefaultToolbarItemView previousView)
            {
                previousView.ClearSelection();
                previousView.UpdateIconViewColor();
            }

            if (toolbarItem.DefaultView is DefaultToolbarItemView view)
            {
                view.UpdateSelection();
                view.UpdateIconViewColor();
            }

            (toolbar as SfToolbar)?.MoreItemsLayout?.UpdateMoreItems();
        }

        /// <summary>
        /// Gives a separator view its thickness across the line.
        /// </summary>
        internal static void UpdateSeparatorView(View? view, double strokeThickness)
        {
            if (view is not SeparatorView separatorView)
            {
                return;
            }

            // In a horizontal bar the separator stands upright between items, so its thickness is
            // a width. Inside the more-items popup, or in a vertical bar, it lies flat, so its
            // thickness is a height.
            if (separatorView.Toolbar.Orientation == ToolbarOrientation.Horizontal && separatorView.Parent is not MoreItemsLayout)
            {
                separatorView.WidthRequest = strokeThickness;
            }
            else
            {
                separatorView.HeightRequest = strokeThickness;
            }
        }

        /// <summary>
        /// Creates the view of a template, bound to the items.
        /// </summary>
        internal static View CreateTemplateView(DataTemplate? template, IList<BaseToolbarItem>? items)
        {
            // A null template, or one whose content is not a View, falls back to an empty
            // ContentView, so callers always get a view.
            View view = template?.CreateContent() as View ?? new ContentView();
            view.BindingContext = items;
            return view;
        }

        /// <summary>
        /// Gets the label that shows a tooltip's text.
        /// </summary>
        internal static Label InitializeToolTipView(Label? tooltipView, SfToolbar toolbar)
        {
            // An existing label is reused. NoWrap keeps the tooltip text on a single line.
            return tooltipView ?? new Label { Padding = new Thickness(8, 4), LineBreakMode = LineBreakMode.NoWrap };
        }

        /// <summary>
        /// Gets the tooltip that shows the label.
        /// </summary>
        internal static SfTooltip InitializeTooltip(SfTooltip? tooltip, Label? tooltipView, SfToolbar toolbar)
        {
            tooltip ??= new SfTooltip();
            tooltip.Content = tooltipView;
            return tooltip;
        }

        /// <summary>
        /// Gets the popup that shows the tooltip over the window.
        /// </summary>
        internal static SfPopup InitializePopup(SfPopup? popup, SfTooltip? tooltip, SfToolbar toolbar)
        {
            popup ??= new SfPopup();
            popup.Content = tooltip;
            return popup;
        }

        /// <summary>
        /// Gets the side of its target that a tooltip of the toolbar shows on.
        /// </summary>
        internal static TooltipPosition GetTooltipPosition(SfToolbar toolbar)
        {
            if (toolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                return TooltipPosition.Bottom;
            }

            // A horizontal bar always shows tooltips below, whatever the direction. A vertical bar
            // shows them beside the target: left in right-to-left layout, right otherwise.
            return ((IToolbar)toolbar).IsRTL ? TooltipPosition.Left : TooltipPosition.Right;
        }

        /// <summary>
        /// Shows a tooltip with the text beside the target, in the look of the toolbar's tooltip settings.
        /// </summary>
        internal static void ShowTooltip(string text, SfTooltip? tooltip, SfPopup? popup, View target, SfToolbar toolbar)
        {
            // Nothing is shown for null or empty text, or when the tooltip or popup has not been
            // created.
            if (string.IsNullOrEmpty(text) || tooltip == null || popup == null)
            {
                return;
            }

            ToolbarToolTipSettings settings = toolbar.ToolTipSettings;
            tooltip.Position = GetTooltipPosition(toolbar);
            tooltip.Background = settings.Background;
            if (tooltip.Content is Label label)
            {
                label.Text = text;
                label.TextColor = settings.TextStyle.TextColor;
                label.FontSize = settings.TextStyle.FontSize;
                label.FontFamily = settings.TextStyle.FontFamily;
                label.FontAttributes = settings.TextStyle.FontAttributes;
                label.FontAutoScalingEnabled = settings.TextStyle.FontAutoScalingEnabled;
            }

            Window? window = toolbar.Window;
            // The tooltip is fitted within the whole window. Without a window, the toolbar's own
            // size is used, e.g. a 400 by 48 toolbar gives an owner of (0, 0, 400, 48).
            Rect owner = new Rect(0, 0, window?.Width ?? toolbar.Width, window?.Height ?? toolbar.Height);
            // The target bounds must be in window coordinates to match the owner. Show must run
            // first because it computes the TooltipRect that places the popup.
            tooltip.Show(owner, GetBoundsInWindow(target), false);
            popup.Show(tooltip.TooltipRect.X, tooltip.TooltipRect.Y);
        }

        /// <summary>
        /// Gets the bounds of a view in the window's coordinates.
        /// </summary>
        internal static Rect GetBoundsInWindow(View view)
        {
            double x = view.X;
            double y = view.Y;
            Element? parent = view.Parent;
            // Adds the offset of each visual ancestor up to, but not including, the page. For
            // example, a view at X 10 inside a layout at X 30 gives X 40.
            while (parent is VisualElement visual && parent is not Page)
            {
                x += visual.X;
                y += visual.Y;
                parent = parent.Parent;
            }

            return new Rect(x, y, view.Width, view.Height);
        }

        #endregion
    }
}
