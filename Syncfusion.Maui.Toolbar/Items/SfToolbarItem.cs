using System.ComponentModel;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Represents the SfToolbarItem class.
    /// </summary>
    [ContentProperty(nameof(View))]
    public class SfToolbarItem : BaseToolbarItem, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Name"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="Name"/>
        /// </value>
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(nameof(Name), typeof(string), typeof(SfToolbarItem), string.Empty);

        /// <summary>
        /// Identifies the <see cref="Text"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="Text"/>
        /// </value>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfToolbarItem), string.Empty);

        /// <summary>
        /// Identifies the <see cref="TextPosition"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="TextPosition"/>
        /// </value>
        public static readonly BindableProperty TextPositionProperty =
            BindableProperty.Create(nameof(TextPosition), typeof(ToolbarItemTextPosition), typeof(SfToolbarItem), ToolbarItemTextPosition.Bottom);

        /// <summary>
        /// Identifies the <see cref="Icon"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="Icon"/>
        /// </value>
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(FontImageSource), typeof(SfToolbarItem), null, BindingMode.TwoWay, null, OnToolbarItemIconPropertyChanged);

        /// <summary>
        /// Identifies the <see cref="IconSize"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="IconSize"/>
        /// </value>
        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(SfToolbarItem), 18.0);

        /// <summary>
        /// Identifies the <see cref="Size"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="Size"/>
        /// </value>
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(SfToolbarItem), defaultValue: new Size(40, 40));

        /// <summary>
        /// Identifies the <see cref="View"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="View"/>
        /// </value>
        public static readonly BindableProperty ViewProperty =
            BindableProperty.Create(nameof(View), typeof(View), typeof(SfToolbarItem), default(View));

        /// <summary>
        /// Identifies the <see cref="OverlayToolbar"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="OverlayToolbar"/>
        /// </value>
        public static readonly BindableProperty OverlayToolbarProperty =
            BindableProperty.Create(nameof(OverlayToolbar), typeof(SfOverlayToolbar), typeof(SfToolbarItem), default(SfOverlayToolbar));

        /// <summary>
        /// Identifies the <see cref="ToolTipText"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ToolTipText"/>
        /// </value>
        public static readonly BindableProperty ToolTipTextProperty =
            BindableProperty.Create(nameof(ToolTipText), typeof(string), typeof(SfToolbarItem), string.Empty);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="TextStyle"/>
        /// </value>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(ToolbarTextStyle), typeof(SfToolbarItem), null, BindingMode.TwoWay, null, OnTextStylePropertyChanged, null, null, (bindable) => new ToolbarTextStyle() { FontSize = 12 });

        /// <summary>
        /// Identifies the <see cref="IsEnabled"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="IsEnabled"/>
        /// </value>
        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(SfToolbarItem), null, BindingMode.TwoWay, null, OnIsEnabledChanged, null, null, (bindable) => true);
            
        /// <summary>
        /// Identifies the <see cref="SelectionHighlightColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="SelectionHighlightColor"/>
        /// </value>
        public static readonly BindableProperty SelectionHighlightColorProperty =
            BindableProperty.Create(nameof(SelectionHighlightColor), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnSelectionHighlightColorChanged, null, null, (bindable) => Color.FromArgb("#1F49454F"));

        /// <summary>
        /// Identifies the <see cref="IconColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="IconColor"/>
        /// </value>
        internal static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(DefaultToolbarItemView), null, BindingMode.TwoWay, null, OnIconColorChanged, null, null, (bindable) => Color.FromRgba("#49454F"));

        /// <summary>
        /// Identifies the <see cref="DisabledIconColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="DisabledIconColor"/>
        /// </value>
        internal static readonly BindableProperty DisabledIconColorProperty =
           BindableProperty.Create(nameof(DisabledIconColor), typeof(Color), typeof(DefaultToolbarItemView), null, BindingMode.TwoWay, null, OnDisabledIconColorChanged, null, null, (bindable) => Color.FromRgba("#611C1B1F"));

        /// <summary>
        /// Identifies the <see cref="DisabledTextColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="DisabledTextColor"/>
        /// </value>
        internal static readonly BindableProperty DisabledTextColorProperty =
            BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(DefaultToolbarItemView), null, BindingMode.TwoWay, null, OnDisabledTextColorChanged, null, null, (bindable) => Color.FromRgba("#611C1B1F"));

        /// <summary>
        /// Identifies the <see cref="ItemSelectionIconColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemSelectionIconColor"/>
        /// </value>
        internal static readonly BindableProperty ItemSelectionIconColorProperty =
           BindableProperty.Create(nameof(ItemSelectionIconColor), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemSelectionIconColorChanged, null, null, (bindable) => Color.FromRgba("#49454F"));

        /// <summary>
        /// Identifies the <see cref="ItemHoverIconColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemHoverIconColor"/>
        /// </value>
        internal static readonly BindableProperty ItemHoverIconColorProperty =
            BindableProperty.Create(nameof(ItemHoverIconColor), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemHoverIconColorChanged, null, null, (bindable) => Color.FromRgba("#1C1B1F"));

        /// <summary>
        /// Identifies the <see cref="ItemSelectionTextColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemSelectionTextColor"/>
        /// </value>
        internal static readonly BindableProperty ItemSelectionTextColorProperty =
            BindableProperty.Create(nameof(ItemSelectionTextColor), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemSelectionTextColorChanged, null, null, (bindable) => Color.FromRgba("#1C1B1F"));

        /// <summary>
        /// Identifies the <see cref="ItemHoverTextColor"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemHoverTextColor"/>
        /// </value>
        internal static readonly BindableProperty ItemHoverTextColorProperty =
           BindableProperty.Create(nameof(ItemHoverTextColor), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemHoverTextColorChanged, null, null, (bindable) => Color.FromRgba("#1C1B1F"));

        /// <summary>
        /// Identifies the <see cref="ItemHoverBackground"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemHoverBackground"/>
        /// </value>
        internal static readonly BindableProperty ItemHoverBackgroundProperty =
            BindableProperty.Create(nameof(ItemHoverBackground), typeof(Color), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemHoverBackgroundChanged, null, null, (bindable) => Color.FromArgb("#1449454F"));

        /// <summary>
        /// Identifies the <see cref="ItemNormalBackground"/> bindable property.
        /// </summary>
        /// <value>
        /// Identifies the <see cref="ItemNormalBackground"/>
        /// </value>
        internal static readonly BindableProperty ItemNormalBackgroundProperty =
            BindableProperty.Create(nameof(ItemNormalBackground), typeof(Brush), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemNormalBackgroundChanged, null, null, (bindable) => new SolidColorBrush(Colors.Transparent));
        #endregion

        #region Constructor        
        /// <summary>
        /// Initializes an instance of <see cref="SfToolbarItem"/> class.
        /// </summary>
        public SfToolbarItem()
        {
            // Theme resources for this control are registered first, and SetDynamicResources then
            // binds the colour properties to keys from them.
            ThemeElement.InitializeThemeResources(this, "SfToolbarTheme");
            // Until a key resolves, each colour property keeps the value from its default value
            // creator. Later resource changes run the matching changed callback below.
            SetDynamicResources();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        /// <value>It accepts <see cref="string"/> value.</value>
        /// <remarks>
        /// <b>Default value of Name property is String.Empty </b>
        /// </remarks>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }

            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        /// <value>It accepts <see cref="string"/> value.</value>
        /// <remarks>
        /// <b>Default value of Text property is String.Empty </b>
        /// </remarks>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }

            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the text.
        /// </summary>
        /// <value>It accepts <see cref="ToolbarItemTextPosition"/> value.</value>
        /// <remarks>
        /// <b>Default value of TextPosition property is ToolbarItemTextPosition.Bottom </b>
        /// </remarks>
        public ToolbarItemTextPosition TextPosition
        {
            get { return (ToolbarItemTextPosition)GetValue(TextPositionProperty); }

            set { SetValue(TextPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon for the toolbar item.
        /// </summary>
        /// <value>It accepts <see cref="FontImageSource"/> value.</value>
        /// <remarks>
        /// <b>Default value of Icon property is null </b>
        /// </remarks>
        public FontImageSource Icon
        {
            // Icon binds two-way by default. Every assignment goes through
            // OnToolbarItemIconPropertyChanged, which moves the parent and the Color subscription
            // to the new source.
            get { return (FontImageSource)GetValue(IconProperty); }

            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon size.
        /// </summary>
        /// <value>It accepts <see cref="double"/> value.</value>
        /// <remarks>
        /// <b>Default value of IconSize property is 18.0 </b>
        /// </remarks>
        public double IconSize
        {
            // The default is the double literal 18.0 because BindableProperty.Create rejects a
            // default whose type does not match the property type.
            get { return (double)GetValue(IconSizeProperty); }

            set { SetValue(IconSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height and width of toolbar item in more toolbar item view.
        /// </summary>
        /// <value>It accepts <see cref="Size"/> value.</value>
        /// <remarks>
        /// <b>Default value of Size property is new Size(40, 40) </b>
        /// </remarks>
        public Size Size
        {
            // Defaults to 40 by 40 when not set.
            get { return (Size)GetValue(SizeProperty); }

            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a view to be displayed in toolbar item in toolbar item view.
        /// </summary>
        /// <value>It accepts <see cref="View"/> type value.</value>
        public View View
        {
            // Child content written inside the item in XAML is assigned here through the
            // ContentProperty attribute.
            get { return (View)GetValue(ViewProperty); }

            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the overlay toolbar view to be displayed in selected toolbar item.
        /// </summary>
        /// <value>It accepts <see cref="SfOverlayToolbar"/> type value.</value>
        public SfOverlayToolbar OverlayToolbar
        {
            get { return (SfOverlayToolbar)GetValue(OverlayToolbarProperty); }

            set { SetValue(OverlayToolbarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tips that appear when you hovering on the toolbar item.
        /// </summary>
        /// <value>It accepts <see cref="string"/> value.</value>
        /// <remarks>
        /// <b>Default value of ToolTip property is string.Empty </b>
        /// </remarks>
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }

            set { SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        /// Gets the text style options for the label of this <see cref="SfToolbarItem"/>
        /// </summary>
        /// <value>It accepts <see cref="ToolbarTextStyle"/> value.</value>
        /// <remarks>
        /// <b>Default value of TextStyle property is ToolbarTextStyle </b>
        /// </remarks>
        public ToolbarTextStyle TextStyle
        {
            // With no value set, each item gets its own ToolbarTextStyle with FontSize 12 from the
            // default value creator. The creator runs per item, so changing one item's default
            // style leaves other items untouched.
            get { return (ToolbarTextStyle)GetValue(TextStyleProperty); }

            set { SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether toolbar item is enabled.
        /// </summary>
        /// <value><see langword="true"/> if enabled otherwise false.</value>
        public bool IsEnabled
        {
            // With no value set, the default value creator returns true. A new item is enabled.
            get { return (bool)GetValue(IsEnabledProperty); }

            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection highlight color to the toolbar items.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value> 
        /// <remarks>
        /// <b>Default value of SelectionHighlightColor property is <see cref="Color.FromArgb(string)"/> with #1F49454F</b>
        /// </remarks>
        public Color SelectionHighlightColor
        {
            get { return (Color)GetValue(SelectionHighlightColorProperty); }

            set { SetValue(SelectionHighlightColorProperty, value); }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the icon color of the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of IconColor property is <see cref="Color"/> with #49454F</b>
        /// </remarks>
        internal Color IconColor
        {
            // Each internal colour from here on is normally supplied by the theme key bound in
            // SetDynamicResources, not set directly.
            get { return (Color)GetValue(IconColorProperty); }

            set { SetValue(IconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color to be used in disabled state of the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of DisabledIconColor property is <see cref="Color"/> with #611C1B1F</b>
        /// </remarks>
        internal Color DisabledIconColor
        {
            get { return (Color)GetValue(DisabledIconColorProperty); }

            set { SetValue(DisabledIconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color to be used in disabled state of the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of DisabledTextColor property is <see cref="Color"/> with #611C1B1F</b>
        /// </remarks>
        internal Color DisabledTextColor
        {
            get { return (Color)GetValue(DisabledTextColorProperty); }

            set { SetValue(DisabledTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color to be used on item selected of the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of ItemSelectionIconColor property is <see cref="Color.FromRgba(string)"/> with #49454F</b>
        /// </remarks>
        internal Color ItemSelectionIconColor
        {
            get { return (Color)GetValue(ItemSelectionIconColorProperty); }

            set { SetValue(ItemSelectionIconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color to be used when you hover over the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of ItemHoverIconColor property is <see cref="Color.FromRgba(string)"/> with #1C1B1F</b>
        /// </remarks>
        internal Color ItemHoverIconColor
        {
            get { return (Color)GetValue(ItemHoverIconColorProperty); }

            set { SetValue(ItemHoverIconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color to be used on item selected of the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of ItemSelectionTextColor property is <see cref="Color.FromRgba(string)"/> with #1C1B1F</b>
        /// </remarks>
        internal Color ItemSelectionTextColor
        {
            get { return (Color)GetValue(ItemSelectionTextColorProperty); }

            set { SetValue(ItemSelectionTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color to be used when you hover over the item.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value>
        /// <remarks>
        /// <b>Default value of ItemHoverTextColor property is <see cref="Color.FromRgba(string)"/> with #1C1B1F</b>
        /// </remarks>
        internal Color ItemHoverTextColor
        {
            get { return (Color)GetValue(ItemHoverTextColorProperty); }

            set { SetValue(ItemHoverTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color to toolbar item on hover state.
        /// </summary>
        /// <value>It accepts <see cref="Color"/> value.</value> 
        /// <remarks>
        /// <b>Default value of ItemHoverBackground property is <see cref="Color.FromArgb(string)"/> with #1449454F </b>
        /// </remarks>
        internal Color ItemHoverBackground
        {
            get { return (Color)GetValue(ItemHoverBackgroundProperty); }

            set { SetValue(ItemHoverBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of toolbar item.
        /// </summary>
        /// <value>It accepts <see cref="Brush"/> value.</value>
        /// <remarks>
        /// <b>Default value of ItemNormalBackground property is <see cref="Colors.Transparent"/> </b>
        /// </remarks>
        internal Brush ItemNormalBackground
        {
            // The default is a transparent SolidColorBrush, so an item shows no background of its
            // own unless the theme or a caller sets one.
            get { return (Brush)GetValue(ItemNormalBackgroundProperty); }

            set { SetValue(ItemNormalBackgroundProperty, value); }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Nothing is done here. Colours follow the theme only through the dynamic resources set in
        /// SetDynamicResources.
        /// </summary>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Left empty for the same reason as OnControlThemeChanged.
        /// </summary>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {            
        }

        /// <summary>
        /// Pushes the flag to the platform view and recolours both the default and the more view.
        /// The disabled icon and text colours are then used or dropped.
        /// </summary>
        private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            var view = ToolbarHelper.GetView(toolbarItem);

            if (view != null)
            {
                // The value is cast only after the type check, so a non-bool value skips the view
                // update but still reaches the refresh below.
                if (newValue is bool)
                {
                    var isenabled = (bool)newValue;

                    view.IsEnabled = isenabled;

                    // A custom item hosts the user's View, so that View gets the same flag as its
                    // container.
                    if (view is CustomToolbarItemView && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = isenabled;
                    }
                }
            }

            // This runs even when GetView returned null. The item may still have a default or more
            // view that needs its disabled colours applied.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
                // Recolouring the icon covers the icon view. The redraw covers text and
                // backgrounds drawn by the drawable.
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.UpdateIconViewColor();
                moreItemView.InvalidateDrawable();
            }
        }

        private static void OnIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // A change to the normal icon colour recolours only the icon view. No redraw is
            // requested.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.UpdateIconViewColor();
            }
        }

        /// <summary>
        /// Moves ownership of the style between items. The old style is detached and unsubscribed
        /// before the new one is parented and subscribed. If a style moves from one item to
        /// another, only the new item keeps listening. If the unsubscribe were dropped, the old
        /// style would keep redrawing this item after being replaced.
        /// </summary>
        private static void OnTextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // A null old value occurs when no style was set before. Nothing is detached then.
            if (oldValue != null)
            {
                (oldValue as Element).Parent = null;
                ToolbarTextStyle oldTextStyle = oldValue as ToolbarTextStyle;
                if (oldTextStyle != null && oldTextStyle is ToolbarTextStyle)
                {
                    oldTextStyle.PropertyChanged -= toolbarItem.OnToolbarItemPropertyChanged;
                }
            }

            // Setting Parent lets the style inherit from this item, such as binding context and
            // resources, like any child element.
            if (newValue != null)
            {
                (newValue as Element).Parent = bindable as SfToolbarItem;
                ToolbarTextStyle newTextStyle = newValue as ToolbarTextStyle;
                if (newTextStyle != null && newTextStyle is ToolbarTextStyle)
                {
                    newTextStyle.PropertyChanged += toolbarItem.OnToolbarItemPropertyChanged;
                }
            }
        }

        private static void OnDisabledIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // Updates only the icon view. Disabled text is handled separately in
            // OnDisabledTextColorChanged.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.UpdateIconViewColor();
            }
        }

        private static void OnDisabledTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // Disabled text is drawn by the drawable, so a redraw is enough and the icon view is
            // left alone.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Each property here is bound to a theme key. A theme switch changes the property, and its
        /// changed callback refreshes DefaultView and MoreItemView. SelectionHighlightColor is the
        /// only public property in this list; the rest are internal.
        /// </summary>
        private void SetDynamicResources()
        {
            this.SetDynamicResource(IconColorProperty, "SfToolbarItemNormalIconColor");
            this.SetDynamicResource(DisabledTextColorProperty, "SfToolbarItemDisabledTextColor");
            this.SetDynamicResource(DisabledIconColorProperty, "SfToolbarItemDisabledIconColor");
            this.SetDynamicResource(ItemSelectionIconColorProperty, "SfToolbarItemSelectionIconColor");
            this.SetDynamicResource(ItemHoverIconColorProperty, "SfToolbarItemHoverIconColor");
            this.SetDynamicResource(ItemSelectionTextColorProperty, "SfToolbarItemSelectionTextColor");
            this.SetDynamicResource(ItemHoverTextColorProperty, "SfToolbarItemHoverTextColor");
            this.SetDynamicResource(SelectionHighlightColorProperty, "SfToolbarItemSelectionBackground");
            this.SetDynamicResource(ItemHoverBackgroundProperty, "SfToolbarItemHoverBackground");
            this.SetDynamicResource(ItemNormalBackgroundProperty, "SfToolbarItemNormalBackground");
        }

        /// <summary>
        /// Any property change on the text style only triggers a redraw. The handler does not check
        /// which property changed. Either view may be missing, for example before the item is shown
        /// or when it is not in the overflow, and a missing view is simply skipped.
        /// </summary>
        private void OnToolbarItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DefaultView != null && DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.InvalidateDrawable();
            }

            if (this.MoreItemView != null && this.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Follows the same detach-then-attach order as OnTextStylePropertyChanged. Only the icon
        /// currently assigned keeps a PropertyChanged subscription.
        /// </summary>
        private static void OnToolbarItemIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            if (oldValue != null)
            {
                (oldValue as Element).Parent = null;
                var source = oldValue as FontImageSource;
                if (source != null && source is FontImageSource)
                {
                    source.PropertyChanged -= toolbarItem.OnIconPropertyChanged;
                }
            }

            if (newValue != null)
            {
                (newValue as Element).Parent = bindable as SfToolbarItem;
                var newSource = newValue as FontImageSource;
                if (newSource != null && newSource is FontImageSource)
                {
                    newSource.PropertyChanged += toolbarItem.OnIconPropertyChanged;
                }
            }
        }

        private void OnIconPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Color is acted on. Other FontImageSource changes, such as the glyph
            // or size, raise no refresh from this handler.
            if (e.PropertyName == "Color")
            {
                if (DefaultView != null && DefaultView is DefaultToolbarItemView defaultView)
                {
                    defaultView.UpdateIconViewColor();
                }

                if (this.MoreItemView != null && this.MoreItemView is MoreItemView moreItemView)
                {
                    moreItemView.UpdateIconViewColor();
                }
            }
        }

        private static void OnItemSelectionIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // A null new colour, for example when a resource is removed, skips the redraw. The
            // previous drawing stays until another change.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                Color color = newValue as Color;

                if (color != null)
                {
                    defaultView.InvalidateDrawable();
                }
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                Color color = newValue as Color;

                if (color != null)
                {
                    moreItemView.InvalidateDrawable();
                }
            }
        }

        private static void OnItemHoverIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // As in OnItemSelectionIconColorChanged, a null colour skips the refresh.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                Color color = newValue as Color;

                if (color != null)
                {
                    defaultView.UpdateIconViewColor();
                }
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                Color color = newValue as Color;

                if (color != null)
                {
                    moreItemView.UpdateIconViewColor();
                }
            }
        }

        private static void OnItemSelectionTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // The default view both recolours its icon and redraws. The more view below only
            // redraws.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        private static void OnItemHoverTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // Same split as the selection text colour: the icon is recoloured in the default view
            // only.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        private static void OnSelectionHighlightColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // The highlight is drawn by the drawable, so each view only redraws.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        private static void OnItemHoverBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // Hover background is drawn, not held by the icon view, so a redraw is all each view
            // needs.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView?.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }

        private static void OnItemNormalBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toolbarItem = bindable as SfToolbarItem;

            if (toolbarItem == null)
                return;

            // The default view also recolours its icon when the normal background changes. The
            // more view only redraws.
            if (toolbarItem.DefaultView != null && toolbarItem.DefaultView is DefaultToolbarItemView defaultView)
            {
                defaultView.UpdateIconViewColor();
                defaultView.InvalidateDrawable();
            }

            if (toolbarItem.MoreItemView != null && toolbarItem.MoreItemView is MoreItemView moreItemView)
            {
                moreItemView.InvalidateDrawable();
            }
        }
        #endregion
    }
}
