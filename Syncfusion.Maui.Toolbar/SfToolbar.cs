/*
 * Lays out a toolbar's items and handles items that don't fit. Each entry of Items gets one view,
 * kept in itemViews and mapped back to its item in viewItems. The views sit in SfToolbarLayout
 * inside a scroll view, and both the collection and each item are watched, so views are rebuilt or
 * re-measured as they change. MeasureContent checks whether the items exceed the length left after
 * the back icon. If they do, it either keeps every view in the layout and adds backward and
 * forward buttons, or moves the views that don't fit into moreItems behind a "more" button.
 * ArrangeContent then gives those buttons and the scroll view the same lengths that measure
 * reserved. Taps, pointer actions and button clicks come back through the IToolbar members, which
 * raise the public events, track the selected item, scroll, or open popups.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// <t>SfToolbar</t> shows a bar of items (icons with text, custom views and separators) in a row or a column. Items that
    /// don't fit are reached by scrolling the bar with back and forward buttons, or through the popup of a "more" button.
    /// </summary>
    public class SfToolbar : SfView, IToolbar, IParentThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Items"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(ObservableCollection<BaseToolbarItem>), typeof(SfToolbar), null, BindingMode.TwoWay, null, OnItemsChanged, null, null, (bindable) => new ObservableCollection<BaseToolbarItem>());

        /// <summary>
        /// Identifies the <see cref="Orientation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(ToolbarOrientation), typeof(SfToolbar), ToolbarOrientation.Horizontal, propertyChanged: OnOrientationChanged);

        /// <summary>
        /// Identifies the <see cref="ItemSpacing"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfToolbar), 4d, propertyChanged: OnLayoutPropertyChanged);

        /// <summary>
        /// Identifies the <see cref="DefaultPadding"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DefaultPaddingProperty =
            BindableProperty.Create(nameof(DefaultPadding), typeof(double), typeof(SfToolbar), 8d, propertyChanged: OnLayoutPropertyChanged);

        /// <summary>
        /// Identifies the <see cref="Name"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(nameof(Name), typeof(string), typeof(SfToolbar), string.Empty);

        /// <summary>
        /// Identifies the <see cref="ToolTipSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ToolTipSettingsProperty =
            BindableProperty.Create(nameof(ToolTipSettings), typeof(ToolbarToolTipSettings), typeof(SfToolbar), null, defaultValueCreator: (bindable) => new ToolbarToolTipSettings());

        /// <summary>
        /// Identifies the <see cref="OverflowMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty OverflowModeProperty =
            BindableProperty.Create(nameof(OverflowMode), typeof(ToolbarItemOverflowMode), typeof(SfToolbar), ToolbarItemOverflowMode.NavigationButtons, propertyChanged: OnLayoutPropertyChanged);

        #endregion

        #region Constants

        /// <summary>
        /// Length along the bar reserved for each backward, forward or "more" button; it is also
        /// the width and height each of these buttons requests.
        /// </summary>
        private const double ButtonSize = 40;

        /// <summary>
        /// Length along the bar reserved for the back icon whenever BackIcon is set, in both
        /// measure and arrange.
        /// </summary>
        private const double BackButtonAreaSize = 56;

        #endregion

        #region Fields

        /// <summary>
        /// Views of the items in the order of Items. When some items overflow into the "more"
        /// popup, this holds more views than the layout shows.
        /// </summary>
        private readonly List<View> itemViews = new List<View>();

        /// <summary>
        /// Maps each item view back to its item. GetItem and the overflow split read it, and
        /// UpdateItemViews rebuilds it together with itemViews.
        /// </summary>
        private readonly Dictionary<View, BaseToolbarItem> viewItems = new Dictionary<View, BaseToolbarItem>();

        private readonly Color buttonIconColor = Color.FromArgb("#49454F");

        /// <summary>
        /// The collection the CollectionChanged handler is attached to, kept so the handler can be
        /// detached when Items is replaced or the toolbar is disposed.
        /// </summary>
        private ObservableCollection<BaseToolbarItem>? subscribedItems;

        /// <summary>
        /// Items that didn't fit in the last measure with the "more" button; null when every view
        /// is shown.
        /// </summary>
        private List<BaseToolbarItem>? moreItems;

        /// <summary>
        /// Item selected by the last tap. It is passed to Tapped as the previous item and cleared
        /// when it leaves Items.
        /// </summary>
        private SfToolbarItem? previousSelectedItem;

        private View? backIcon;

        /// <summary>
        /// The tooltip popup, the tooltip and its label are built by the first ShowItemTooltip call
        /// and reused by later ones.
        /// </summary>
        private SfPopup? itemTooltipPopup;

        private SfTooltip? itemTooltip;

        private Label? itemTooltipView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfToolbar"/> class.
        /// </summary>
        public SfToolbar()
        {
            // Theme resources are set up before any child is created.
            ThemeElement.InitializeThemeResources(this, "SfToolbarTheme");
            this.ToolbarLayout = new SfToolbarLayout(this);
            // The scroll view starts out horizontal; OnOrientationChanged switches it for a
            // vertical bar.
            this.ScrollView = new SfInteractiveScrollView { Content = this.ToolbarLayout, Orientation = ScrollOrientation.Horizontal };
            this.ScrollView.ScrollChanged += this.OnScrollViewScrollChanged;
            this.Children.Add(this.ScrollView);
            // Attaches to the collection the Items getter returns at construction, so adding or
            // removing items updates the views. OnItemsChanged moves this subscription when Items
            // is replaced.
            this.SubscribeItems(this.Items);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an item is tapped (or its Enter key pressed); gives the item and the item selected before.
        /// </summary>
        public event EventHandler<ToolbarTappedEventArgs>? Tapped;

        /// <summary>
        /// Occurs when a pointer is pressed, moved, released, enters, hovers or leaves over the items.
        /// </summary>
        public event EventHandler<ToolbarItemTouchInteractionEventArgs>? ItemTouchInteraction;

        /// <summary>
        /// Occurs when an item is long pressed.
        /// </summary>
        public event EventHandler<ToolbarItemLongPressedEventArgs>? ItemLongPressed;

        /// <summary>
        /// Occurs when the bar scrolls; the sender is the scroll view.
        /// </summary>
        public event EventHandler<ScrollChangedEventArgs>? ScrollChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the items of the toolbar.
        /// </summary>
        public ObservableCollection<BaseToolbarItem> Items
        {
            get { return (ObservableCollection<BaseToolbarItem>)this.GetValue(ItemsProperty); }
            set { this.SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the direction the items are laid out in.
        /// </summary>
        public ToolbarOrientation Orientation
        {
            get { return (ToolbarOrientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the space between two items.
        /// </summary>
        public double ItemSpacing
        {
            get { return (double)this.GetValue(ItemSpacingProperty); }
            set { this.SetValue(ItemSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the space before the first item and after the last.
        /// </summary>
        public double DefaultPadding
        {
            get { return (double)this.GetValue(DefaultPaddingProperty); }
            set { this.SetValue(DefaultPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the toolbar.
        /// </summary>
        public string Name
        {
            get { return (string)this.GetValue(NameProperty); }
            set { this.SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the tooltips of the items and of the back icon.
        /// </summary>
        public ToolbarToolTipSettings ToolTipSettings
        {
            get { return (ToolbarToolTipSettings)this.GetValue(ToolTipSettingsProperty); }
            set { this.SetValue(ToolTipSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the items that don't fit are shown.
        /// </summary>
        public ToolbarItemOverflowMode OverflowMode
        {
            get { return (ToolbarItemOverflowMode)this.GetValue(OverflowModeProperty); }
            set { this.SetValue(OverflowModeProperty, value); }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the layout of the item views.
        /// </summary>
        internal SfToolbarLayout ToolbarLayout { get; }

        /// <summary>
        /// Gets the scroll view that holds the layout of the item views.
        /// </summary>
        internal SfInteractiveScrollView ScrollView { get; }

        /// <summary>
        /// Gets or sets the back icon of an overlay toolbar; it is shown at one end of the bar.
        /// </summary>
        internal View? BackIcon
        {
            get
            {
                return this.backIcon;
            }

            set
            {
                // Setting the same view again does nothing, so it isn't removed and re-added.
                if (this.backIcon == value)
                {
                    return;
                }

                // The old icon leaves Children before the new one joins, so at most one back icon
                // is a child.
                if (this.backIcon != null)
                {
                    this.Children.Remove(this.backIcon);
                }

                this.backIcon = value;
                if (value != null)
                {
                    this.Children.Add(value);
                }

                // Measure subtracts BackButtonAreaSize only while a back icon exists, so any
                // change here must re-measure.
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the line beside the back icon.
        /// </summary>
        internal Color DividedLineStroke { get; set; } = Color.FromArgb("#CAC4D0");

        /// <summary>
        /// Gets or sets the thickness of the line beside the back icon.
        /// </summary>
        internal double DividedLineStrokeThickness { get; set; } = 1;

        /// <summary>
        /// Gets the "more" button, while items overflow into its popup.
        /// </summary>
        internal ToolbarIconButton? MoreButton { get; private set; }

        /// <summary>
        /// Gets the backward button, while the bar overflows with navigation buttons.
        /// </summary>
        internal ToolbarIconButton? BackwardButton { get; private set; }

        /// <summary>
        /// Gets the forward button, while the bar overflows with navigation buttons.
        /// </summary>
        internal ToolbarIconButton? ForwardButton { get; private set; }

        /// <summary>
        /// Gets the popup of the "more" button.
        /// </summary>
        internal SfPopup? MoreItemsPopup { get; private set; }

        /// <summary>
        /// Gets the content of the popup of the "more" button.
        /// </summary>
        internal MoreItemsLayout? MoreItemsLayout { get; private set; }

        /// <summary>
        /// Gets the popup that shows the tooltip of an item.
        /// </summary>
        internal SfPopup? ItemTooltipPopup => this.itemTooltipPopup;

        /// <summary>
        /// Gets the tooltip of an item.
        /// </summary>
        internal SfTooltip? ItemTooltip => this.itemTooltip;

        ToolbarOrientation IToolbar.Orientation => this.Orientation;

        /// <summary>
        /// Right to left whenever the inherited arrangement check says not left to right. This
        /// flips the navigation arrows and the side the "more" popup opens on.
        /// </summary>
        bool IToolbar.IsRTL => !this.ShouldArrangeLeftToRight();

        List<BaseToolbarItem>? IToolbar.MoreItems => this.moreItems;

        #endregion

        #region Public Methods

        /// <summary>
        /// Releases the toolbar's items, popups and children.
        /// </summary>
        public override void Dispose()
        {
            // Passing null detaches the collection handler; the scroll handler is removed next, so
            // later scrolls no longer reach the toolbar.
            this.SubscribeItems(null);
            this.ScrollView.ScrollChanged -= this.OnScrollViewScrollChanged;
            this.HideItemTooltip();
            ((IToolbar)this).HideMoreItemPopup();
            base.Dispose();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the item a view of the bar shows.
        /// </summary>
        internal BaseToolbarItem? GetItem(View view)
        {
            // Returns null for views this toolbar didn't make or has already released.
            return this.viewItems.TryGetValue(view, out BaseToolbarItem? item) ? item : null;
        }

        /// <summary>
        /// Acts on a tap of an item: raises <see cref="Tapped"/>, selects the item and opens its overlay toolbar.
        /// </summary>
        internal void OnItemTapped(SfToolbarItem item)
        {
            IToolbar toolbar = this;
            // The previous item is read before it is replaced, so Tapped and the selection update
            // both see the old one.
            SfToolbarItem? previousItem = toolbar.GetPreviousSelectedItem();
            toolbar.InvokeTappedEvent(item, previousItem);
            // Selection changes after the Tapped handlers have run, and only then is the tapped
            // item recorded as the previous one.
            ToolbarHelper.UpdateItemSelection(item, previousItem, this);
            toolbar.UpdatePreviousSelectedItem(item);
            // CreateItemView added the overlay toolbar as a hidden child; a tap makes it visible
            // over the bar.
            if (item.OverlayToolbar != null)
            {
                item.OverlayToolbar.IsVisible = true;
            }
        }

        /// <summary>
        /// Shows the tooltip of an item beside its view.
        /// </summary>
        internal void ShowItemTooltip(SfToolbarItem item)
        {
            // No tooltip is shown for items without text or without a view to anchor it to.
            if (string.IsNullOrEmpty(item.ToolTipText) || item.DefaultView == null)
            {
                return;
            }

            // Each helper takes the current instance, null the first time, and returns the
            // instance to keep.
            this.itemTooltipView = ToolbarHelper.InitializeToolTipView(this.itemTooltipView, this);
            this.itemTooltip = ToolbarHelper.InitializeTooltip(this.itemTooltip, this.itemTooltipView, this);
            this.itemTooltipPopup = ToolbarHelper.InitializePopup(this.itemTooltipPopup, this.itemTooltip, this);
            ToolbarHelper.ShowTooltip(item.ToolTipText, this.itemTooltip, this.itemTooltipPopup, item.DefaultView, this);
        }

        /// <summary>
        /// Hides the tooltip of an item.
        /// </summary>
        internal void HideItemTooltip()
        {
            // Does nothing for parts that haven't been created yet.
            this.itemTooltip?.Hide(false);
            if (this.itemTooltipPopup != null)
            {
                this.itemTooltipPopup.IsOpen = false;
            }
        }

        #endregion

        #region Override Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Measure works on two axes: along the bar (the width when horizontal) and across it.
            bool horizontal = this.Orientation == ToolbarOrientation.Horizontal;
            double along = horizontal ? widthConstraint : heightConstraint;
            double across = horizontal ? heightConstraint : widthConstraint;
            // Example: a width of 300 with a back icon leaves 244 for the items and buttons.
            double available = along - (this.BackIcon != null ? BackButtonAreaSize : 0);
            double total = this.ToolbarLayout.GetTotalLength(this.itemViews, across);
            // Overflow needs a finite length; with an unbounded constraint every item is shown.
            // Example: items totalling 400 against 244 overflow.
            bool overflow = double.IsFinite(available) && total > available && this.itemViews.Count > 0;
            bool showMoreButton = overflow && this.OverflowMode == ToolbarItemOverflowMode.MoreButton;
            // In MoreButton mode the items get the length minus one button: with 244 available
            // they get 204, and the rest go to moreItems. In navigation mode every view stays in
            // the layout and is reached by scrolling.
            this.UpdateShownItems(showMoreButton ? available - ButtonSize : double.PositiveInfinity, across);
            // Buttons are created or removed before the loop below measures them, so it sees only
            // the buttons of this pass.
            this.UpdateButtons(overflow && !showMoreButton, showMoreButton);

            double buttons = 0;
            double thickness = 0;
            // The back icon counts toward the bar's thickness but not toward buttons, because its
            // length was already taken out of available.
            foreach (View button in this.Children.Where(child => child == this.MoreButton || child == this.BackwardButton || child == this.ForwardButton || child == this.BackIcon))
            {
                Size size = button.Measure(horizontal ? BackButtonAreaSize : across, horizontal ? across : BackButtonAreaSize);
                buttons += button != this.BackIcon ? ButtonSize : 0;
                thickness = Math.Max(thickness, horizontal ? size.Height : size.Width);
            }

            // Example: 244 available with backward and forward buttons leaves 244 − 80 = 164 for
            // the scroll view; with the "more" button it leaves 204.
            double scrollLength = double.IsFinite(available) ? Math.Max(0, available - buttons) : double.PositiveInfinity;
            Size scrollSize = horizontal ? this.ScrollView.Measure(scrollLength, across) : this.ScrollView.Measure(across, scrollLength);
            thickness = Math.Max(thickness, horizontal ? scrollSize.Height : scrollSize.Width);
            // Overlay toolbars get the whole constraint, since they are arranged over the full
            // bounds.
            foreach (SfOverlayToolbar overlay in this.Children.OfType<SfOverlayToolbar>())
            {
                overlay.Measure(widthConstraint, heightConstraint);
            }

            // A finite constraint is filled completely; an unbounded one gets the items' total
            // plus the back icon area.
            double length = double.IsFinite(along) ? along : total + (this.BackIcon != null ? BackButtonAreaSize : 0);
            return horizontal ? new Size(length, thickness) : new Size(thickness, length);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            // Arrange reserves the same lengths as measure by narrowing a start..end range along
            // the bar.
            bool horizontal = this.Orientation == ToolbarOrientation.Horizontal;
            double start = 0;
            double end = horizontal ? bounds.Width : bounds.Height;
            if (this.BackIcon != null)
            {
                // Only an overlay toolbar can put its back icon at the end; any other toolbar puts
                // it at the start.
                bool atEnd = this is SfOverlayToolbar overlayToolbar && overlayToolbar.BackIconAlignment == OverlayToolbarBackIconPosition.End;
                this.BackIcon.Arrange(this.GetSlot(bounds, atEnd ? end - BackButtonAreaSize : start, BackButtonAreaSize));
                start += atEnd ? 0 : BackButtonAreaSize;
                end -= atEnd ? BackButtonAreaSize : 0;
            }

            // Example: width 300, back icon at the start and navigation buttons shown gives icon
            // 0–56, backward 56–96, forward 260–300 and scroll view 96–260.
            if (this.BackwardButton != null && this.ForwardButton != null)
            {
                this.BackwardButton.Arrange(this.GetSlot(bounds, start, ButtonSize));
                this.ForwardButton.Arrange(this.GetSlot(bounds, end - ButtonSize, ButtonSize));
                start += ButtonSize;
                end -= ButtonSize;
            }

            // The "more" button takes the last 40 before the end. UpdateButtons never creates it
            // together with the navigation buttons.
            if (this.MoreButton != null)
            {
                this.MoreButton.Arrange(this.GetSlot(bounds, end - ButtonSize, ButtonSize));
                end -= ButtonSize;
            }

            // Math.Max keeps the length from going negative when the buttons need more than the
            // bounds.
            this.ScrollView.Arrange(this.GetSlot(bounds, start, Math.Max(0, end - start)));
            foreach (SfOverlayToolbar overlay in this.Children.OfType<SfOverlayToolbar>())
            {
                overlay.Arrange(bounds);
            }

            // Whether the buttons are enabled depends on the arranged size of the scroll view, so
            // this runs after arranging.
            this.UpdateNavigationButtons();
            return bounds.Size;
        }

        #endregion

        #region Interface Implementations

        SfToolbarItem? IToolbar.GetPreviousSelectedItem()
        {
            return this.previousSelectedItem;
        }

        void IToolbar.UpdatePreviousSelectedItem(SfToolbarItem item)
        {
            this.previousSelectedItem = item;
        }

        void IToolbar.InvokeTappedEvent(SfToolbarItem item, SfToolbarItem? previousItem)
        {
            this.Tapped?.Invoke(this, new ToolbarTappedEventArgs(item, previousItem));
        }

        void IToolbar.InvokeTouchEvent(SfToolbarItem? item, PointerActions action)
        {
            // Any action other than the five listed, such as a cancelled press, is reported as
            // Exited.
            ToolbarItemPointerActions pointerAction = action switch
            {
                PointerActions.Pressed => ToolbarItemPointerActions.Pressed,
                PointerActions.Moved => ToolbarItemPointerActions.Moved,
                PointerActions.Released => ToolbarItemPointerActions.Released,
                PointerActions.Entered => ToolbarItemPointerActions.Entered,
                PointerActions.Hover => ToolbarItemPointerActions.Hover,
                _ => ToolbarItemPointerActions.Exited,
            };
            this.ItemTouchInteraction?.Invoke(this, new ToolbarItemTouchInteractionEventArgs(item, pointerAction));
        }

        void IToolbar.InvokeLongPressEvent(SfToolbarItem item)
        {
            this.ItemLongPressed?.Invoke(this, new ToolbarItemLongPressedEventArgs(item));
        }

        void IToolbar.HideMoreItemPopup()
        {
            if (this.MoreItemsPopup != null)
            {
                this.MoreItemsPopup.IsOpen = false;
            }
        }

        void IToolbar.MoreButtonOnEnterClick()
        {
            // Does nothing unless the last measure left items over and the "more" button exists.
            if (this.moreItems == null || this.MoreButton == null)
            {
                return;
            }

            // The layout is built once; each later open refreshes it with the current moreItems.
            if (this.MoreItemsLayout == null)
            {
                this.MoreItemsLayout = new MoreItemsLayout(this);
            }
            else
            {
                this.MoreItemsLayout.UpdateMoreItemLayout(this.moreItems);
            }

            this.MoreItemsPopup ??= new SfPopup();
            this.MoreItemsPopup.Content = this.MoreItemsLayout;
            // An unbounded measure gives the popup's natural size, which is used to place it.
            Size size = this.MoreItemsLayout.Measure(double.PositiveInfinity, double.PositiveInfinity);
            Rect button = ToolbarHelper.GetBoundsInWindow(this.MoreButton);
            bool isRTL = ((IToolbar)this).IsRTL;
            if (this.Orientation == ToolbarOrientation.Horizontal)
            {
                // On a horizontal bar the popup opens below the button, with its right edge on the
                // button's right edge (its left edge on the button's left when right to left).
                // Example: button right 300, bottom 48 and popup width 120 give x 180, y 48.
                this.MoreItemsPopup.Show(isRTL ? button.Left : button.Right - size.Width, button.Bottom);
            }
            else
            {
                // On a vertical bar the popup opens beside the button, to its right (to its left
                // when right to left), with its bottom on the button's bottom.
                this.MoreItemsPopup.Show(isRTL ? button.Left - size.Width : button.Right, button.Bottom - size.Height);
            }
        }

        void IToolbar.BackwardButtonOnEnterClick()
        {
            // Brings the last item hidden before the visible part to the end of the bar.
            double offset = this.GetScrollOffset();
            double viewport = this.Orientation == ToolbarOrientation.Horizontal ? this.ScrollView.Width : this.ScrollView.Height;
            // Keeps the items that start before the offset, with 0.5 of tolerance; the last one by
            // start is the nearest hidden item.
            var slot = this.ToolbarLayout.GetItemSlots().Where(slot => slot.Start < offset - 0.5).OrderBy(slot => slot.Start).LastOrDefault();
            double end = slot.Start + slot.Length;
            // Example: offset 200, viewport 150, slots starting at 0, 84 and 168, the last ending
            // at 248. It picks 168, and 248 − 150 = 98 < 199.5, so it scrolls to 98 and the item
            // ends at the viewport's end. An item longer than the viewport is scrolled to its
            // start instead. When no slot is found (no view), it scrolls to 0.
            this.ScrollToOffset(slot.View == null ? 0 : end - viewport < offset - 0.5 ? end - viewport : slot.Start);
        }

        void IToolbar.ForwardButtonOnEnterClick()
        {
            // Brings the first item hidden after the visible part to the start of the bar.
            double offset = this.GetScrollOffset();
            double viewport = this.Orientation == ToolbarOrientation.Horizontal ? this.ScrollView.Width : this.ScrollView.Height;
            // Keeps the items that end past the viewport's end; the first one by start is the
            // nearest.
            var slot = this.ToolbarLayout.GetItemSlots().Where(slot => slot.Start + slot.Length > offset + viewport + 0.5).OrderBy(slot => slot.Start).FirstOrDefault();
            // Example: offset 0, viewport 150, slots 0–80, 84–164 and 168–248. The ends past 150.5
            // are 164 and 248, and the first of those starts at 84, so it scrolls to 84. An item
            // that started before the offset is scrolled so its end meets the viewport's end. When
            // no slot is found, it moves one whole viewport.
            this.ScrollToOffset(slot.View == null ? offset + viewport : slot.Start > offset + 0.5 ? slot.Start : slot.Start + slot.Length - viewport);
        }

        void IToolbar.OverlayButtonOnEnterClick()
        {
            if (this is SfOverlayToolbar overlayToolbar)
            {
                // The overlay toolbar is hidden again, reversing OnItemTapped showing it.
                overlayToolbar.UpdatePopup(false);
                overlayToolbar.IsVisible = false;
            }
        }

        ResourceDictionary IParentThemeElement.GetThemeDictionary()
        {
            // A new dictionary is created on each call.
            return new SfToolbarTheme();
        }

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Property Changed

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfToolbar toolbar)
            {
                // Moves the handler from the old collection to the new one before the views are
                // rebuilt.
                toolbar.SubscribeItems(newValue as ObservableCollection<BaseToolbarItem>);
                // Views of items that are in both collections are kept.
                toolbar.UpdateItemViews(false);
            }
        }

        private static void OnOrientationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfToolbar toolbar)
            {
                toolbar.ScrollView.Orientation = toolbar.Orientation == ToolbarOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
                // Buttons are dropped because their arrows depend on the orientation, and
                // UpdateButtons only creates a button that is missing; the next measure makes new
                // ones.
                toolbar.RemoveButtons();
                // Every view is rebuilt for the new orientation.
                toolbar.UpdateItemViews(true);
            }
        }

        private static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfToolbar toolbar)
            {
                // Spacing, padding and overflow mode only affect measure, so re-measuring is
                // enough.
                toolbar.InvalidateMeasure();
            }
        }

        #endregion

        #region Private Methods

        private void SubscribeItems(ObservableCollection<BaseToolbarItem>? items)
        {
            // The old collection is detached first so it stops triggering updates. Null, as
            // Dispose passes, only detaches.
            if (this.subscribedItems != null)
            {
                this.subscribedItems.CollectionChanged -= this.OnItemsCollectionChanged;
            }

            this.subscribedItems = items;
            if (items != null)
            {
                items.CollectionChanged += this.OnItemsCollectionChanged;
            }
        }

        private void OnItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Every change, whether add, remove, move or reset, rebuilds the list; views of items
            // still present are kept.
            this.UpdateItemViews(false);
        }

        private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Changes of items whose view has been released are ignored.
            if (sender is not BaseToolbarItem item || item.DefaultView == null)
            {
                return;
            }

            // These properties decide which view class is created or what it holds, so the view is
            // released and replaced. Releasing clears DefaultView, so UpdateItemViews won't keep
            // the old view.
            if (e.PropertyName == nameof(SfToolbarItem.View) || e.PropertyName == nameof(SfToolbarItem.Icon) || e.PropertyName == nameof(SfToolbarItem.IconSize) || e.PropertyName == nameof(SfToolbarItem.OverlayToolbar))
            {
                this.ReleaseItemView(item, item.DefaultView);
                this.UpdateItemViews(false);
            }
            else if (e.PropertyName == nameof(SfToolbarItem.TextPosition) && item.DefaultView is DefaultToolbarItemView view)
            {
                // A new text position rearranges the existing view in place.
                view.UpdateTextAndIconPosition();
                this.InvalidateMeasure();
            }
            else if (e.PropertyName == nameof(BaseToolbarItem.Alignment) || e.PropertyName == nameof(SfToolbarItem.Size) || e.PropertyName == nameof(SfToolbarItem.Text))
            {
                // Alignment, size and text change only the measurements; alignment also changes
                // the order of the overflow split.
                item.DefaultView.InvalidateMeasure();
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Makes the item views match the items: keeps the views of items still there, creates the missing ones.
        /// </summary>
        private void UpdateItemViews(bool recreate)
        {
            // A null Items is treated as empty.
            List<BaseToolbarItem> items = this.Items?.ToList() ?? new List<BaseToolbarItem>();
            var kept = new Dictionary<BaseToolbarItem, View>();
            foreach (KeyValuePair<View, BaseToolbarItem> pair in this.viewItems)
            {
                // A view is kept only when its item is still in Items and still points to that
                // view. With recreate, as on an orientation change, every view is released.
                if (!recreate && items.Contains(pair.Value) && pair.Value.DefaultView == pair.Key)
                {
                    kept[pair.Value] = pair.Key;
                }
                else
                {
                    this.ReleaseItemView(pair.Value, pair.Key);
                }
            }

            // Both lists are rebuilt in the order of Items.
            this.viewItems.Clear();
            this.itemViews.Clear();
            foreach (BaseToolbarItem item in items)
            {
                View? view = kept.TryGetValue(item, out View? existing) ? existing : this.CreateItemView(item);
                // Null views, for item types that have no view, are skipped, and a kept view is
                // listed once even if its item appears twice.
                if (view != null && !this.viewItems.ContainsKey(view))
                {
                    this.itemViews.Add(view);
                    this.viewItems[view] = item;
                }
            }

            // A removed selected item stops being the previous one, so the next Tapped gets null.
            if (this.previousSelectedItem != null && !items.Contains(this.previousSelectedItem))
            {
                this.previousSelectedItem = null;
            }
            else if (this.previousSelectedItem?.DefaultView is DefaultToolbarItemView selectedView && !selectedView.IsSelected)
            {
                // A newly created view of the still-selected item doesn't show the selection yet,
                // so its selection and icon colour are updated.
                selectedView.UpdateSelection();
                selectedView.UpdateIconViewColor();
            }

            // All views go into the layout until the next measure decides whether they overflow.
            this.UpdateShownItems(double.PositiveInfinity, double.PositiveInfinity);
            this.InvalidateMeasure();
        }

        private View? CreateItemView(BaseToolbarItem item)
        {
            // A custom view when the item has its own View, the default view otherwise, and a
            // separator view for separators. Any other item type gets null and no view.
            View? view = item switch
            {
                SfToolbarItem toolbarItem when toolbarItem.View != null => new CustomToolbarItemView(toolbarItem, this),
                SfToolbarItem toolbarItem => new DefaultToolbarItemView(toolbarItem, this),
                SeparatorToolbarItem separatorItem => new SeparatorView(separatorItem, this, true),
                _ => null,
            };
            // The item records its view so ReleaseItemView and UpdateItemViews can check that the
            // view is still its own.
            item.DefaultView = view;
            item.PropertyChanged += this.OnItemPropertyChanged;
            // The overlay toolbar joins Children once, hidden; measure and arrange give it the
            // full bounds.
            if (item is SfToolbarItem { OverlayToolbar: { } overlayToolbar } && !this.Children.Contains(overlayToolbar))
            {
                overlayToolbar.IsVisible = false;
                this.Children.Add(overlayToolbar);
            }

            return view;
        }

        private void ReleaseItemView(BaseToolbarItem item, View view)
        {
            // The handler is detached so a released item no longer rebuilds this toolbar.
            item.PropertyChanged -= this.OnItemPropertyChanged;
            if (view is CustomToolbarItemView customView)
            {
                // Clearing Content detaches the item's own view from the wrapper, so a new wrapper
                // can hold it.
                customView.Content = null;
            }

            // DefaultView is cleared only if it is still this view, so a newer view isn't lost.
            if (item.DefaultView == view)
            {
                item.DefaultView = null;
            }

            // The overlay toolbar leaves Children together with its item.
            if (item is SfToolbarItem { OverlayToolbar: { } overlayToolbar })
            {
                this.Children.Remove(overlayToolbar);
            }
        }

        /// <summary>
        /// Puts in the layout the item views that fit the length; the others go to the "more" items.
        /// </summary>
        private void UpdateShownItems(double length, double across)
        {
            List<View> shown = this.itemViews;
            // Stays null when the length is unbounded, since then every view is shown.
            this.moreItems = null;
            if (double.IsFinite(length))
            {
                bool horizontal = this.Orientation == ToolbarOrientation.Horizontal;
                // The padding at both ends counts first.
                double used = 2 * this.DefaultPadding;
                shown = new List<View>();
                this.moreItems = new List<BaseToolbarItem>();
                // Views are tried Start first, then Center, then End. OrderBy is stable, so views
                // with the same alignment keep their order in Items.
                foreach (View view in this.itemViews.OrderBy(view => (int)(this.GetItem(view)?.Alignment ?? ToolbarItemAlignment.Center)))
                {
                    Size size = this.ToolbarLayout.MeasureItem(view, across);
                    double next = used + (horizontal ? size.Width : size.Height) + (shown.Count > 0 ? this.ItemSpacing : 0);
                    // Once one view fails, every later view goes to moreItems even if it is
                    // smaller, so the shown views form one run in that order. Example: padding 8,
                    // spacing 4, length 204 and three views 80 wide: 16 → 96 → 180, then 264 > 204
                    // puts the third in moreItems.
                    if (this.moreItems.Count == 0 && next <= length)
                    {
                        shown.Add(view);
                        used = next;
                    }
                    else
                    {
                        this.moreItems.Add(this.viewItems[view]);
                    }
                }
            }

            // The layout's children are replaced only when the list differs, so an unchanged
            // measure doesn't re-add views.
            if (!this.ToolbarLayout.Children.SequenceEqual(shown))
            {
                this.ToolbarLayout.Children.Clear();
                foreach (View view in shown)
                {
                    this.ToolbarLayout.Children.Add(view);
                }
            }
        }

        private void UpdateButtons(bool showNavigationButtons, bool showMoreButton)
        {
            bool horizontal = this.Orientation == ToolbarOrientation.Horizontal;
            bool isRTL = ((IToolbar)this).IsRTL;
            if (showNavigationButtons)
            {
                // Each button is created once, by ??=. Its arrow follows the orientation and, on a
                // horizontal bar, swaps sides when right to left.
                this.BackwardButton ??= this.CreateButton(horizontal ? (isRTL ? SfIcon.ArrowRight : SfIcon.ArrowLeft) : SfIcon.ArrowUp, "BackwardButton");
                this.ForwardButton ??= this.CreateButton(horizontal ? (isRTL ? SfIcon.ArrowLeft : SfIcon.ArrowRight) : SfIcon.ArrowDown, "ForwardButton");
            }
            else
            {
                this.BackwardButton = this.RemoveButton(this.BackwardButton);
                this.ForwardButton = this.RemoveButton(this.ForwardButton);
            }

            if (showMoreButton)
            {
                this.MoreButton ??= this.CreateButton(SfIcon.More, "MoreItems");
            }
            else
            {
                // Removing the "more" button also closes its popup.
                this.MoreButton = this.RemoveButton(this.MoreButton);
                ((IToolbar)this).HideMoreItemPopup();
            }
        }

        private ToolbarIconButton CreateButton(SfIcon icon, string name)
        {
            // Each button draws its icon at size 24 in buttonIconColor.
            var iconView = new SfIconView(icon, new TextStyle { TextColor = this.buttonIconColor, FontSize = 24 }, string.Empty, this.buttonIconColor, this.buttonIconColor, false, false, null, false, null, null);
            var button = new ToolbarIconButton(iconView, name, this)
            {
                WidthRequest = ButtonSize,
                HeightRequest = ButtonSize,
            };
            // Clicks go to OnButtonClicked, which tells the buttons apart by reference.
            button.Clicked += this.OnButtonClicked;
            this.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Returns null so callers can clear the property in the same assignment.
        /// </summary>
        private ToolbarIconButton? RemoveButton(ToolbarIconButton? button)
        {
            if (button != null)
            {
                button.Clicked -= this.OnButtonClicked;
                this.Children.Remove(button);
            }

            return null;
        }

        private void RemoveButtons()
        {
            this.BackwardButton = this.RemoveButton(this.BackwardButton);
            this.ForwardButton = this.RemoveButton(this.ForwardButton);
            this.MoreButton = this.RemoveButton(this.MoreButton);
        }

        private void OnButtonClicked(object? sender, EventArgs e)
        {
            IToolbar toolbar = this;
            if (sender == this.MoreButton)
            {
                toolbar.MoreButtonOnEnterClick();
            }
            else if (sender == this.BackwardButton)
            {
                toolbar.BackwardButtonOnEnterClick();
            }
            else if (sender == this.ForwardButton)
            {
                toolbar.ForwardButtonOnEnterClick();
            }
        }

        /// <summary>
        /// The slot spans start..start+length along the bar and the full thickness across it.
        /// </summary>
        private Rect GetSlot(Rect bounds, double start, double length)
        {
            return this.Orientation == ToolbarOrientation.Horizontal ? new Rect(start, 0, length, bounds.Height) : new Rect(0, start, bounds.Width, length);
        }

        private double GetScrollOffset()
        {
            return this.Orientation == ToolbarOrientation.Horizontal ? this.ScrollView.ScrollX : this.ScrollView.ScrollY;
        }

        private void ScrollToOffset(double offset)
        {
            if (this.Orientation == ToolbarOrientation.Horizontal)
            {
                this.ScrollView.ScrollTo(offset, 0, true);
            }
            else
            {
                this.ScrollView.ScrollTo(0, offset, true);
            }
        }

        private void UpdateNavigationButtons()
        {
            if (this.BackwardButton == null || this.ForwardButton == null)
            {
                return;
            }

            bool horizontal = this.Orientation == ToolbarOrientation.Horizontal;
            double offset = this.GetScrollOffset();
            // The largest offset is the content length minus the viewport; for example, content
            // 500 and viewport 164 give 336.
            double maximum = horizontal ? this.ToolbarLayout.GetContentSize().Width - this.ScrollView.Width : this.ToolbarLayout.GetContentSize().Height - this.ScrollView.Height;
            // Backward is enabled once the bar has scrolled away from its start; forward stays
            // enabled until the offset is within 0.5 of the end.
            this.BackwardButton.IsEnabled = offset > 0;
            this.ForwardButton.IsEnabled = offset < maximum - 0.5;
        }

        private void OnScrollViewScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            // The tooltip is hidden because its item moves with the scroll. The buttons are
            // refreshed, and the event is raised with the scroll view as its sender.
            this.HideItemTooltip();
            this.UpdateNavigationButtons();
            this.ScrollChanged?.Invoke(sender, e);
        }

        #endregion
    }
}
