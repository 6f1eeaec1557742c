using System;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Popup;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// <t>SfOverlayToolbar</t> display the list of toolbar item's on the top of the overlaid content. 
    /// Also extends the functionality of the <t>SfToolbar</t> and adding back control in its build 
    /// that contains a drawer button and custom content properties.
    /// </summary>
    public class SfOverlayToolbar : SfToolbar, ITouchListener
    {
        #region Internal Fields

        /// <summary>
        /// Stops the tooltip from being rebuilt and re-shown on every hover move. It is reset
        /// whenever the tooltip is hidden.
        /// </summary>
        internal bool IsTooltipOpen = false;

        internal IList<BaseToolbarItem>? MainToolbarItems = null;

        #endregion
        #region Constants

        /// <summary>
        /// Length of the divider line, centred across the toolbar's thickness.
        /// </summary>
        private const int SeparatorSize = 28;

        /// <summary>
        /// Space reserved for the back button along the toolbar. It also caps the template's
        /// requested size.
        /// </summary>
        private const int BackButtonAreaSize = 56;

        #endregion

        #region Private Fields

        private SfPopup? popup;

        private SfTooltip? tooltip;

        private Label? tooltipView;

        private bool isPressed;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SfOverlayToolbar" /> class.
        /// </summary>
        public SfOverlayToolbar()
        {
            popup = new SfPopup();
            tooltip = new SfTooltip();
            // Order matters: the tooltip wraps the label and the popup wraps the tooltip, so each
            // must exist before the next.
            this.tooltipView = ToolbarHelper.InitializeToolTipView(this.tooltipView, this);
            this.tooltip = ToolbarHelper.InitializeTooltip(this.tooltip, this.tooltipView, this);
            this.popup = ToolbarHelper.InitializePopup(this.popup, this.tooltip, this);
            if (BackIconTemplate == null)
            {
                this.DrawingOrder = DrawingOrder.AboveContentWithTouch;
            }

            // Register a touch listener to the root layout of SfOverlayToolbar
            // Works as Overlay Gesture Listeners
            (this as View).AddTouchListener(this);
            // The colour follows the app resource key until a local value replaces it.
            this.SetDynamicResource(BackIconColorProperty, "SfToolbarBackIconColor");
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a value that controls the color of the toolbar's back icon. 
        /// This is a dependency property.
        /// </summary>
        /// <returns>
        /// A <see cref="Microsoft.Maui.Graphics.Color"/> representing the color of the back icon.
        /// The default value is gray (#49454F).
        /// </returns>
        public Color BackIconColor
        {
            get { return (Color)GetValue(BackIconColorProperty); }
            set { SetValue(BackIconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that controls the alignment of the back button.
        /// </summary>
        /// <returns>
        /// A <see cref="OverlayToolbarBackIconPosition"/> representing the alignment of back icon.
        /// The default value is <see cref="OverlayToolbarBackIconPosition.Start"/>.
        /// </returns>
        public OverlayToolbarBackIconPosition BackIconAlignment
        {
            get { return (OverlayToolbarBackIconPosition)GetValue(BackIconAlignmentProperty); }
            set { SetValue(BackIconAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that controls the content of the back icon.
        /// </summary>
        /// <returns>
        /// A <see cref="Microsoft.Maui.Controls.DataTemplate"/> object that represents the content of the back icon.
        /// The default value is null.
        /// </returns>
        public DataTemplate? BackIconTemplate
        {
            get { return (DataTemplate?)GetValue(BackIconTemplateProperty); }
            set { SetValue(BackIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a tooltip text the back button StateButtonItem.
        /// Back Button tooltip used to display information about the back button. From the tooltip message, 
        /// an actual action that performs by the goBack Method can be previewed by the user.
        /// </summary>
        /// <remarks>
        /// Use this property to create a tooltip for the back icon.
        /// </remarks>
        /// <value>It accepts and returns a <see  cref="string"/> value.</value>
        /// <returns>
        /// A <see cref="string"/> that corresponds to the back button tooltip.
        /// The default value is an empty string (<see cref="string.Empty"/>). 
        /// </returns>
        public string BackIconToolTipText
        {
            get { return (string)GetValue(BackIconToolTipTextProperty); }
            set { SetValue(BackIconToolTipTextProperty, value); }
        }
        #endregion
        #region New Methods

        /// <inheritdoc/>
        public void OnTouch(PointerEventArgs e)
        {
            // A back-icon tap is detected by hand: a press inside the icon followed by a release
            // inside it. Exit, cancel and release always hide the tooltip.
            if (this.BackIcon == null)
            {
                return;
            }

            Point point = new Point(e.TouchPoint.X, e.TouchPoint.Y);
            bool isWithinBounds = this.BackIcon.Bounds.Contains(point);
            // A press that starts outside the icon never arms the tap.
            if (e.Action == PointerActions.Pressed && isWithinBounds)
            {
                isPressed = true;
            }

            // show or hide tooltip while performing hover pointer gesture.
            if (e.PointerDeviceType == PointerDeviceType.Mouse)
            {
                if (e.Action == PointerActions.Hover || e.Action == PointerActions.Exited)
                {
                    this.UpdatePopup(isWithinBounds);
                }
            }

            if (e.Action == PointerActions.Exited || e.Action == PointerActions.Cancelled || e.Action == PointerActions.Released)
            {
                if (e.Action == PointerActions.Released && isPressed && isWithinBounds)
                {
                    this.OnBackIconTapped();
                    isPressed = false;
                }

                // Hide tooltip.
                this.UpdatePopup(false);
            }
        }

        /// <summary>
        /// False hides the tooltip. True shows it only when it is not already open and the tooltip
        /// text is non-empty, so empty text never shows a tooltip.
        /// </summary>
        internal void UpdatePopup(bool canShowTooltip)
        {
            // To hide tooltip
            if (this.tooltip != null && this.popup != null && !canShowTooltip)
            {
                this.tooltip.Hide(false);
                this.popup!.IsOpen = false;
                this.IsTooltipOpen = false;
            }
            else
            {
                // To show tooltip
                if (this.popup != null && !this.IsTooltipOpen)
                {
                    if (this.tooltipView != null && this.tooltip != null &&
                        this.ToolbarLayout != null && this.BackIcon != null &&
                        !string.IsNullOrEmpty(BackIconToolTipText))
                    {
                        // Style values are copied on each show, so changes to ToolTipSettings take
                        // effect the next time it opens.
                        this.tooltip.Position = ToolbarHelper.GetTooltipPosition(this);
                        this.tooltip.Background = ToolTipSettings.Background;
                        this.tooltipView.TextColor = this.ToolTipSettings.TextStyle.TextColor;
                        this.tooltipView.FontSize = this.ToolTipSettings.TextStyle.FontSize;
                        this.tooltipView.FontFamily = this.ToolTipSettings.TextStyle.FontFamily;
                        this.tooltipView.FontAttributes = this.ToolTipSettings.TextStyle.FontAttributes;
                        this.tooltipView.FontAutoScalingEnabled = this.ToolTipSettings.TextStyle.FontAutoScalingEnabled;
                        string tooltip = this.BackIconToolTipText;
                        this.tooltipView.Text = tooltip;
                        ToolbarHelper.ShowTooltip(tooltip, this.tooltip, this.popup, this.BackIcon, this);
                        this.IsTooltipOpen = true;
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.SaveState();
            if (this.BackIcon == null || this.BackIconTemplate != null)
            {
                return;
            }

            bool isHorizontalOrientation = Orientation == ToolbarOrientation.Horizontal;
            float heightMargin = ((isHorizontalOrientation ? dirtyRect.Height : dirtyRect.Width) - SeparatorSize) / 2;
            heightMargin = heightMargin < 0 ? 0 : heightMargin;
            canvas.FillColor = DividedLineStroke;
            float thickness = (float)DividedLineStrokeThickness;
            if (isHorizontalOrientation)
            {
                bool isRTL = ((IToolbar)this).IsRTL;
                if (this.BackIconAlignment == OverlayToolbarBackIconPosition.Start)
                {
                    // In RTL the start side is the right edge. With width 400 and thickness 1, the
                    // line sits at x = 400 - 56 - 1 = 343.
                    canvas.FillRectangle((isRTL ? dirtyRect.Width - BackButtonAreaSize - thickness : dirtyRect.X + BackButtonAreaSize), dirtyRect.Y + heightMargin, thickness, dirtyRect.Height - 2 * heightMargin);
                }
                else
                {
                    canvas.FillRectangle((isRTL ? dirtyRect.X + BackButtonAreaSize : dirtyRect.Width - BackButtonAreaSize - thickness), dirtyRect.Y + heightMargin, thickness, dirtyRect.Height - 2 * heightMargin);
                }
            }
            else
            {
                if (this.BackIconAlignment == OverlayToolbarBackIconPosition.Start)
                {
                    canvas.FillRectangle(dirtyRect.X + heightMargin, dirtyRect.Y + BackButtonAreaSize, dirtyRect.Width - 2 * heightMargin, thickness);
                }
                else
                {
                    // The end position in vertical mode puts the line just above the bottom
                    // 56-high back-button area.
                    canvas.FillRectangle(dirtyRect.X + heightMargin, dirtyRect.Height - BackButtonAreaSize - thickness, dirtyRect.Width - 2 * heightMargin, thickness);
                }
            }

            canvas.RestoreState();
        }

        /// <inheritdoc/>
        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();

            // Properties properly initialized to avoid a problem with child element creation
            this.CreateBackIcon();
        }

        private static void OnBackIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfOverlayToolbar overlayToolbar && overlayToolbar.BackIcon is SfIconButton iconButton && newValue is Color color)
            {
                iconButton.UpdateIconColor(color);
            }
        }

        private static void OnOverlayBackButtonPositionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfOverlayToolbar overlayToolbar)
            {
                overlayToolbar.InvalidateMeasure();
                overlayToolbar.InvalidateDrawable();
            }
        }

        /// <summary>
        /// CreateBackIcon keeps an existing default icon, so the old one is removed and cleared
        /// first to force a rebuild for the new template.
        /// </summary>
        private static void OnOverlayBackIconTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfOverlayToolbar toolbar)
            {
                if (toolbar.BackIcon != null)
                {
                    toolbar.Children.Remove(toolbar.BackIcon);
                    toolbar.BackIcon = null;
                }

                toolbar.CreateBackIcon();
                toolbar.InvalidateMeasure();
                toolbar.InvalidateDrawable();
            }
        }

        /// <summary>
        /// The default icon is an arrow pointing left when horizontal and up when vertical, sized
        /// 40 x 40 with font size 24. Orientation is read when the icon is created.
        /// </summary>
        private void CreateBackIcon()
        {
            bool isHorizontalOrientation = this.Orientation == ToolbarOrientation.Horizontal;
            // Create back button
            if (this.BackIconTemplate == null)
            {
                if (this.BackIcon != null)
                {
                    return;
                }

                Color textColor = this.BackIconColor;
                ITextElement textElement = new TextStyle() { TextColor = textColor, FontSize = 24 };
                SfIcon iconName = isHorizontalOrientation ? SfIcon.ArrowLeft : SfIcon.ArrowUp;
                // Lets an accessibility click take the same close path as a tap.
                var semantic = new SemanticsNode()
                {
                    Id = 0,
                    Text = "Backward",
                    IsTouchEnabled = true,
                    OnClick = (backwardButtonNode) =>
                    {
                        this.OnBackIconTapped();
                    }
                };

                var backIcon = new SfIconView(iconName, textElement, string.Empty, textColor, textColor, false, false, null, false, semantic, null);
                backIcon.SelectionCornerRadius = 24;
                this.BackIcon = new ToolbarIconButton(backIcon, "OverlayButton", this, true, true, true)
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                };
            }
            else
            {
                var dataTemplate = ToolbarHelper.CreateTemplateView(this.BackIconTemplate, this.MainToolbarItems);
                // Clamps the template size to the reserved area. A request of 80 becomes 56, while
                // an unset request of -1 stays -1.
                dataTemplate.WidthRequest = dataTemplate.WidthRequest > BackButtonAreaSize ? BackButtonAreaSize : dataTemplate.WidthRequest;
                dataTemplate.HeightRequest = dataTemplate.HeightRequest > BackButtonAreaSize ? BackButtonAreaSize : dataTemplate.HeightRequest;
                this.BackIcon = new ToolbarIconButton(dataTemplate, "OverlayButton", this, true, true, true)
                {
                    WidthRequest = BackButtonAreaSize,
                    HeightRequest = BackButtonAreaSize,
                };
            }
        }

        private void OnBackIconTapped()
        {
            // The tooltip is hidden before the toolbar so it does not stay open over hidden
            // content. Closing only sets IsVisible to false and removes nothing.
            this.UpdatePopup(false);

            // Close overlay toolbar when clicking the back button
            this.IsVisible = false;
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="BackIconColor"/> property. 
        /// This property back button color.
        /// </summary>
        public static readonly BindableProperty BackIconColorProperty =
            BindableProperty.Create(
                nameof(BackIconColor),
                typeof(Color),
                typeof(SfOverlayToolbar),
                defaultValueCreator: bindable => Color.FromArgb("#49454F"),
                propertyChanged: OnBackIconColorChanged);

        /// <summary>
        /// Identifies the <see cref="BackIconAlignment"/> bindable property. This property controls back button alignment.
        /// </summary>
        public static readonly BindableProperty BackIconAlignmentProperty =
                BindableProperty.Create(nameof(BackIconAlignment), typeof(OverlayToolbarBackIconPosition), typeof(SfToolbar), OverlayToolbarBackIconPosition.Start, BindingMode.OneWay, null, OnOverlayBackButtonPositionChanged);

        /// <summary>
        /// This BindableProperty is used to set the DataTemplate for back icon Content.
        /// </summary>
        public static readonly BindableProperty BackIconTemplateProperty =
            BindableProperty.Create(
            nameof(BackIconTemplate),
            typeof(DataTemplate),
            typeof(SfOverlayToolbar),
            propertyChanged: OnOverlayBackIconTemplateChanged);

        /// <summary>
        /// The BindableProperty for the <see cref="BackIconToolTipText"/> property.
        /// </summary>
        public static readonly BindableProperty BackIconToolTipTextProperty =
            BindableProperty.Create(
                nameof(BackIconToolTipText),
                typeof(string),
                typeof(SfOverlayToolbar),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.Default);

        #endregion
    }
}
