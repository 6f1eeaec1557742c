// Stand-in for Syncfusion.Maui.Core.Internals' SfIconButton (the maker's icon button): it shows one child and raises
// Clicked when tapped.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>A button that shows an icon view.</summary>
    public class SfIconButton : SfContentView, ITapGestureListener
    {
        public SfIconButton(View child, bool showTouchEffect, bool isSquareSelection, bool isHoveringOnReleased)
        {
            this.Content = child;
            this.AddGestureListener(this);
        }

        /// <summary>Occurs when the button is tapped.</summary>
        public event EventHandler? Clicked;

        /// <summary>Sets the colour of the icon.</summary>
        public void UpdateIconColor(Color color)
        {
            if (this.Content is SfIconView iconView)
            {
                iconView.IconColor = color;
                iconView.InvalidateDrawable();
            }
        }

        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            if (this.IsEnabled)
            {
                this.Clicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
