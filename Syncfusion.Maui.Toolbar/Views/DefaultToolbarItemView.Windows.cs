using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Visual part of SfToolbar item where actual items are drawn.
    /// </summary>
    internal class DefaultToolbarItemView : SfView, IKeyboardListener
    {

        #region Private Fields

        internal SfEffectsView EffectsView;

        private readonly SfToolbarItem toolbarItem;
        private readonly FontImageSource icon;
        private Label imageFont;

        private IToolbar toolbar;

        private bool isSelected;

        private bool isHovered;

        bool isMouseOver;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for <see cref="DefaultToolbarItemView"/> class.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="toolbar">Toolbar.</param>
        internal DefaultToolbarItemView(SfToolbarItem item, IToolbar toolbar)
        {
            this.toolbar = toolbar;
            toolbarItem = item;
            icon = item.Icon;
            
            DrawingOrder = Syncfusion.Maui.Core.DrawingOrder.BelowContent;
            isSelected = false;
            IsHovered = false;
            IsEnabled = item.IsEnabled;

            if(this.toolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                VerticalOptions = LayoutOptions.Center;
            }
            else
            {
                HorizontalOptions = LayoutOptions.Center;
            }

            this.InitializeIconView();
            this.InitializeEffectsView();
            this.AddKeyboardListener(this);
        }

        #endregion

        #region Bool Properties

        /// <summary>
        /// Defines whether the item can become the first responder. Returns <b>true</b>.
        /// </summary>
        bool IKeyboardListener.CanBecomeFirstResponder
        {
            get { return true; }
        }

        #endregion

        #region nternal Properties

        /// <summary>
        /// Gets or sets the item is selected or not.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                if (isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Gets or sets the item is hovered or not.
        /// </summary>
        internal bool IsHovered
        {
            get => isHovered;

            set
            {
                if (isHovered == value)
                {
                    return;
                }

                this.isHovered = value;
                this.InvalidateDrawable();
            }
        }

        #endregion

        #region Internal
        void IKeyboardListener.OnKeyDown(Syncfusion.Maui.Core.Internals.KeyEventArgs e)
        {
            if (e.Key == KeyboardKey.Enter)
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
        /// Removes item selection.
        /// </summary>
        internal void ClearSelection()
        {
            this.RemoveEffects();
            this.isHovered = false;
            this.IsSelected = false;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// To update selection and background text placement.
        /// </summary>
        internal void UpdateTextAndIconPosition()
        {
            if(toolbarItem.TextPosition == ToolbarItemTextPosition.Right || toolbarItem.TextPosition == ToolbarItemTextPosition.Left)
            {
                this.InvalidateMeasure();
                this.InvalidateDrawable();
            }
        }

        /// <summary>
        /// To update selection.
        /// </summary>
        internal void UpdateSelection()
        {
            this.RemoveEffects();
            this.isHovered = false;
            this.IsSelected = true;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// To clear hover selection.
        /// </summary>
        internal void ClearHover()
        {
            this.RemoveEffects();
            this.IsHovered = false;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// To update Hover.
        /// </summary>
        internal void UpdateHover()
        {
            this.IsHovered = true;
            this.InvalidateDrawable();
        }

        internal void UpdateMouseHover(bool isMouseOver)
        {
            this.isMouseOver = isMouseOver;
            this.InvalidateDrawable();

            if (isMouseOver)
            {
                this.EffectsView?.ApplyEffects(SfEffects.Hover, RippleStartPosition.Pressed);
            }
            else
            {
                RemoveEffects();
            }
        }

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
                    if (IsHovered)
                    {
                        imageFont.TextColor = toolbarItem.ItemHoverIconColor == null ? icon.Color : toolbarItem.ItemHoverIconColor;
                    }
                    else if (IsSelected)
                    {
                        imageFont.TextColor = toolbarItem.ItemSelectionIconColor == null ? icon.Color : toolbarItem.ItemSelectionIconColor;
                    }
                    else
                    {
                        imageFont.TextColor = toolbarItem.IconColor == null ? icon.Color : toolbarItem.IconColor;
                    }
                }
                else
                {
                    imageFont.TextColor = icon.Color;
                }
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Overriden method for layout measurements when during items is added or removed.
        /// </summary>
        /// <param name="widthConstraint">Width.</param>
        /// <param name="heightConstraint">Height.</param>
        /// <returns>returns <see cref="Size"/>.</returns>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double desiredWidth = toolbarItem.Size.Width;
            double desiredHeight = toolbarItem.Size.Height;

            foreach (var child in this.Children)
            {
                if (child is Label)
                {
                    child.Measure(toolbarItem.IconSize, toolbarItem.IconSize);
                }
                else
                    child.Measure(desiredWidth, desiredHeight);
            }

            return new Size(desiredWidth, desiredHeight);
        }

        /// <summary>
        /// Overriden method for drawing icon.
        /// </summary>
        /// <param name="bounds">Bounds.</param>
        /// <returns>returns <see cref="Size"/>.</returns>
        protected override Size ArrangeContent(Rect bounds)
        {
            foreach (var child in this.Children)
            {
                if (child is Label)
                {
                    ArrangeContentItems(bounds, child);
                }
                else
                    child.Arrange(bounds);
            }

            return bounds.Size;
        }

        /// <summary>
        /// Overriden method to update view.
        /// </summary>
        /// <param name="canvas">ICanvas.</param>
        /// <param name="dirtyRect">RectF.</param>
        protected override void OnDraw(ICanvas canvas, Microsoft.Maui.Graphics.RectF dirtyRect)
        {
            this.UpdateEffects(canvas, dirtyRect, this.toolbarItem);
            this.DrawTextWithIcon(canvas, dirtyRect);
        }

        protected override List<Syncfusion.Maui.Graphics.Internals.SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            SemanticsNode node = new SemanticsNode()
            {
                Id = 0,
                Bounds = new Microsoft.Maui.Graphics.Rect(0, 0, width, height),
                IsTouchEnabled = true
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
        /// To arrange content view - Icon and Text.
        /// </summary>
        private void ArrangeContentItems(Rect bounds, IView child)
        {
            if (!string.IsNullOrEmpty(toolbarItem.Text))
            {
                var size = ToolbarViewHelper.GetTextSize(toolbarItem.Text, toolbarItem.TextStyle);
                if (ToolbarViewHelper.IsTextPositionTopOrBottom(toolbarItem))
                {
                    double totalHeight = toolbarItem.Size.Height - (toolbarItem.IconSize + size.Height) > 0 ? toolbarItem.Size.Height - (toolbarItem.IconSize + size.Height) : 0;
                    double padding = totalHeight > 0 ? totalHeight / 2 : 0;
                    double availableHeight = child.DesiredSize.Height < toolbarItem.Size.Height ? child.DesiredSize.Height : toolbarItem.Size.Height;
                    double x = toolbarItem.TextPosition == ToolbarItemTextPosition.Bottom ? padding : (bounds.Height - (availableHeight + padding));
                    child.Arrange(new Rect(0, x, bounds.Width, availableHeight));
                }
                else
                {
                    bool isRTL = this.toolbar.IsRTL;
                    double iconTextPadding = 8;

                    double totalWidth = toolbarItem.Size.Width - (toolbarItem.IconSize + iconTextPadding + size.Width) > 0 ? toolbarItem.Size.Width - (toolbarItem.IconSize + iconTextPadding + size.Width) : 0;
                    double padding = totalWidth > 0 ? totalWidth / 2 : 0;
                    double availableWidth = child.DesiredSize.Width < toolbarItem.Size.Width ? child.DesiredSize.Width : toolbarItem.Size.Width;
                    double x;
                    if (isRTL)
                    {
                        x = toolbarItem.TextPosition == ToolbarItemTextPosition.Right ? (bounds.Width - (availableWidth + padding)) : padding;
                    }
                    else
                    {
                        x = toolbarItem.TextPosition == ToolbarItemTextPosition.Right ? padding : (bounds.Width - (availableWidth + padding));
                    }

                    child.Arrange(new Rect(x, 0, availableWidth, bounds.Height));
                }
            }
            else
            {
                child.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            }
        }

        /// <summary>
        /// To initialize Icon view - label.
        /// </summary>
        private void InitializeIconView()
        {
            if (icon == null)
            {
                return;
            }

            if (this.icon != null && icon is FontImageSource fontIconSource)
            {
                this.imageFont = new Label()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                AutomationProperties.SetIsInAccessibleTree(this.imageFont, false);

                this.imageFont.FontSize = toolbarItem.IconSize;
                this.imageFont.FontFamily = fontIconSource.FontFamily;
                this.imageFont.FontAutoScalingEnabled = fontIconSource.FontAutoScalingEnabled;
                this.imageFont.Text = fontIconSource.Glyph;

                if (!toolbarItem.IsEnabled)
                {
                    imageFont.TextColor = toolbarItem.DisabledTextColor;
                }
                else if (fontIconSource.Color == null || (fontIconSource.Color != null && fontIconSource.Color.Equals(null)))
                {
                    imageFont.TextColor = toolbarItem.IconColor == null ? fontIconSource.Color : toolbarItem.IconColor;
                }
                else
                {
                    imageFont.TextColor = fontIconSource.Color;
                }

                this.Add(this.imageFont);
            }
        }

        /// <summary>
        /// To initalize touch - it uses <see cref="SfEffectsView"/> from SfCore.
        /// </summary>
        private void InitializeEffectsView()
        {
            EffectsView = new SfEffectsView();
            EffectsView.ShouldIgnoreTouches = true;
            EffectsView.ClipToBounds = true;
            EffectsView.AnimationCompleted += this.EffectsView_AnimationCompleted;
            this.Children.Add(EffectsView);
        }

        private void EffectsView_AnimationCompleted(object? sender, EventArgs e)
        {
            EffectsView?.Reset();
            if (this.IsSelected || this.IsHovered)
            {
                InvalidateDrawable();
            }
        }

        /// <summary>
        /// To draw text with icon.
        /// </summary>
        /// <param name="canvas">ICanvas.</param>
        /// <param name="dirtyRect">RectF.</param>
        private void DrawTextWithIcon(ICanvas canvas, Microsoft.Maui.Graphics.RectF dirtyRect)
        {
            if (string.IsNullOrEmpty(toolbarItem.Text))
            {
                return;
            }

            canvas.SaveState();
            canvas.Antialias = true;

            Microsoft.Maui.Graphics.Rect bounds;
            var size = ToolbarViewHelper.GetTextSize(toolbarItem.Text, toolbarItem.TextStyle);
            if (this.icon != null && this.imageFont != null)
            {
                if (ToolbarViewHelper.IsTextPositionTopOrBottom(toolbarItem))
                {
                    double totalHeight = toolbarItem.Size.Height - (toolbarItem.IconSize + size.Height) > 0 ? toolbarItem.Size.Height - (toolbarItem.IconSize + size.Height) : 0;
                    float padding = totalHeight > 0 ? (float)totalHeight / 2 : 0;
                    double availableHeight = this.imageFont.DesiredSize.Height < toolbarItem.Size.Height ? this.imageFont.DesiredSize.Height : toolbarItem.Size.Height;
                    float textHeight = dirtyRect.Height - (float)availableHeight - (float)totalHeight;
                    float y = toolbarItem.TextPosition == ToolbarItemTextPosition.Bottom ? (float)(this.imageFont.DesiredSize.Height + padding) : 0 + padding;
                    bounds = new RectF(0, y, dirtyRect.Width, textHeight);
                }
                else
                {
                    bool isRTL = this.toolbar.IsRTL;
                    double iconTextPadding = 8;

                    double totalWidth = toolbarItem.Size.Width - (toolbarItem.IconSize + iconTextPadding + size.Width) > 0 ? toolbarItem.Size.Width - (toolbarItem.IconSize + iconTextPadding + size.Width) : 0;
                    float padding = totalWidth > 0 ? (float)totalWidth / 2 : 0;
                    double availableWidth = this.imageFont.DesiredSize.Width < toolbarItem.Size.Width ? this.imageFont.DesiredSize.Width : toolbarItem.Size.Width;
                    float textWidth = dirtyRect.Width - (float)availableWidth - (float)totalWidth;
                    float x;

                    if (isRTL)
                    {
                        x = toolbarItem.TextPosition == ToolbarItemTextPosition.Right ? 0 + padding : (float)(this.imageFont.DesiredSize.Width + padding);
                    }
                    else
                    {
                        x = toolbarItem.TextPosition == ToolbarItemTextPosition.Right ? (float)(this.imageFont.DesiredSize.Width + padding) : 0 + padding;
                    }

                    bounds = new RectF(x, 0, textWidth, dirtyRect.Height);
                }
            }
            else
            {
                bounds = new RectF(0, 0, dirtyRect.Width, dirtyRect.Height);
            }

            var text = toolbarItem.Text!;
            text = ToolbarViewHelper.TrimText(text, bounds.Width, toolbarItem.TextStyle);

            var textStyle = UpdateTextColor(toolbarItem.TextStyle);

            ToolbarViewHelper.DrawText(canvas, text, textStyle, bounds, HorizontalAlignment.Center, VerticalAlignment.Center);

            canvas.RestoreState();
        }
        /// <summary>
        /// To update item effect.
        /// </summary>
        /// <param name="canvas">ICanvas.</param>
        /// <param name="dirtyRect">RectF.</param>
        private void UpdateEffects(ICanvas canvas, Microsoft.Maui.Graphics.RectF dirtyRect, SfToolbarItem toolbarItem)
        {
            if (!this.IsEnabled)
            {
                return;
            }

            if (this.IsSelected)
            {
                ToolbarViewHelper.DrawSelection(canvas, dirtyRect, toolbarItem);
            }

            if (this.IsHovered && !this.IsSelected)
            {
                ToolbarViewHelper.DrawHover(canvas, dirtyRect, toolbarItem);
            }
        }
        /// <summary>
        /// To remove touches.
        /// </summary>
        private void RemoveEffects()
        {
            if (EffectsView == null)
            {
                return;
            }

            EffectsView.Reset();
        }

        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            OnEnterKeyClicked();
        }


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
