/*
 * Drives SfTreeView the way a host app would: each test builds a bound tree over Folder items or
 * an unbound tree of TreeViewNode objects and shows it through Host. Taps, pointer events and keys
 * go straight into the control's listener interfaces, and the tests then read back the visible
 * rows. Rows collects the realized row views in on-screen order, and Text, Glyph and Draw turn a
 * row into its label text, its expander glyph or its recorded drawing calls. Default rows are 40
 * units high, so a pointer y of 60 lands on the second row. After a change that the control
 * applies later, tests call Host.Run before reading the rows again.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.TreeView;
using Syncfusion.TreeView.Engine;

namespace Tests;

/// <summary>The jobs of SfTreeView, through the control as a host app uses it.</summary>
public class SfTreeViewTests
{
    /// <summary>
    /// Expander glyph strings that the default expander label shows for a collapsed and an expanded
    /// node; Glyph results are compared against them.
    /// </summary>
    private const string Collapsed = "\uE706";
    private const string Expanded = "\uE705";

    /// <summary>A data item of a bound tree.</summary>
    public sealed class Folder : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty so Name is not null before the first set.
        /// </summary>
        private string name = string.Empty;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                // Raised on every set, even when the value is unchanged, so labels bound to Name
                // or to Content.Name pick up the new text.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Name)));
            }
        }

        /// <summary>
        /// Its name matches ChildPropertyName in Bound, so the tree reads child folders from here;
        /// inserts and removals on it show up as rows without rebinding.
        /// </summary>
        public ObservableCollection<Folder> Items { get; set; } = new();
    }

    /// <summary>
    /// Wraps the given children in a new observable collection, keeping their order.
    /// </summary>
    private static Folder F(string name, params Folder[] items) => new() { Name = name, Items = new(items) };

    /// <summary>
    /// The first node after the content becomes the first child, because children are added in
    /// argument order.
    /// </summary>
    private static TreeViewNode N(string content, params TreeViewNode[] children)
    {
        var node = new TreeViewNode { Content = content };
        foreach (TreeViewNode child in children)
        {
            node.ChildNodes.Add(child);
        }

        return node;
    }

    /// <summary>
    /// Top-level nodes are added in order, so while nothing is expanded the index in Nodes matches
    /// the row order.
    /// </summary>
    private static SfTreeView Unbound(params TreeViewNode[] nodes)
    {
        var tree = new SfTreeView();
        foreach (TreeViewNode node in nodes)
        {
            tree.Nodes.Add(node);
        }

        return tree;
    }

    /// <summary>
    /// The template's Label binds to Name with the folder itself as binding context;
    /// ItemTemplateContextType changes that in the first test.
    /// </summary>
    private static SfTreeView Bound(ObservableCollection<Folder> folders) => new()
    {
        ItemsSource = folders,
        ChildPropertyName = nameof(Folder.Items),
        ItemTemplate = new DataTemplate(() => Bind(new Label(), Label.TextProperty, nameof(Folder.Name))),
    };

    /// <summary>
    /// Returns the same view so a binding can be set inside a DataTemplate factory expression.
    /// </summary>
    private static View Bind(View view, BindableProperty property, string path)
    {
        view.SetBinding(property, path);
        return view;
    }

    /// <summary>
    /// Only visible items that carry a node are kept, ordered by ItemIndex, so the list follows the
    /// rows on screen rather than the order of the container's children.
    /// </summary>
    private static List<TreeViewItemInfoBase> Rows(SfTreeView tree) => tree.TreeNodeContainer.Children.OfType<TreeViewItem>()
        .Where(item => item.IsVisible && item.TreeViewItemInfo!.Node != null).Select(item => item.TreeViewItemInfo!).OrderBy(info => info.ItemIndex).ToList();

    /// <summary>
    /// Assumes the row content is a Label, which holds for plain string Content and for the label
    /// templates used here.
    /// </summary>
    private static string Text(TreeViewItemInfoBase row) => ((Label)row.TreeNodeView.ContentView.Content!).Text;

    /// <summary>
    /// Null when the expander is hidden, as on a leaf row, so a leaf compares equal to null;
    /// content that is not a Label also gives null.
    /// </summary>
    private static string? Glyph(TreeViewItemInfoBase row) => row.TreeNodeView.ExpanderView.IsVisible ? (row.TreeNodeView.ExpanderView.Content as Label)?.Text : null;

    /// <summary>
    /// Finds the row through the layout manager by node, which stays correct after rows are added
    /// or reordered, unlike an index into Rows.
    /// </summary>
    private static TreeViewItemInfoBase Row(SfTreeView tree, TreeViewNode node) => tree.LayoutManager!.GetItemInfo(node);

    /// <summary>
    /// Calls the view's tap handler directly with a single tap at (2, 2), inside the view's
    /// top-left corner.
    /// </summary>
    private static void Tap(View view) => ((ITapGestureListener)view).OnTap(new TapEventArgs(new Point(2, 2), 1));

    /// <summary>
    /// Pointer id 1 and a fixed x of 100 mean only y chooses the row: with 40-unit rows, y = 20 is
    /// the first row and y = 60 the second.
    /// </summary>
    private static void Touch(SfTreeView tree, PointerActions action, double y, PointerDeviceType device = PointerDeviceType.Touch) =>
        ((ITouchListener)tree).OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, action, device, new Point(100, y)));

    /// <summary>
    /// Presses, then runs the host for 600 ms; in the drag tests this hold starts a drag under
    /// TreeViewDragStartMode.OnHold and adds a DragView.
    /// </summary>
    private static void Hold(SfTreeView tree, double y)
    {
        Touch(tree, PointerActions.Pressed, y);
        Host.Run(TimeSpan.FromMilliseconds(600));
    }

    /// <summary>
    /// The move comes before the release so the drop target and position are worked out at y, then
    /// the host runs to finish the drop.
    /// </summary>
    private static void Drop(SfTreeView tree, double y)
    {
        Touch(tree, PointerActions.Moved, y);
        Touch(tree, PointerActions.Released, y);
        Host.Run();
    }

    /// <summary>
    /// Sends one key-down to the tree's keyboard handler; no key-up follows.
    /// </summary>
    private static void Key(SfTreeView tree, KeyboardKey key) => ((IKeyboardListener)tree).OnKeyDown(new KeyEventArgs(key));

    /// <summary>
    /// Draws the row's element into a recording canvas over its full width and height, so a test
    /// can search the recorded calls for fills and strokes.
    /// </summary>
    private static RecordingCanvas Draw(TreeViewItemInfoBase row)
    {
        (ICanvas canvas, RecordingCanvas recorder) = RecordingCanvas.Create();
        row.Element.Draw(canvas, new RectF(0, 0, (float)row.Element.Width, (float)row.Element.Height));
        return recorder;
    }

    [Fact]
    public void ShowsBoundAndUnboundTreesWithTheirTemplates()
    {
        var folders = new ObservableCollection<Folder> { F("Docs", F("a.txt")), F("Music") };
        SfTreeView bound = Bound(folders);
        // The expander template binds to the node's IsExpanded, so the collapsed Docs row shows
        // the text "False".
        bound.ExpanderTemplate = new DataTemplate(() => Bind(new Label(), Label.TextProperty, nameof(TreeViewNode.IsExpanded)));
        Host.Show(bound);
        List<TreeViewItemInfoBase> rows = Rows(bound);
        Assert.Equal(new[] { "Docs", "Music" }, rows.Select(Text));
        Assert.Equal("False", ((Label)rows[0].TreeNodeView.ExpanderView.Content!).Text);
        // Music has no child folders yet, so its row has no expander.
        Assert.False(rows[1].TreeNodeView.ExpanderView.IsVisible);
        // The second row starts at 40, the default row height the other tests also rely on.
        Assert.Equal(40, rows[1].Element.Y);

        // With the Node context type the template's binding context is the TreeViewNode, so the
        // path goes through Content to reach the folder's Name.
        bound.ItemTemplateContextType = ViewType.Node;
        bound.ItemTemplate = new DataTemplate(() => Bind(new Label(), Label.TextProperty, "Content.Name"));
        // Music now has a child, so its row gets an expander once the host runs.
        folders[1].Items.Add(F("song.mp3"));
        Host.Run();
        Assert.Equal(new[] { "Docs", "Music" }, Rows(bound).Select(Text));
        Assert.Same(bound.View!.RootNode[1], Rows(bound)[1].TreeNodeView.ContentView.Content!.BindingContext);
        Assert.True(Rows(bound)[1].TreeNodeView.ExpanderView.IsVisible);

        SfTreeView unbound = Unbound(N("Inbox", N("Mail 1")), N("Sent"));
        Host.Show(unbound);
        Assert.Equal(new[] { "Inbox", "Sent" }, Rows(unbound).Select(Text));
        Assert.Equal(new[] { Collapsed, null }, Rows(unbound).Select(Glyph));
        // At the start position the expander takes the first 32 units of the 40-unit row.
        Assert.Equal(new Rect(0, 0, 32, 40), Rows(unbound)[0].TreeNodeView.ExpanderView.Bounds);
    }

    [Fact]
    public void TappingTheExpanderExpandsAndCollapsesAtStartEndAndRightToLeft()
    {
        TreeViewNode inbox = N("Inbox", N("Mail 1"), N("Mail 2"));
        SfTreeView tree = Unbound(inbox, N("Sent"));
        // The 300-unit width fixes where the expander lands when it moves to the end of the row.
        Host.Show(tree, 300, 400);
        Tap(Row(tree, inbox).TreeNodeView.ExpanderView);
        Host.Run();
        Assert.Equal(new[] { "Inbox", "Mail 1", "Mail 2", "Sent" }, Rows(tree).Select(Text));
        Assert.Equal(Expanded, Glyph(Rows(tree)[0]));
        // The child row is indented, with its node view starting 30 units in.
        Assert.Equal(30, Rows(tree)[1].TreeNodeView.X);

        tree.ExpanderPosition = TreeViewExpanderPosition.End;
        Host.Run();
        // At End the expander sits at 300 − 32 = 268.
        Assert.Equal(new Rect(268, 0, 32, 40), Rows(tree)[0].TreeNodeView.ExpanderView.Bounds);
        Tap(Row(tree, inbox).TreeNodeView.ExpanderView);
        Host.Run();
        Assert.Equal(new[] { "Inbox", "Sent" }, Rows(tree).Select(Text));
        Assert.Equal("\uE707", Glyph(Rows(tree)[0]));

        tree.ExpanderPosition = TreeViewExpanderPosition.Start;
        tree.FlowDirection = FlowDirection.RightToLeft;
        Host.Run();
        // Right to left with Start places the expander at the same 268 that End gave from left to
        // right.
        Assert.Equal(new Rect(268, 0, 32, 40), Rows(tree)[0].TreeNodeView.ExpanderView.Bounds);
        Assert.Equal("\uE707", Glyph(Rows(tree)[0]));
    }

    [Fact]
    public void NodesLoadedOnDemandShowTheLoadingIndicatorUntilLoaded()
    {
        TreeViewNode lazy = N("Server");
        SfTreeView tree = Unbound(lazy, N("Local"));
        // Server gets an expander with no child nodes while Local gets none; the can-execute test
        // on the content is the only difference between them.
        tree.LoadOnDemandCommand = new Command(
            parameter =>
            {
                var node = (TreeViewNode)parameter!;
                // While ShowExpanderAnimation is true, the expander shows a ProgressIndicator in
                // place of the glyph.
                node.ShowExpanderAnimation = true;
                // The child arrives one second later; the Host.Run that follows the indicator
                // check lets that delay pass, and the node then expands with its new child.
                tree.Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1), () =>
                {
                    node.ChildNodes.Add(N("Share"));
                    node.ShowExpanderAnimation = false;
                    node.IsExpanded = true;
                });
            },
            parameter => ((TreeViewNode)parameter!).Content as string == "Server");
        Host.Show(tree);
        Assert.Equal(new[] { Collapsed, null }, Rows(tree).Select(Glyph));

        Tap(Row(tree, lazy).TreeNodeView.ExpanderView);
        // 300 ms into the one-second load, the indicator is running and its start angle has moved
        // past zero.
        Host.Run(TimeSpan.FromMilliseconds(300));
        var indicator = Assert.IsType<ProgressIndicator>(Row(tree, lazy).TreeNodeView.ExpanderView.Content);
        Assert.True(indicator.InProgress && indicator.StartAngle > 0);

        Host.Run();
        Assert.Equal(new[] { "Server", "Share", "Local" }, Rows(tree).Select(Text));
        Assert.Equal(Expanded, Glyph(Rows(tree)[0]));
    }

    [Fact]
    public void TapSelectsANodeWithItsHighlightAndTextColour()
    {
        TreeViewNode inbox = N("Inbox");
        TreeViewNode sent = N("Sent");
        SfTreeView tree = Unbound(inbox, sent);
        // SelectionForeground colours the selected row's label, while the row fill comes from the
        // tree's SelectionBackground.
        tree.SelectionForeground = Colors.Red;
        Host.Show(tree);
        Tap(Row(tree, inbox).TreeNodeView.ContentView);
        Assert.Equal(new object[] { inbox }, tree.SelectedItems!);
        Assert.Equal(Colors.Red, ((Label)Row(tree, inbox).TreeNodeView.ContentView.Content!).TextColor);
        Assert.Contains(Draw(Row(tree, inbox)).Calls, call => call.Name == "FillRectangle" && call.Fill == tree.SelectionBackground);

        // In the default selection mode a second tap replaces the selection, and the first node
        // loses both its text colour and its fill.
        Tap(Row(tree, sent).TreeNodeView.ContentView);
        Assert.Equal(new object[] { sent }, tree.SelectedItems!);
        Assert.True(sent.IsSelected && !inbox.IsSelected);
        Assert.NotEqual(Colors.Red, ((Label)Row(tree, inbox).TreeNodeView.ContentView.Content!).TextColor);
        Assert.DoesNotContain(Draw(Row(tree, inbox)).Calls, call => call.Name == "FillRectangle");
    }

    [Fact]
    public void NodeHeightIsFixedQueriedOrFitsTheContent()
    {
        TreeViewNode tall = N("Tall");
        SfTreeView tree = Unbound(N("A"), tall, N("B"));
        tree.ItemHeight = 50;
        Host.Show(tree, 200, 400);
        // A fixed ItemHeight of 50 gives row tops of 0, 50 and 100.
        Assert.Equal(new double[] { 0, 50, 100 }, Rows(tree).Select(row => row.Element.Y));

        // Only Tall is set to 90, and the offered height is kept for the others; Handled marks the
        // size as supplied by the handler.
        tree.QueryNodeSize += (s, e) =>
        {
            e.Height = e.Node == tall ? 90 : e.Height;
            e.Handled = true;
        };
        // Setting ItemHeight again lays the rows out anew: A is 40 and Tall 90, so B starts at 40
        // + 90 = 130.
        tree.ItemHeight = 40;
        Host.Run();
        Assert.Equal(new double[] { 0, 40, 130 }, Rows(tree).Select(row => row.Element.Y));

        SfTreeView dynamic = Unbound(N("A"), N("B"));
        // Dynamic mode sizes each row from its content, so a label that wraps in the 200-wide tree
        // makes its row taller and moves the next row down by the same amount.
        dynamic.NodeSizeMode = TreeViewNodeSizeMode.Dynamic;
        Host.Show(dynamic, 200, 400);
        double shortHeight = Rows(dynamic)[0].Element.Height;
        dynamic.Nodes[0].Content = "A name long enough to wrap over several lines of the node";
        Host.Run();
        Assert.True(Rows(dynamic)[0].Element.Height > 2 * shortHeight);
        Assert.Equal(Rows(dynamic)[0].Element.Height, Rows(dynamic)[1].Element.Y);
    }

    [Fact]
    public void DraggingANodeIntoAnotherReparentsItWithPopupAndEvents()
    {
        TreeViewNode inbox = N("Inbox", N("Mail"));
        TreeViewNode sent = N("Sent");
        SfTreeView tree = Unbound(inbox, sent, N("Spam"));
        tree.DragStartMode = TreeViewDragStartMode.OnHold;
        var actions = new List<string>();
        tree.ItemDragging += (s, e) => actions.Add($"{e.Action}:{e.DropPosition}:{e.TargetNode}");
        Host.Show(tree);

        // y = 60 holds Sent, the second row, which starts the drag with one DragView popup.
        Hold(tree, 60);
        DragView popup = Assert.Single(tree.Children.OfType<DragView>());
        // At y = 62 the pointer is still over Sent itself, so the invalid-drop label shows.
        Touch(tree, PointerActions.Moved, 62);
        Assert.True(popup.InvalidDropLabel!.IsVisible);
        // y = 20 is over Inbox, where the drop will place Sent as Inbox's child.
        Touch(tree, PointerActions.Moved, 20);
        Assert.False(popup.InvalidDropLabel.IsVisible);
        Assert.True(popup.Y == 20 && popup.Bounds.Right <= 400 && popup.Width > 0);
        // While hovered as a target, Inbox draws an outline in DropIndicatorColor.
        Assert.Contains(Draw(Row(tree, inbox)).Calls, call => call.Name == "DrawRectangle" && call.Stroke == TreeViewItem.DropIndicatorColor);
        Touch(tree, PointerActions.Released, 20);
        Host.Run();

        // One Start, one Dragging per move, then Dropping and Drop; before the drop the events
        // report Sent with no drop position, and the last two report Inbox with DropAsChild.
        Assert.Equal(new[] { "Start:None:Sent", "Dragging:None:Sent", "Dragging:None:Sent", "Dropping:DropAsChild:Inbox", "Drop:DropAsChild:Inbox" }, actions);
        Assert.Equal(new[] { "Mail", "Sent" }, inbox.ChildNodes.Select(node => node.Content));
        // Sent is now one level below the root, and Inbox stays collapsed, so only Inbox and Spam
        // remain as rows.
        Assert.Equal(1, sent.Level);
        Assert.Equal(new[] { "Inbox", "Spam" }, Rows(tree).Select(Text));
        Assert.Empty(tree.Children.OfType<DragView>());

        Hold(tree, 60);
        Assert.Single(tree.Children.OfType<DragView>());
        // A cancelled pointer ends the drag without a drop: the popup is removed and IsInDragging
        // turns false.
        Touch(tree, PointerActions.Cancelled, 20);
        Host.Run();
        Assert.Empty(tree.Children.OfType<DragView>());
        Assert.False(tree.DragAndDropController!.IsInDragging);
    }

    [Fact]
    public void DraggingInABoundTreeMovesTheDataItems()
    {
        Folder music = F("Music");
        var folders = new ObservableCollection<Folder> { F("Docs"), F("Pictures"), music };
        SfTreeView tree = Bound(folders);
        tree.DragStartMode = TreeViewDragStartMode.OnHold;
        Host.Show(tree);

        // y = 100 holds Music, the third row; y = 35 lies in the lower part of the Docs row, and
        // the drop moves Music to just after Docs in the source collection itself.
        Hold(tree, 100);
        Drop(tree, 35);
        Assert.Equal(new[] { "Docs", "Music", "Pictures" }, folders.Select(folder => folder.Name));
        Assert.Equal(new[] { "Docs", "Music", "Pictures" }, Rows(tree).Select(Text));

        // Music is now the second row; y = 20 is the middle of Docs, so Music becomes Docs's only
        // child item and Docs shows a collapsed expander.
        Hold(tree, 60);
        Drop(tree, 20);
        Assert.Same(music, Assert.Single(folders[0].Items));
        Assert.Equal(new[] { "Docs", "Pictures" }, Rows(tree).Select(Text));
        Assert.Equal(Collapsed, Glyph(Rows(tree)[0]));

        // A dynamic item without a child collection takes no child: the dragged item stays in its list.
        var items = new ObservableCollection<System.Dynamic.ExpandoObject>(Enumerable.Range(0, 3).Select(_ => new System.Dynamic.ExpandoObject()));
        var dynamicTree = new SfTreeView { ItemsSource = items, ChildPropertyName = "Items", DragStartMode = TreeViewDragStartMode.OnHold };
        Host.Show(dynamicTree);
        // y = 100 is the third item and y = 20 the first.
        Hold(dynamicTree, 100);
        Drop(dynamicTree, 20);
        Assert.Equal(3, items.Count);
    }

    [Fact]
    public void DragNearTheEdgeScrollsAndHoverExpandsAfterTheDelay()
    {
        var nodes = Enumerable.Range(0, 30).Select(index => N($"Node {index}", N($"Child {index}"))).ToArray();
        SfTreeView tree = Unbound(nodes);
        tree.DragStartMode = TreeViewDragStartMode.OnHold;
        // The pointer must rest over a collapsed node for one second before that node expands.
        tree.DragAndDropController!.AutoExpandDelay = TimeSpan.FromSeconds(1);
        Host.Show(tree, 300, 400);

        Hold(tree, 20);
        // y = 395 is within a few units of the bottom of the 400-high viewport; holding it there
        // scrolls the tree, and 500 ms later the offset lies between 50 and 150.
        Touch(tree, PointerActions.Moved, 395);
        Host.Run(TimeSpan.FromMilliseconds(500));
        Assert.InRange(tree.ScrollView.ScrollY, 50, 150);

        // Finds the row at viewport y = 180 after scrolling and rests the pointer on its middle;
        // LineIndex indexes RootNode because every node is top level and collapsed.
        var line = tree.TreeNodeContainer.ScrollRows.GetVisibleLineAtPoint(180)!;
        double middle = line.Origin + (line.Size / 2);
        Touch(tree, PointerActions.Moved, middle);
        Host.Run(TimeSpan.FromMilliseconds(500));
        Assert.False(tree.View!.RootNode[line.LineIndex].IsExpanded);
        // 500 + 600 ms passes the one-second delay, so the hovered node has expanded.
        Host.Run(TimeSpan.FromMilliseconds(600));
        Assert.True(tree.View!.RootNode[line.LineIndex].IsExpanded);
        Touch(tree, PointerActions.Released, middle);
        Host.Run();
    }

    [Fact]
    public void ItemDraggingCancelsAndSeveralSelectedNodesDragTogether()
    {
        TreeViewNode a = N("A");
        TreeViewNode b = N("B");
        TreeViewNode c = N("C", N("C1"));
        SfTreeView tree = Unbound(a, b, c);
        tree.DragStartMode = TreeViewDragStartMode.OnHold;
        tree.SelectionMode = TreeViewSelectionMode.Multiple;
        bool cancel = true;
        // Only the Dropping step is cancelled while cancel is true, so the first drag ends with
        // the nodes unchanged.
        tree.ItemDragging += (s, e) => e.Cancel = cancel && e.Action == DragAction.Dropping;
        Host.Show(tree);
        // In Multiple mode each tap adds to the selection, so A and B are both selected.
        Tap(Row(tree, a).TreeNodeView.ContentView);
        Tap(Row(tree, b).TreeNodeView.ContentView);

        Hold(tree, 20);
        // Holding A, which is selected, drags both selected nodes, and the popup shows the count
        // 2.
        Assert.Equal("2", Assert.Single(tree.Children.OfType<DragView>()).DraggingItemsCountLabel!.Text);
        // y = 100 is the middle of C, the third row, so the nodes are dropped as C's children.
        Drop(tree, 100);
        Assert.Equal(new[] { "A", "B", "C" }, tree.Nodes.Select(node => node.Content));

        cancel = false;
        Hold(tree, 20);
        Drop(tree, 100);
        Assert.Equal(new[] { "C" }, tree.Nodes.Select(node => node.Content));
        // Both nodes leave the root and follow C1 in the order they were selected.
        Assert.Equal(new[] { "C1", "A", "B" }, c.ChildNodes.Select(node => node.Content));
    }

    [Fact]
    public void DropOnItsOwnChildIsRefused()
    {
        TreeViewNode parent = N("Parent", N("Child"));
        // Expanded up front, so Child is the second row, from 40 to 80.
        parent.IsExpanded = true;
        SfTreeView tree = Unbound(parent);
        tree.DragStartMode = TreeViewDragStartMode.OnHold;
        Host.Show(tree);
        Hold(tree, 20);
        // Over its own child, Parent gets DropPosition.None and the invalid label, and dropping
        // there leaves the rows as they were.
        Touch(tree, PointerActions.Moved, 60);
        Assert.Equal(DropPosition.None, tree.DragAndDropController!.ItemDropPosition);
        Assert.True(tree.DragAndDropController.DragView!.InvalidDropLabel!.IsVisible);
        Drop(tree, 60);
        Assert.Equal(new[] { "Parent", "Child" }, Rows(tree).Select(Text));
    }

    [Fact]
    public void ShowsTheEmptyViewWhileThereAreNoNodes()
    {
        // A string EmptyView shows in an EmptyViewLabel that fills the whole 300 by 400 tree while
        // there are no nodes.
        var tree = new SfTreeView { EmptyView = "No folders" };
        Host.Show(tree, 300, 400);
        TreeViewItem empty = tree.EmptyViewItem!.Element;
        Assert.Equal("No folders", Assert.IsType<EmptyViewLabel>(empty.Content).Text);
        Assert.Equal(new Rect(0, 0, 300, 400), empty.Bounds);

        var custom = new Label { Text = "Nothing" };
        tree.EmptyView = custom;
        Host.Run();
        Assert.Same(custom, tree.EmptyViewItem!.Element.Content);

        // A data object as EmptyView is shown through EmptyViewTemplate, whose label binds to the
        // folder's Name.
        tree.EmptyView = F("none");
        tree.EmptyViewTemplate = new DataTemplate(() => Bind(new Label(), Label.TextProperty, nameof(Folder.Name)));
        Host.Run();
        Assert.Equal("none", ((Label)tree.EmptyViewItem!.Element.Content!).Text);

        // The first node hides the empty view item and becomes the only row.
        tree.Nodes.Add(N("First"));
        Host.Run();
        Assert.False(tree.EmptyViewItem!.Element.IsVisible);
        Assert.Equal(new[] { "First" }, Rows(tree).Select(Text));
    }

    [Fact]
    public void BringIntoViewScrollsANodeToThePositionAsked()
    {
        // Fifty rows of 40 put node 30 at y = 1200 in a 400-high viewport.
        var nodes = Enumerable.Range(0, 50).Select(index => N($"Node {index}")).ToArray();
        SfTreeView tree = Unbound(nodes);
        Host.Show(tree, 300, 400);
        var offsets = new List<double>();
        foreach (ScrollToPosition position in new[] { ScrollToPosition.Start, ScrollToPosition.Center, ScrollToPosition.End })
        {
            tree.BringIntoView(nodes[30], true, false, position);
            offsets.Add(tree.ScrollView.ScrollY);
        }

        // Start puts the row at the top, 1200; Center gives 1200 − (400 − 40) / 2 = 1020; End
        // gives 1200 − 400 + 40 = 840, which leaves the row's top 360 below the viewport top.
        Assert.Equal(new double[] { 1200, 1020, 840 }, offsets);
        Assert.Contains(Rows(tree), row => row.Node == nodes[30] && row.Element.Y - tree.ScrollView.ScrollY == 360);

        // Node 2 at y = 80 lies above the viewport at 840, so MakeVisible scrolls up to 80 and it
        // becomes the first row; after 100 ms the offset is still between the two values.
        tree.BringIntoView(nodes[2], scrollToPosition: ScrollToPosition.MakeVisible);
        Host.Run(TimeSpan.FromMilliseconds(100));
        Assert.InRange(tree.ScrollView.ScrollY, 81, 839);
        Host.Run();
        Assert.Equal(80, tree.ScrollView.ScrollY);
        Assert.Equal("Node 2", Text(Rows(tree)[0]));
    }

    [Fact]
    public void AnAddedNodeFadesInAndTheRowsBelowSlideDown()
    {
        TreeViewNode inbox = N("Inbox", N("Mail 1"));
        inbox.IsExpanded = true;
        SfTreeView tree = Unbound(inbox, N("Sent"));
        Host.Show(tree);
        // After 100 ms Mail 2 is partway through fading in and Sent is partway through sliding
        // down, offset by less than one row; the older rows keep full opacity, and all of this
        // settles once the host runs.
        inbox.ChildNodes.Add(N("Mail 2"));
        Host.Run(TimeSpan.FromMilliseconds(100));
        List<TreeViewItemInfoBase> rows = Rows(tree);
        Assert.Equal(new[] { "Inbox", "Mail 1", "Mail 2", "Sent" }, rows.Select(Text));
        Assert.Equal(new[] { 1d, 1d }, rows.Take(2).Select(row => row.Element.Opacity));
        Assert.InRange(rows[2].Element.Opacity, 0.1, 0.9);
        Assert.InRange(rows[3].Element.TranslationY, -39, -1);

        Host.Run();
        Assert.Equal(1, rows[2].Element.Opacity);
        Assert.Equal(0, rows[3].Element.TranslationY);
    }

    [Fact]
    public void MouseHoverAndKeyboardFocusShowOnTheRow()
    {
        TreeViewNode sent = N("Sent", N("Old"));
        SfTreeView tree = Unbound(N("Inbox"), sent);
        Host.Show(tree);
        // A mouse move at y = 60 hovers Sent, the second row, and fills it in HoverColor; Exited
        // clears the fill.
        Touch(tree, PointerActions.Moved, 60, PointerDeviceType.Mouse);
        Assert.Contains(Draw(Row(tree, sent)).Calls, call => call.Name == "FillRectangle" && call.Fill == TreeViewItem.HoverColor);
        Touch(tree, PointerActions.Exited, 60, PointerDeviceType.Mouse);
        Assert.DoesNotContain(Draw(Row(tree, sent)).Calls, call => call.Name == "FillRectangle");

        // Two Down presses move the focus border to the second row; Right then expands Sent and
        // Enter selects it.
        Key(tree, KeyboardKey.Down);
        Key(tree, KeyboardKey.Down);
        Assert.Equal(new[] { false, true }, Rows(tree).Select(row => row.IsBorderSelected));
        Assert.Contains(Draw(Row(tree, sent)).Calls, call => call.Name == "DrawRectangle" && call.Stroke == TreeViewItem.FocusBorderColor);
        Key(tree, KeyboardKey.Right);
        Key(tree, KeyboardKey.Enter);
        Host.Run();
        Assert.True(sent.IsExpanded);
        Assert.Equal(new object[] { sent }, tree.SelectedItems!);
        // With Sent expanded, the next Down reaches its child Old, the third row.
        Key(tree, KeyboardKey.Down);
        Assert.Equal(new[] { false, false, true }, Rows(tree).Select(row => row.IsBorderSelected));
    }

    [Fact]
    public void TheExpanderHasASemanticDescriptionAndHint()
    {
        TreeViewNode inbox = N("Inbox", N("Mail"));
        SfTreeView tree = Unbound(N("Drafts"), inbox);
        tree.SemanticDescription = "Mail folders";
        Host.Show(tree);
        ExpanderView expander = Row(tree, inbox).TreeNodeView.ExpanderView;
        // The description joins the tree's SemanticDescription, the row index of Inbox and the
        // word Expander; the hint changes with the expanded state after a tap.
        Assert.Equal("Mail folders Item1 Expander", SemanticProperties.GetDescription(expander));
        Assert.Equal("  Double tap to expand", SemanticProperties.GetHint(expander));
        Tap(expander);
        Host.Run();
        Assert.Equal("  Double tap to Collapse", SemanticProperties.GetHint(Row(tree, inbox).TreeNodeView.ExpanderView));
    }

    [Fact]
    public void BoundTreeFollowsChangesOfTheNestedCollections()
    {
        Folder docs = F("Docs", F("a.txt"));
        var folders = new ObservableCollection<Folder> { docs };
        SfTreeView tree = Bound(folders);
        Host.Show(tree);
        // Docs is expanded first so its children show as rows; the insert at index 0 and the new
        // root folder both appear without rebinding.
        tree.ExpandNode(tree.View!.RootNode[0]);
        docs.Items.Insert(0, F("0.txt"));
        folders.Add(F("Music"));
        Host.Run();
        Assert.Equal(new[] { "Docs", "0.txt", "a.txt", "Music" }, Rows(tree).Select(Text));
        // This removes a.txt; removing Docs next takes 0.txt with it, leaving only Music.
        docs.Items.RemoveAt(1);
        folders.RemoveAt(0);
        Host.Run();
        Assert.Equal(new[] { "Music" }, Rows(tree).Select(Text));
    }
}
