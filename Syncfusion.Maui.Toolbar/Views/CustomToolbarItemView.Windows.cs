#if WINDOWS
using Microsoft.UI.Xaml;
#endif
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Shapes = Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Toolbar
{
    internal class CustomToolbarItemView : SfContentView, IKeyboardListener
    {

        #region Fields

        private SfToolbarItem toolbarItem;

        private IToolbar toolbar;

        #endregion

        #region Consturctors
        internal CustomToolbarItemView(SfToolbarItem toolbarItem, IToolbar toolbar)
        {
            this.toolbar = toolbar; 
            this.toolbarItem = toolbarItem;
            IsEnabled = toolbarItem.IsEnabled;

            if (this.toolbarItem.View != null)
            {
                Content = this.toolbarItem.View;
            }

            DrawingOrder = Syncfusion.Maui.Core.DrawingOrder.BelowContent; 
            this.AddKeyboardListener(this);
        }
        #endregion

        #region Internal

        void IKeyboardListener.OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == KeyboardKey.Enter)
            {
                this.OnEnterKeyClicked();
            }
        }

        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Override Methods

        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();

#if WINDOWS
            if (this.Handler is null || this.Handler.PlatformView is null || !(this.Handler.PlatformView is UIElement element))
            {
                return;
            }

            element.IsTabStop = true;
#endif
        }

        #endregion

        #region Methods private

        private void OnEnterKeyClicked()
        {
            if (toolbarItem != null)
            {
                var previousItem = toolbar.GetPreviousSelectedItem();
                toolbar.InvokeTappedEvent(toolbarItem, previousItem);
                ToolbarHelper.UpdateItemSelection(toolbarItem, previousItem, toolbar);
                toolbar.UpdatePreviousSelectedItem(toolbarItem);

                if (toolbarItem.OverlayToolbar != null)
                {
                    toolbarItem.OverlayToolbar.IsVisible = true;
                }
            }
        }
       
        #endregion
    }
}
