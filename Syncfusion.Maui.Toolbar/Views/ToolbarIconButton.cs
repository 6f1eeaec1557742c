using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Toolbar
{
    internal class ToolbarIconButton : SfIconButton, IKeyboardListener, ILongPressGestureListener
    {
        private string? buttonText;
        private IToolbar? toolbar;

        internal ToolbarIconButton(View child, string buttonText, IToolbar toolbar, bool showTouchEffect = true, bool isSquareSelection = true, bool isHoveringOnReleased = true)
            : base(child, showTouchEffect, isSquareSelection, isHoveringOnReleased)
        {
            this.buttonText = buttonText;
            this.toolbar = toolbar;
            this.AddKeyboardListener(this);
            this.AddGestureListener(this);
        }

        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            if (args.Key == KeyboardKey.Return)
            {
                if (buttonText == "MoreItems")
                {
                    toolbar!.MoreButtonOnEnterClick();
                }
                else if (buttonText == "BackwardButton")
                {
                    toolbar!.BackwardButtonOnEnterClick();
                }
                else if (buttonText == "ForwardButton")
                {
                    toolbar!.ForwardButtonOnEnterClick();
                }
                else if (buttonText == "OverlayButton")
                {
                    toolbar!.OverlayButtonOnEnterClick();
                }
            }
        }

        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            if (toolbar is SfOverlayToolbar overlayToolbar)
            {
                if (!overlayToolbar.IsTooltipOpen && overlayToolbar.IsVisible)
                {
                    overlayToolbar.UpdatePopup(true);
                }
            }
        }

        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();
#if WINDOWS
            if (Handler != null && Handler!.PlatformView != null && Handler.PlatformView is Microsoft.UI.Xaml.UIElement elem)
            {
                elem.IsTabStop = true;
                elem.UseSystemFocusVisuals = true;
            }
#endif
        }
    }
}
