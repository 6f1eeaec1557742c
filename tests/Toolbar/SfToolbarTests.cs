/*
 * Tests drive SfToolbar the way a host app does. Each test builds items and a bar with the shared
 * helpers, shows the bar through Host at a given size, and then feeds input straight into the
 * listeners the control registers (tap, touch, long press and keyboard). It then asserts on layout
 * bounds, raised events, item view state and recorded canvas calls. Whenever a property or the
 * collection changes after Show, Host.Run is called before bounds or children are read again.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;

namespace Tests;

/// <summary>The jobs of SfToolbar, through the control as a host app uses it.</summary>
public class SfToolbarTests
{
    /// <summary>
    /// The glyph is the first letter of the name, so each icon Label shows one character, and Text
    /// and Name are both set to the name.
    /// </summary>
    private static SfToolbarItem Item(string name, ToolbarItemAlignment alignment = ToolbarItemAlignment.Start) =>
        new SfToolbarItem { Name = name, Text = name, Icon = new FontImageSource { Glyph = name.Substring(0, 1) }, Alignment = alignment };

    /// <summary>
    /// The 8 padding and 4 spacing set here are what every expected Rect below is worked out from.
    /// </summary>
    private static SfToolbar Bar(params BaseToolbarItem[] items) =>
        new SfToolbar { Items = new ObservableCollection<BaseToolbarItem>(items), ItemSpacing = 4, DefaultPadding = 8, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start };

    /// <summary>
    /// The cast succeeds only for items that use the built-in view. It throws for separators and
    /// for items given a custom View.
    /// </summary>
    private static DefaultToolbarItemView View(SfToolbarItem item) => (DefaultToolbarItemView)item.DefaultView!;

    /// <summary>
    /// Single() requires exactly one Label child in the default view, the one holding the icon
    /// glyph.
    /// </summary>
    private static Label Icon(SfToolbarItem item) => View(item).Children.OfType<Label>().Single();

    /// <summary>
    /// Points are given in ToolbarLayout coordinates, which is why callers pass an item's
    /// DefaultView.Bounds.Center. Single() fails if the layout ever registers more than one tap
    /// listener.
    /// </summary>
    private static void Tap(SfToolbar toolbar, Point point) => toolbar.ToolbarLayout.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(point, 1));

    /// <summary>
    /// Every touch is reported as a mouse pointer with id 1, so hover and enter/exit actions are
    /// meaningful.
    /// </summary>
    private static void Touch(SfToolbar toolbar, PointerActions action, Point point) =>
        toolbar.ToolbarLayout.GetListeners<ITouchListener>().Single().OnTouch(new PointerEventArgs(1, action, PointerDeviceType.Mouse, point));

    /// <summary>
    /// Keys go to the view's own keyboard listener, not to the toolbar, so each focusable view must
    /// register exactly one.
    /// </summary>
    private static void Key(View view, KeyboardKey key) => view.GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key));

    [Fact]
    public void ShowsItemsInARowOrAColumnBySpacingPaddingAndAlignment()
    {
        // Bounds, traced with padding 8 and spacing 4 on a 400-wide bar: Cut starts at 8 and the
        // separator at 8+40+4=52, inset 4 from the 40 height. Paste, aligned End, sits at
        // 400-8-40=352. The custom item, whose Alignment is left at its default, lands at
        // (400-24)/2=188.
        var separator = new SeparatorToolbarItem { Alignment = ToolbarItemAlignment.Start };
        var custom = new SfToolbarItem { Name = "Swatch", View = new Ellipse { WidthRequest = 24, HeightRequest = 24 } };
        SfToolbarItem first = Item("Cut"), end = Item("Paste", ToolbarItemAlignment.End);
        SfToolbar toolbar = Bar(first, separator, custom, end);
        Host.Show(toolbar, 400, 300);
        Assert.Equal(new Rect(8, 0, 40, 40), first.DefaultView!.Bounds);
        Assert.Equal(new Rect(52, 4, 1, 32), separator.DefaultView!.Bounds);
        Assert.Equal(new Rect(188, 0, 24, 40), custom.DefaultView!.Bounds);
        Assert.Equal(new Rect(352, 0, 40, 40), end.DefaultView!.Bounds);
        // The 24×24 ellipse keeps its requested size even though its slot is the full 40 high.
        Assert.Equal(new Size(24, 24), custom.View.Bounds.Size);
        Assert.Equal(new Size(400, 40), toolbar.Bounds.Size);

        // In vertical orientation the axes swap. With spacing 10 the separator is at y 8+40+10=58,
        // and the End item is at 300-8-40=252.
        toolbar.Orientation = ToolbarOrientation.Vertical;
        toolbar.ItemSpacing = 10;
        Host.Run();
        Assert.Equal(new Rect(0, 8, 40, 40), first.DefaultView!.Bounds);
        Assert.Equal(new Rect(4, 58, 32, 1), separator.DefaultView!.Bounds);
        Assert.Equal(new Rect(0, 252, 40, 40), end.DefaultView!.Bounds);
        Assert.Equal(new Size(40, 300), toolbar.Bounds.Size);
    }

    [Fact]
    public void TappingAnItemRaisesTappedAndMovesTheSelection()
    {
        SfToolbarItem cut = Item("Cut"), copy = Item("Copy");
        cut.SelectionHighlightColor = Colors.Orange;
        SfToolbar toolbar = Bar(cut, copy);
        var taps = new List<string>();
        // PreviousToolbarItem is null on the first tap, which gives "Cut<-" with nothing after the
        // arrow.
        toolbar.Tapped += (s, e) => taps.Add($"{e.NewToolbarItem!.Name}<-{e.PreviousToolbarItem?.Name}");
        Host.Show(toolbar);
        Tap(toolbar, cut.DefaultView!.Bounds.Center);
        Tap(toolbar, copy.DefaultView!.Bounds.Center);
        // (300,20) is past both items, so no Tapped event is added and the selection stays on
        // Copy.
        Tap(toolbar, new Point(300, 20));
        Assert.Equal(new[] { "Cut<-", "Copy<-Cut" }, taps);
        Assert.False(View(cut).IsSelected);
        Assert.True(View(copy).IsSelected);

        // Cut is selected again so that its first filled rounded rectangle uses the item's own
        // SelectionHighlightColor, set to orange above.
        Tap(toolbar, cut.DefaultView!.Bounds.Center);
        var (canvas, recorder) = RecordingCanvas.Create();
        View(cut).Draw(canvas, new RectF(0, 0, 40, 40));
        Assert.Equal(Colors.Orange, recorder.Calls.First(call => call.Name == "FillRoundedRectangle").Fill);
    }

    [Fact]
    public void ItemsTakeTheirNormalHoverAndSelectionColoursFromTheTheme()
    {
        var theme = new SfToolbarTheme();
        SfToolbarItem cut = Item("Cut"), copy = Item("Copy");
        SfToolbar toolbar = Bar(cut, copy);
        Host.Show(toolbar);
        // None of these colours are assigned by the test. Once the bar is shown, IsSet proves that
        // the theme has filled them in.
        Assert.True(cut.IsSet(SfToolbarItem.IconColorProperty) && cut.IsSet(SfToolbarItem.ItemHoverIconColorProperty) && cut.IsSet(SfToolbarItem.SelectionHighlightColorProperty));
        Assert.Equal(theme["SfToolbarItemNormalIconColor"], Icon(cut).TextColor);
        Touch(toolbar, PointerActions.Hover, copy.DefaultView!.Bounds.Center);
        Assert.Equal(theme["SfToolbarItemHoverIconColor"], Icon(copy).TextColor);
        Tap(toolbar, cut.DefaultView!.Bounds.Center);
        var (canvas, recorder) = RecordingCanvas.Create();
        View(cut).Draw(canvas, new RectF(0, 0, 40, 40));
        Assert.Equal(theme["SfToolbarItemSelectionBackground"], recorder.Calls.First(call => call.Name == "FillRoundedRectangle").Fill);
    }

    [Fact]
    public void PointerInputRaisesItemTouchInteractionAndHoversTheItem()
    {
        SfToolbarItem cut = Item("Cut"), copy = Item("Copy");
        SfToolbar toolbar = Bar(cut, copy);
        var actions = new List<string>();
        toolbar.ItemTouchInteraction += (s, e) => actions.Add($"{(int)e.PointerActions}:{e.ToolbarItem?.Name}");
        Host.Show(toolbar);
        // The expected log encodes each PointerActions value as an int: Entered 3, Hover 5,
        // Pressed 0, Moved 1, Released 2, Exited 4. Actions that land away from any item carry a
        // null item, logged as an empty name.
        Touch(toolbar, PointerActions.Entered, cut.DefaultView!.Bounds.Center);
        // Hovering Copy moves the hover away from Cut. Only one item is hovered at a time, and it
        // shows its hover icon colour and the Hover effect.
        Touch(toolbar, PointerActions.Hover, copy.DefaultView!.Bounds.Center);
        Assert.False(View(cut).IsHovered);
        Assert.True(View(copy).IsHovered);
        Assert.Equal(copy.ItemHoverIconColor, Icon(copy).TextColor);
        Assert.Equal(SfEffects.Hover, View(copy).EffectsView.AppliedEffects);
        Touch(toolbar, PointerActions.Pressed, copy.DefaultView!.Bounds.Center);
        Touch(toolbar, PointerActions.Moved, new Point(300, 20));
        Touch(toolbar, PointerActions.Released, new Point(300, 20));
        Touch(toolbar, PointerActions.Exited, new Point(300, 20));
        Assert.False(View(copy).IsHovered);
        Assert.Equal(copy.IconColor, Icon(copy).TextColor);
        Assert.Equal(new[] { "3:Cut", "5:Copy", "0:Copy", "1:", "2:", "4:" }, actions);
        // Each ToolbarItemPointerActions member paired here is expected to equal its counterpart,
        // for example Down with Pressed and Over with Hover.
        Assert.Equal(new[] { ToolbarItemPointerActions.Down, ToolbarItemPointerActions.Move, ToolbarItemPointerActions.PointerReleased, ToolbarItemPointerActions.Enter, ToolbarItemPointerActions.Exit, ToolbarItemPointerActions.Over },
            new[] { ToolbarItemPointerActions.Pressed, ToolbarItemPointerActions.Moved, ToolbarItemPointerActions.Released, ToolbarItemPointerActions.Entered, ToolbarItemPointerActions.Exited, ToolbarItemPointerActions.Hover });
    }

    [Fact]
    public void LongPressingAnItemRaisesItemLongPressed()
    {
        SfToolbarItem cut = Item("Cut");
        SfToolbar toolbar = Bar(cut);
        SfToolbarItem? pressed = null;
        toolbar.ItemLongPressed += (s, e) => pressed = e.ToolbarItem;
        Host.Show(toolbar);
        // The long-press point is in ToolbarLayout coordinates, just as it is for Tap.
        toolbar.ToolbarLayout.GetListeners<ILongPressGestureListener>().Single().OnLongPress(new LongPressEventArgs(cut.DefaultView!.Bounds.Center));
        Assert.Same(cut, pressed);
    }

    [Fact]
    public void ItemsThatDoNotFitGoIntoTheMoreButtonsPopup()
    {
        // D is End-aligned but placed fourth, which exposes the order the popup uses.
        var items = new[] { Item("A"), Item("B"), Item("C"), Item("D", ToolbarItemAlignment.End), Item("E") };
        SfToolbar toolbar = Bar(items);
        toolbar.OverflowMode = ToolbarItemOverflowMode.MoreButton;
        SfToolbarItem? tapped = null;
        toolbar.Tapped += (s, e) => tapped = e.NewToolbarItem;
        // At width 150 only A and B stay in the bar: B ends at 8+40+4+40=92, and C would end at
        // 136, past the More button's left edge at 150-40=110.
        Host.Show(toolbar, 150, 300);
        Assert.Equal(new[] { items[0].DefaultView!, items[1].DefaultView! }, toolbar.ToolbarLayout.Children);
        Assert.Equal(new Rect(110, 0, 40, 40), toolbar.MoreButton!.Bounds);

        // The point (20,20) is in the More button's own coordinates.
        toolbar.MoreButton.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(20, 20), 1));
        Assert.True(toolbar.MoreItemsPopup!.IsOpen);
        // The popup opens below the 40-high bar and lines up its right edge with the bar's right
        // edge, so x is 150-188=-38. Its height of 120 is three rows of 40.
        Assert.Equal(new Rect(150 - 188, 40, 188, 120), toolbar.MoreItemsPopup.Bounds);
        // Start-aligned items come first and End-aligned items after them, so the order is C, E,
        // D.
        Assert.Equal(new[] { "C", "E", "D" }, toolbar.MoreItemsLayout!.Children.Select(view => items.Single(item => item.MoreItemView == view).Name));

        ((ITapGestureListener)toolbar.MoreItemsLayout).OnTap(new TapEventArgs(items[4].MoreItemView!.Bounds.Center, 1));
        Assert.Same(items[4], tapped);
        Assert.True(View(items[4]).IsSelected);
        Assert.False(toolbar.MoreItemsPopup.IsOpen);

        // Widening the window and invalidating the measure lets all five items fit, and the More
        // button is then removed entirely.
        toolbar.Window!.Width = 400;
        toolbar.InvalidateMeasure();
        Host.Run();
        Assert.Null(toolbar.MoreButton);
        Assert.Equal(5, toolbar.ToolbarLayout.Children.Count);
    }

    [Fact]
    public void NavigationButtonsScrollTheBarAndRaiseScrollChanged()
    {
        var items = Enumerable.Range(0, 6).Select(index => Item($"I{index}")).ToArray();
        SfToolbar toolbar = Bar(items);
        var scrolls = new List<double>();
        // -1 is recorded whenever the sender's ScrollX disagrees with the event's ScrollX, so the
        // list also checks that the two agree.
        toolbar.ScrollChanged += (s, e) => scrolls.Add(((SfInteractiveScrollView)s!).ScrollX == e.ScrollX ? e.ScrollX : -1);
        Host.Show(toolbar, 200, 300);
        // With six items at 200 wide, the backward and forward buttons take 40 at each end, which
        // leaves the scroll view 120 wide starting at 40.
        Assert.Equal(new Rect(40, 0, 120, 40), toolbar.ScrollView.Bounds);
        Assert.False(toolbar.BackwardButton!.IsEnabled);

        // Items sit at 8+44·i, so the first forward step to 96 puts I2 exactly at the viewport's
        // left edge.
        toolbar.ForwardButton!.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(20, 20), 1));
        Assert.Equal(new[] { 96d }, scrolls);
        Assert.Equal(96 - 96, items[2].DefaultView!.X + toolbar.ToolbarLayout.X);
        Assert.True(toolbar.BackwardButton.IsEnabled);

        // The second step is clamped at 156, where the viewport's right edge of 156+120=276 meets
        // the last item's end of 268 plus the 8 padding. The forward button is then disabled.
        toolbar.ForwardButton.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(20, 20), 1));
        Assert.Equal(new[] { 96d, 156 }, scrolls);
        Assert.False(toolbar.ForwardButton.IsEnabled);
        // The backward step from 156 to 60 moves back by the same 96.
        toolbar.BackwardButton.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(20, 20), 1));
        Assert.Equal(new[] { 96d, 156, 60 }, scrolls);
    }

    [Fact]
    public void AnItemsOverlayToolbarOpensOverTheBarAndItsBackIconClosesIt()
    {
        // The overlay is created hidden and only becomes visible when the item that owns it is
        // tapped.
        var overlay = new SfOverlayToolbar { BackIconToolTipText = "Back", Items = { Item("Bold") } };
        var format = new SfToolbarItem { Name = "Format", OverlayToolbar = overlay };
        SfToolbar toolbar = Bar(Item("Cut"), format);
        Host.Show(toolbar, 300, 300);
        Assert.False(overlay.IsVisible);
        Tap(toolbar, format.DefaultView!.Bounds.Center);
        Host.Run();
        Assert.True(overlay.IsVisible);
        // The overlay covers the bar exactly. Its back icon takes the first slot at padding 8, and
        // the first overlay item appears at x 64 once the scroll view's offset is added.
        Assert.Equal(toolbar.Bounds.Size, overlay.Bounds.Size);
        View back = overlay.BackIcon!;
        Assert.Equal(new Rect(8, 0, 40, 40), back.Bounds);
        Assert.Equal(64, overlay.Items[0].DefaultView!.Bounds.X + overlay.ScrollView.X);

        // Pointer input is sent to the overlay itself, which then hit-tests the back icon.
        ITouchListener listener = overlay;
        listener.OnTouch(new PointerEventArgs(1, PointerActions.Hover, PointerDeviceType.Mouse, back.Bounds.Center));
        Assert.True(overlay.IsTooltipOpen);
        listener.OnTouch(new PointerEventArgs(1, PointerActions.Exited, PointerDeviceType.Mouse, new Point(200, 20)));
        Assert.False(overlay.IsTooltipOpen);
        // A long press opens the back icon's tooltip as well as a hover does. The point is in the
        // back icon's own coordinates.
        back.GetListeners<ILongPressGestureListener>().Single().OnLongPress(new LongPressEventArgs(new Point(20, 20)));
        Assert.True(overlay.IsTooltipOpen);

        // Pressing and then releasing on the back icon closes the overlay and also dismisses its
        // open tooltip.
        listener.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, back.Bounds.Center));
        listener.OnTouch(new PointerEventArgs(1, PointerActions.Released, back.Bounds.Center));
        Assert.False(overlay.IsVisible);
        Assert.False(overlay.IsTooltipOpen);
    }

    [Fact]
    public void AnItemsTooltipShowsItsTextInTheToolTipSettings()
    {
        SfToolbarItem cut = Item("Cut");
        cut.ToolTipText = "Cut the selection";
        SfToolbar toolbar = Bar(cut, Item("Copy"));
        // The tooltip's label and background take their colours from the bar's ToolTipSettings,
        // not from the item.
        toolbar.ToolTipSettings.Background = Colors.Navy;
        toolbar.ToolTipSettings.TextStyle.TextColor = Colors.Yellow;
        Host.Show(toolbar);
        Touch(toolbar, PointerActions.Hover, cut.DefaultView!.Bounds.Center);
        Label text = (Label)toolbar.ItemTooltip!.Content!;
        Assert.Equal("Cut the selection", text.Text);
        Assert.Equal(Colors.Yellow, text.TextColor);
        Assert.Equal(Colors.Navy, ((SolidColorBrush)toolbar.ItemTooltip.Background).Color);
        Assert.True(toolbar.ItemTooltipPopup!.IsOpen);
        // The popup's y of 44 is 4 below the 40-high bar.
        Assert.Equal(44, toolbar.ItemTooltipPopup.Bounds.Y);

        // Hovering over empty bar space closes the tooltip.
        Touch(toolbar, PointerActions.Hover, new Point(300, 20));
        Assert.False(toolbar.ItemTooltipPopup.IsOpen);
    }

    [Fact]
    public void ItemLookAndStateFollowTheirProperties()
    {
        SfToolbarItem cut = Item("Cut"), copy = Item("Copy");
        var separator = new SeparatorToolbarItem();
        SfToolbar toolbar = Bar(cut, separator, copy);
        bool tapped = false;
        toolbar.Tapped += (s, e) => tapped = true;
        Host.Show(toolbar);
        // A disabled item neither raises Tapped nor keeps its normal colours. Its icon and its
        // drawn font both switch to DisabledTextColor.
        cut.IsEnabled = false;
        Tap(toolbar, cut.DefaultView!.Bounds.Center);
        Assert.False(tapped);
        Assert.Equal(cut.DisabledTextColor, Icon(cut).TextColor);
        var (canvas, recorder) = RecordingCanvas.Create();
        View(cut).Draw(canvas, new RectF(0, 0, 40, 40));
        Assert.Contains(recorder.Calls, call => call.Name == "set_FontColor" && Equals(call.Args[0], cut.DisabledTextColor));

        // Every change here is applied after Show, and the next layout pass is expected to restyle
        // and resize the existing views.
        copy.Icon = new FontImageSource { Glyph = "X", Color = Colors.Green };
        copy.IconSize = 24;
        copy.Size = new Size(90, 40);
        copy.TextPosition = ToolbarItemTextPosition.Right;
        copy.TextStyle = new ToolbarTextStyle { FontSize = 10, TextColor = Colors.Purple };
        separator.Stroke = Colors.Red;
        separator.StrokeThickness = 3;
        separator.Size = 20;
        Host.Run();
        Assert.Equal("X", Icon(copy).Text);
        Assert.Equal(Colors.Green, Icon(copy).TextColor);
        Assert.Equal(24, Icon(copy).FontSize);
        Assert.Equal(90, copy.DefaultView!.Width);
        // With the text on the right, the icon moves into the left part of the 90-wide item.
        Assert.True(Icon(copy).X < 30);
        // The separator's width follows StrokeThickness and its height follows Size.
        Assert.Equal(new Size(3, 20), separator.DefaultView!.Bounds.Size);
        Assert.Equal(Colors.Red, ((BoxView)separator.DefaultView).Color);
        (canvas, recorder) = RecordingCanvas.Create();
        View(copy).Draw(canvas, new RectF(0, 0, 90, 40));
        Assert.Contains(recorder.Calls, call => call.Name == "DrawString" && (string)call.Args[0]! == "Copy");
    }

    [Fact]
    public void TextAboveOrBelowAnIconDoesNotOverlapIt()
    {
        // Each position gets its own bar. In the recorded DrawString call, argument 2 is read as
        // the text's top and argument 4 as its height.
        foreach (ToolbarItemTextPosition position in new[] { ToolbarItemTextPosition.Top, ToolbarItemTextPosition.Bottom })
        {
            var item = new SfToolbarItem { Name = "Print", Text = "Print", Icon = new FontImageSource { Glyph = "P" }, TextPosition = position, Size = new Size(60, 60) };
            Host.Show(Bar(item));
            var (canvas, recorder) = RecordingCanvas.Create();
            View(item).Draw(canvas, new RectF(0, 0, 60, 60));
            object?[] text = recorder.Calls.Single(call => call.Name == "DrawString").Args;
            float top = (float)text[2]!, bottom = top + (float)text[4]!;
            Rect icon = Icon(item).Bounds;
            // Touching edges counts as not overlapping, because the comparisons are inclusive.
            Assert.True(position == ToolbarItemTextPosition.Top ? bottom <= icon.Top : top >= icon.Bottom, $"{position}: text {top}-{bottom}, icon {icon.Top}-{icon.Bottom}");
        }
    }

    [Fact]
    public void EnterOnAFocusedItemOrButtonActsAsATap()
    {
        // At width 200, six items overflow, so both navigation buttons exist for the key presses
        // below.
        var items = Enumerable.Range(0, 5).Select(index => Item($"I{index}")).ToArray();
        var custom = new SfToolbarItem { Name = "Custom", View = new Label { Text = "C" } };
        SfToolbar toolbar = Bar(new BaseToolbarItem[] { custom }.Concat(items).ToArray());
        var taps = new List<string>();
        toolbar.Tapped += (s, e) => taps.Add(e.NewToolbarItem!.Name);
        Host.Show(toolbar, 200, 300);
        // Enter on a custom-view item and on a default item both raise Tapped. Return on the
        // navigation buttons scrolls as a tap would, forward and then back to 0.
        Key(custom.DefaultView!, KeyboardKey.Enter);
        Key(items[0].DefaultView!, KeyboardKey.Enter);
        Key(toolbar.ForwardButton!, KeyboardKey.Return);
        Assert.True(toolbar.ScrollView.ScrollX > 0);
        Key(toolbar.BackwardButton!, KeyboardKey.Return);
        Assert.Equal(0, toolbar.ScrollView.ScrollX);

        // Switching to MoreButton mode puts I4 in the popup, where Enter on its popup view taps it
        // and closes the popup.
        toolbar.OverflowMode = ToolbarItemOverflowMode.MoreButton;
        Host.Run();
        Key(toolbar.MoreButton!, KeyboardKey.Return);
        Assert.True(toolbar.MoreItemsPopup!.IsOpen);
        Key(items[4].MoreItemView!, KeyboardKey.Enter);
        Assert.False(toolbar.MoreItemsPopup.IsOpen);
        Assert.Equal(new[] { "Custom", "I0", "I4" }, taps);
    }

    [Fact]
    public void SemanticsNodesDescribeItemsAndTheBackIcon()
    {
        SfToolbarItem cut = Item("Cut"), paste = Item("Paste");
        paste.IsEnabled = false;
        var overlay = new SfOverlayToolbar();
        var format = new SfToolbarItem { Name = "Format", OverlayToolbar = overlay };
        SfToolbar toolbar = Bar(cut, paste, format);
        SfToolbarItem? tapped = null;
        toolbar.Tapped += (s, e) => tapped = e.NewToolbarItem;
        Host.Show(toolbar);
        // Each item's view yields one semantics node. The disabled item's text is "Disabled"
        // instead of its name, and it has no click action.
        var nodes = toolbar.Items.Select(item => ((SfView)item.DefaultView!).GetSemanticsNodes(40, 40)!.Single()).ToList();
        Assert.Equal(new[] { "Cut", "Disabled", "Format" }, nodes.Select(node => node.Text));
        Assert.Null(nodes[1].OnClick);
        // Invoking a node's click acts as a tap: it raises Tapped and opens the item's overlay
        // toolbar.
        nodes[2].OnClick!(nodes[2]);
        Assert.Same(format, tapped);
        Assert.True(overlay.IsVisible);

        Host.Run();
        // The back icon's node text is "Backward", and clicking it hides the overlay.
        var back = ((SfView)((ToolbarIconButton)overlay.BackIcon!).Content!).GetSemanticsNodes(40, 40)!.Single();
        Assert.Equal("Backward", back.Text);
        back.OnClick!(back);
        Assert.False(overlay.IsVisible);
    }

    [Fact]
    public void ChangingTheItemsCollectionUpdatesTheBar()
    {
        SfToolbarItem cut = Item("Cut"), copy = Item("Copy");
        SfToolbar toolbar = Bar(cut);
        Host.Show(toolbar);
        // Inserting at index 0 reorders the layout's children, and the new first item takes the
        // leading 8 padding.
        toolbar.Items.Insert(0, copy);
        Host.Run();
        Assert.Equal(new[] { copy.DefaultView!, cut.DefaultView! }, toolbar.ToolbarLayout.Children);
        Assert.Equal(8, copy.DefaultView!.X);

        toolbar.Items.Remove(cut);
        Host.Run();
        // A removed item loses its DefaultView.
        Assert.Null(cut.DefaultView);
        // The bar follows the replacement collection, including items added to it afterwards.
        toolbar.Items = new ObservableCollection<BaseToolbarItem> { cut };
        toolbar.Items.Add(copy);
        Host.Run();
        Assert.Equal(new[] { cut.DefaultView!, copy.DefaultView! }, toolbar.ToolbarLayout.Children);
    }

    [Fact]
    public void RightToLeftMirrorsTheBarAndItsScrolling()
    {
        var items = Enumerable.Range(0, 6).Select(index => Item($"I{index}")).ToArray();
        SfToolbar toolbar = Bar(items);
        toolbar.FlowDirection = FlowDirection.RightToLeft;
        Host.Show(toolbar, 200, 300);
        // In right-to-left flow the backward button moves to the right end at 200-40 and shows a
        // right arrow.
        Assert.Equal(160, toolbar.BackwardButton!.X);
        Assert.Equal(SfIcon.ArrowRight, ((SfIconView)toolbar.BackwardButton.Content!).Icon);
        double Visible(SfToolbarItem item) => toolbar.ScrollView.X + toolbar.ToolbarLayout.X + item.DefaultView!.X;
        // I0 starts from the right: 200 minus the 40 button, the 8 padding and its own 40 width
        // gives 112.
        Assert.Equal(200 - 40 - 8 - 40, Visible(items[0]));
        toolbar.ForwardButton!.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(20, 20), 1));
        // After one forward step, I2's right edge at 120+40=160 meets the scroll view's right
        // edge, which mirrors the left-to-right case.
        Assert.Equal(200 - 40 - 40, Visible(items[2]));
    }
}
