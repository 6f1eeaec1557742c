using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Visual part of SfToolbar item where actual items are drawn.
    /// </summary>
    internal class MoreItemView : SfView, IKeyboardListener
    {
        #region Private Fields

        private SfToolbarItem toolbarItem;

        private FontImageSource icon;

        private Label imageFont;

        private IToolbar toolbar;

        private SfEffectsView effectsView;

        private bool isHovering;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for <see cref="MoreItemView"/> class.
        /// </summary>
        /// <param name="toolbarItem">Item.</param>
        /// <param name="toolbar">Toolbar.</param>
        internal MoreItemView(SfToolbarItem toolbarItem, IToolbar toolbar)
        {
            this.toolbar = toolbar;
            this.toolbarItem = toolbarItem;
            icon = toolbarItem.Icon;

            DrawingOrder = Syncfusion.Maui.Core.DrawingOrder.BelowContent;
            this.InitializeIconView();
            this.AddKeyboardListener(this);
            this.InitializeEffectsView();
        }

        #endregion

        #region Bool Properties
        bool IKeyboardListener.CanBecomeFirstResponder
        {
            get { return true; }
        }

        void IKeyboardListener.OnKeyDown(Core.Internals.KeyEventArgs args)
        {
            if (args.Key == KeyboardKey.Enter)
            {
                this.OnEnterKeyClicked();
            }
        }

        void IKeyboardListener.OnKeyUp(Core.Internals.KeyEventArgs args)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// To update icon view color.
        /// </summary>
        internal void UpdateIconViewColor()
        {
            if (this.icon != null && imageFont != null)
            {
                if (!this.toolbarItem.IsEnabled)
                {
                    imageFont.TextColor = toolbarItem.DisabledTextColor;
                }
                else if (icon.Color == null || (icon.Color != null && icon.Color.Equals(null)))
                {
                    imageFont.TextColor = toolbarItem.IconColor == null ? icon.Color : toolbarItem.IconColor;
                }
                else
                {
                    imageFont.TextColor = icon.Color;
                }
            }
        }

        internal void RemoveEffects()
        {
            if (effectsView == null)
            {
                return;
            }

            effectsView.Reset();
        }
        internal void UpdateMouseOver(bool isMouseOver)
        {
            this.isHovering = isMouseOver;
            this.InvalidateDrawable();

            if (isMouseOver)
            {
                this.effectsView?.ApplyEffects(SfEffects.Hover, RippleStartPosition.Pressed);
            }
            else
            {
                RemoveEffects();
            }
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Overriden method to update view.
        /// </summary>
        /// <param name="canvas">ICanvas.</param>
        /// <param name="dirtyRect">RectF.</param>
        protected override void OnDraw(ICanvas canvas, Microsoft.Maui.Graphics.RectF dirtyRect)
        {
            if (string.IsNullOrEmpty(toolbarItem.Text) && string.IsNullOrEmpty(toolbarItem.Name))
            {
                return;
            }

            canvas.SaveState();
            canvas.Antialias = true;

            bool isRTL = this.toolbar.IsRTL;

            RectF bounds;
            var text = string.IsNullOrEmpty(toolbarItem.Text) ? toolbarItem.Name : toolbarItem.Text;
            var size = ToolbarViewHelper.GetTextSize(text, toolbarItem.TextStyle);
            float leftPadding = 16;
            float iconPadding = 18;
            float x = isRTL ? (float)(dirtyRect.Width - (leftPadding * 2) - iconPadding - size.Width) : (float)((leftPadding * 2) + iconPadding);
            bounds = new RectF(x, 0, dirtyRect.Width - x, dirtyRect.Height);
            text = ToolbarViewHelper.TrimText(text, bounds.Width, toolbarItem.TextStyle);

            if (toolbarItem.IsEnabled)
            {
                var view = toolbarItem.DefaultView as DefaultToolbarItemView;
                if (view != null && !view.IsSelected)
                {
                    canvas.FillColor = toolbarItem.ItemHoverBackground;
                }

                if (view != null && view.IsSelected)
                {
                    canvas.FillColor = toolbarItem.SelectionHighlightColor;
                    canvas.FillRectangle(dirtyRect);
                }
            }

            var textStyle = UpdateTextColor(toolbarItem.TextStyle);

            ToolbarViewHelper.DrawText(canvas, text, textStyle, bounds, HorizontalAlignment.Left, VerticalAlignment.Center);

            canvas.RestoreState();
        }

        protected override List<Syncfusion.Maui.Graphics.Internals.SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            SemanticsNode node = new SemanticsNode()
            {
                Id = 0,
                Bounds = new Microsoft.Maui.Graphics.Rect(0, 0, width, height),
                IsTouchEnabled = true,
            };

            if (toolbarItem.IsEnabled)
            {
                node.OnClick = new Action<SemanticsNode>(OnSemanticsNodeClick);
            }

            var text = string.IsNullOrEmpty(toolbarItem.Text) ? toolbarItem.Name : toolbarItem.Text;
            if (!toolbarItem.IsEnabled)
            {
                node.Text = "Disabled";
            }
            else
            {
                node.Text = text;
            }

            return new List<Syncfusion.Maui.Graphics.Internals.SemanticsNode>() { node };
        }

        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();

#if NET8_0_OR_GREATER && WINDOWS
            if(this.Handler is null || this.Handler.PlatformView is null || !(this.Handler.PlatformView is Microsoft.UI.Xaml.UIElement element))
            {
                return;
            }

            element.IsTabStop = true;
#endif
        }

        #endregion

        #region Methods Private

        /// <summary>
        /// To initialize Icon view - label.
        /// </summary>
        private void InitializeIconView()
        {
            if (icon == null)
            {
                return;
            }

            if (this.icon != null && icon is FontImageSource fontImageSource)
            {
                this.imageFont = new Label()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };

                AutomationProperties.SetIsInAccessibleTree(this.imageFont, false);

                this.imageFont.FontSize = 18;
                this.imageFont.FontFamily = fontImageSource.FontFamily;
                this.imageFont.FontAutoScalingEnabled = fontImageSource.FontAutoScalingEnabled;
                this.imageFont.Text = fontImageSource.Glyph;

                if (!toolbarItem.IsEnabled)
                {
                    imageFont.TextColor = toolbarItem.DisabledTextColor;
                }
                else if (fontImageSource.Color == null || (fontImageSource.Color != null && fontImageSource.Color.Equals(null)))
                {

                    imageFont.TextColor = toolbarItem.IconColor == null ? fontImageSource.Color : toolbarItem.IconColor;
                }
                else
                {
                    imageFont.TextColor = fontImageSource.Color;
                }

                imageFont.Padding = new Microsoft.Maui.Thickness(16, 0, 10, 0);
                this.Add(this.imageFont);
            }
        }

        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            OnEnterKeyClicked();
        }

        private void InitializeEffectsView()
        {
            effectsView = new SfEffectsView();
            effectsView.ShouldIgnoreTouches = true;
            effectsView.ClipToBounds = true;
            effectsView.TouchDownEffects = SfEffects.Touch;
            this.Children.Add(effectsView);
        }

        private void OnEnterKeyClicked()
        {
            if (toolbarItem != null)
            {
                var previousItem = toolbar.GetPreviousSelectedItem();
                toolbar.InvokeTappedEvent(toolbarItem, previousItem);
                ToolbarHelper.UpdateItemSelection(toolbarItem, previousItem, toolbar);
                toolbar.UpdatePreviousSelectedItem(toolbarItem);
            }

            toolbar.HideMoreItemPopup();
        }

        private ToolbarTextStyle UpdateTextColor(ToolbarTextStyle oldToolbarTextStyle)
        {
            if (toolbarItem.IsEnabled)
            {
                return oldToolbarTextStyle;
            }
            else
            {
                ToolbarTextStyle toolbarTextStyle = new ToolbarTextStyle
                {
                    TextColor = toolbarItem.DisabledTextColor,
                    FontFamily = oldToolbarTextStyle.FontFamily,
                    FontSize = oldToolbarTextStyle.FontSize,
                    FontAutoScalingEnabled = oldToolbarTextStyle.FontAutoScalingEnabled,
                    FontAttributes = oldToolbarTextStyle.FontAttributes
                };
                return toolbarTextStyle;
            }
        }
        #endregion
    }
}
