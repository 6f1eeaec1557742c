// The host part for SfToolbar: a bar of items, taps, pointer and key input, overflow, an overlay toolbar and tooltips.
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Toolbar;

namespace Example;

/// <summary>Shows an SfToolbar.</summary>
internal static class ToolbarExample
{
    /// <summary>Runs the example; the first argument is the orientation.</summary>
    internal static int Run(string[] args)
    {
        // Only the exact argument "vertical" switches to vertical layout. No argument, or any
        // other value, gives horizontal. The same choice is applied to both the overlay and the
        // main toolbar.
        bool vertical = args.Length > 0 && args[0] == "vertical";
        // This overlay is not in the main bar itself; it is attached to the Format item below, so
        // tapping Format later brings it up.
        var overlay = new SfOverlayToolbar { BackIconToolTipText = "Back", Orientation = vertical ? ToolbarOrientation.Vertical : ToolbarOrientation.Horizontal };
        overlay.Items.Add(new SfToolbarItem { Name = "Bold", Text = "B" });
        // Later code fetches items by position (0 Cut, 1 Copy, 2 separator, 3 Format, 5 Paste) and
        // casts them, so inserting or reordering items here breaks those casts.
        var toolbar = new SfToolbar
        {
            Orientation = vertical ? ToolbarOrientation.Vertical : ToolbarOrientation.Horizontal,
            ItemSpacing = 4,
            DefaultPadding = 8,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
            Items =
            {
                new SfToolbarItem { Name = "Cut", Text = "Cut", Icon = new FontImageSource { Glyph = "\u2702" }, ToolTipText = "Cut the selection", Alignment = ToolbarItemAlignment.Start },
                new SfToolbarItem { Name = "Copy", Text = "Copy", Icon = new FontImageSource { Glyph = "\u2398" }, TextPosition = ToolbarItemTextPosition.Right, Size = new Size(80, 40), Alignment = ToolbarItemAlignment.Start },
                new SeparatorToolbarItem { Alignment = ToolbarItemAlignment.Start },
                new SfToolbarItem { Name = "Format", Icon = new FontImageSource { Glyph = "F" }, OverlayToolbar = overlay },
                new SfToolbarItem { Name = "Color", View = new Ellipse { Fill = Colors.Red, WidthRequest = 24, HeightRequest = 24 } },
                new SfToolbarItem { Name = "Paste", Text = "Paste", IsEnabled = false, Alignment = ToolbarItemAlignment.End },
            },
        };
        // PreviousToolbarItem is null on the first tap and is printed as "none".
        toolbar.Tapped += (s, e) => Console.WriteLine($"  tapped {e.NewToolbarItem?.Name} (before: {e.PreviousToolbarItem?.Name ?? "none"})");
        toolbar.ItemTouchInteraction += (s, e) => Console.WriteLine($"  pointer {e.PointerActions} over {e.ToolbarItem?.Name ?? "no item"}");
        toolbar.ItemLongPressed += (s, e) => Console.WriteLine($"  long pressed {e.ToolbarItem?.Name}");
        // ScrollY is read from the sender, which must be an SfInteractiveScrollView or the cast
        // throws.
        toolbar.ScrollChanged += (s, e) => Console.WriteLine($"  scrolled to {e.ScrollX:0}, {((SfInteractiveScrollView)s!).ScrollY:0}");

        // Bounds and item views are read right after this call, so the toolbar must be laid out by
        // then.
        Program.Show(toolbar, 600, 400);
        Console.WriteLine($"toolbar {toolbar.Orientation}, bounds {toolbar.Bounds}");
        PrintItems(toolbar);

        // Paste is fetched by position 5 and sets none of the colours printed next, so their
        // values come from elsewhere; IsSet reports whether IconColorProperty has a value on the
        // item itself.
        SfToolbarItem paste = (SfToolbarItem)toolbar.Items[5];
        Console.WriteLine($"theme: Paste takes SfToolbarTheme's colours: icon {paste.IconColor.ToArgbHex()}, hover icon {paste.ItemHoverIconColor.ToArgbHex()} on {paste.ItemHoverBackground.ToArgbHex(true)}, selection background {paste.SelectionHighlightColor.ToArgbHex(true)}, disabled text {paste.DisabledTextColor.ToArgbHex(true)} (from the theme: {paste.IsSet(SfToolbarItem.IconColorProperty)})");
        Console.WriteLine("tap, pointer, long press and Enter:");
        SfToolbarItem cut = (SfToolbarItem)toolbar.Items[0];
        SfToolbarItem copy = (SfToolbarItem)toolbar.Items[1];
        // The tap is delivered through the layout's listeners at the centre of Cut's view, as a
        // platform gesture would arrive.
        Tap(toolbar, cut);
        // Copy's centre is reused for Entered, Exited and the long press, while the Hover in
        // between moves to Cut, so the tooltip read afterwards belongs to Cut.
        Point center = copy.DefaultView!.Bounds.Center;
        Touch(toolbar, PointerActions.Entered, center);
        Touch(toolbar, PointerActions.Hover, cut.DefaultView!.Bounds.Center);
        // ItemTooltip, its Label content and ItemTooltipPopup are dereferenced without checks, so
        // the hover above must have created them.
        Console.WriteLine($"  hovered Cut: {((DefaultToolbarItemView)cut.DefaultView).IsHovered}, tooltip \"{((Label)toolbar.ItemTooltip!.Content!).Text}\" open {toolbar.ItemTooltipPopup!.IsOpen} at {toolbar.ItemTooltipPopup.Bounds}");
        Touch(toolbar, PointerActions.Exited, center);
        // Every long-press listener on the layout gets the press at Copy's centre, which fires the
        // ItemLongPressed handler set above.
        foreach (ILongPressGestureListener listener in toolbar.ToolbarLayout.GetListeners<ILongPressGestureListener>())
        {
            listener.OnLongPress(new LongPressEventArgs(center));
        }

        // Enter goes to Copy's own view listeners rather than the layout's, unlike the tap and
        // pointer input.
        foreach (IKeyboardListener listener in copy.DefaultView.GetListeners<IKeyboardListener>())
        {
            listener.OnKeyDown(new KeyEventArgs(KeyboardKey.Enter));
        }

        // Only items whose view is a DefaultToolbarItemView can be listed, so Color, which
        // supplies its own View, never appears here.
        Console.WriteLine($"  selected: {string.Join(", ", toolbar.Items.OfType<SfToolbarItem>().Where(item => item.DefaultView is DefaultToolbarItemView { IsSelected: true }).Select(item => item.Name))}");
        // GetSemanticsNodes may return null, which is replaced by an empty list so SelectMany does
        // not throw.
        Console.WriteLine($"  semantics: {string.Join(", ", toolbar.ToolbarLayout.Children.OfType<SfView>().SelectMany(view => view.GetSemanticsNodes(view.Width, view.Height) ?? new List<SemanticsNode>()).Select(node => node.Text))}");

        Console.WriteLine("item look and state:");
        var separator = (SeparatorToolbarItem)toolbar.Items[2];
        cut.Icon = new FontImageSource { Glyph = "X", Color = Colors.Green };
        cut.IconSize = 24;
        separator.Stroke = Colors.Red;
        separator.StrokeThickness = 3;
        separator.Size = 20;
        // Pending dispatcher work runs here so the new icon, icon size and separator stroke and
        // size reach the item views before they are read.
        Program.RunDispatcher();
        // Single throws unless Cut's view holds exactly one Label.
        Label cutIcon = ((SfView)cut.DefaultView!).Children.OfType<Label>().Single();
        // The separator's view is cast to BoxView to read its colour; Paste was created with
        // IsEnabled false.
        Console.WriteLine($"  Cut icon \"{cutIcon.Text}\" {cutIcon.FontSize} {cutIcon.TextColor.ToArgbHex()}; separator {separator.DefaultView!.Bounds.Size} {((BoxView)separator.DefaultView).Color.ToArgbHex()}; Paste enabled {toolbar.Items[5].DefaultView!.IsEnabled}");

        Console.WriteLine("overlay toolbar:");
        // Format, at position 3, is the item that carries the overlay; the dispatcher run after it
        // lets the overlay lay out before its bounds are read.
        Tap(toolbar, (SfToolbarItem)toolbar.Items[3]);
        Program.RunDispatcher();
        // BackIcon is assumed non-null once the overlay has been shown.
        View back = overlay.BackIcon!;
        // The back icon must be a ToolbarIconButton whose Content is an SfView, or these casts
        // throw.
        Console.WriteLine($"  open {overlay.IsVisible} at {overlay.Bounds}, back icon at {back.Bounds}: {string.Join(", ", ((SfView)((ToolbarIconButton)back).Content!).GetSemanticsNodes(back.Width, back.Height)!.Select(node => node.Text))}");
        ((ITouchListener)overlay).OnTouch(new PointerEventArgs(1, PointerActions.Hover, PointerDeviceType.Mouse, back.Bounds.Center));
        // The mouse Hover just sent at the back icon's centre is what IsTooltipOpen reflects.
        Console.WriteLine($"  back icon tooltip open {overlay.IsTooltipOpen}");
        ((ITouchListener)overlay).OnTouch(new PointerEventArgs(1, PointerActions.Pressed, back.Bounds.Center));
        ((ITouchListener)overlay).OnTouch(new PointerEventArgs(1, PointerActions.Released, back.Bounds.Center));
        // Pressed followed by Released at the same point acts as a tap on the back icon;
        // visibility is printed to show its effect.
        Console.WriteLine($"  after back icon tap: open {overlay.IsVisible}");

        Console.WriteLine("overflow with navigation buttons (window 200 wide):");
        // In vertical mode the height shrinks to 200 and the width grows to 600, so either way the
        // toolbar's long axis is cut to 200.
        toolbar.Window!.Width = vertical ? 600 : 200;
        toolbar.Window.Height = vertical ? 200 : 400;
        // The measure is invalidated and the dispatcher run so the new window size is applied
        // before the navigation buttons are read.
        toolbar.InvalidateMeasure();
        Program.RunDispatcher();
        // Either button is null when no overflow arises, and then prints empty.
        Console.WriteLine($"  backward {toolbar.BackwardButton?.Bounds}, forward {toolbar.ForwardButton?.Bounds}, bar {toolbar.ScrollView.Bounds}");
        // Return goes to the forward button's keyboard listeners; the taps after it go through tap
        // listeners instead.
        foreach (IKeyboardListener listener in toolbar.ForwardButton!.GetListeners<IKeyboardListener>())
        {
            listener.OnKeyDown(new KeyEventArgs(KeyboardKey.Return));
        }

        PressButton(toolbar.ForwardButton!);
        PressButton(toolbar.BackwardButton!);

        Console.WriteLine("overflow into the more button's popup:");
        // Changing the overflow mode only takes effect after the dispatcher run that follows.
        toolbar.OverflowMode = ToolbarItemOverflowMode.MoreButton;
        Program.RunDispatcher();
        // MoreButton is assumed to exist after the mode change; Return is sent to its keyboard
        // listeners.
        foreach (IKeyboardListener listener in toolbar.MoreButton!.GetListeners<IKeyboardListener>())
        {
            listener.OnKeyDown(new KeyEventArgs(KeyboardKey.Return));
        }

        MoreItemsLayout more = toolbar.MoreItemsLayout!;
        // Items whose MoreItemView is set are listed as the popup's contents, next to the children
        // still shown in the bar.
        Console.WriteLine($"  shown: {string.Join(", ", toolbar.ToolbarLayout.Children.Select(view => Describe(toolbar.GetItem(view)!)))}; popup open {toolbar.MoreItemsPopup!.IsOpen} at {toolbar.MoreItemsPopup.Bounds} with {string.Join(", ", toolbar.Items.Where(item => item.MoreItemView != null).Select(item => Describe(item)))}");
        // Disabled items such as Paste are skipped; Last throws if the popup holds no enabled
        // SfToolbarItem.
        SfToolbarItem lastInPopup = toolbar.Items.OfType<SfToolbarItem>().Last(item => item.MoreItemView != null && item.IsEnabled);
        ((ITapGestureListener)more).OnTap(new TapEventArgs(lastInPopup.MoreItemView!.Bounds.Center, 1));
        Console.WriteLine($"  popup open {toolbar.MoreItemsPopup.IsOpen}");
        return 0;
    }

    /// <summary>
    /// Any item that is not an SfToolbarItem, here the separator, is printed as "separator".
    /// </summary>
    private static string Describe(BaseToolbarItem item) => item is SfToolbarItem toolbarItem ? toolbarItem.Name : "separator";

    private static void PrintItems(SfToolbar toolbar)
    {
        foreach (View view in toolbar.ToolbarLayout.Children)
        {
            // GetItem maps each child view back to its item and is assumed non-null; the widths 9
            // and 22 pad the columns.
            Console.WriteLine($"  {Describe(toolbar.GetItem(view)!),-9} {view.GetType().Name,-22} {view.Bounds}");
        }
    }

    private static void Tap(SfToolbar toolbar, SfToolbarItem item)
    {
        // Each tap listener on the layout gets one single tap at the centre of the item's view.
        foreach (ITapGestureListener listener in toolbar.ToolbarLayout.GetListeners<ITapGestureListener>())
        {
            listener.OnTap(new TapEventArgs(item.DefaultView!.Bounds.Center, 1));
        }
    }

    private static void Touch(SfToolbar toolbar, PointerActions action, Point point)
    {
        foreach (ITouchListener listener in toolbar.ToolbarLayout.GetListeners<ITouchListener>())
        {
            // Each touch listener on the layout gets the action as mouse input with pointer id 1.
            listener.OnTouch(new PointerEventArgs(1, action, PointerDeviceType.Mouse, point));
        }
    }

    private static void PressButton(View button)
    {
        foreach (ITapGestureListener listener in button.GetListeners<ITapGestureListener>())
        {
            // Every tap listener on the button gets a single tap at the fixed point (20, 20),
            // whatever the button's size.
            listener.OnTap(new TapEventArgs(new Point(20, 20), 1));
        }
    }
}
