// The host part for SfTreeView: a bound folder tree and an unbound mail tree, each job exercised once through the
// listener interfaces a platform would call, and what the tree then shows.
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Maui.Dispatching;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.TreeView;
using Syncfusion.TreeView.Engine;

namespace Example;

/// <summary>Shows an SfTreeView.</summary>
internal static class TreeViewExample
{
    /// <summary>Runs the example.</summary>
    internal static int Run(string[] args)
    {
        var pictures = new Folder("Pictures", new Folder("cat.png"));
        // Order matters: folders[0] is Documents and folders[1] is Music, and both are fetched by
        // index below.
        var folders = new ObservableCollection<Folder> { new Folder("Documents", new Folder("cv.pdf"), new Folder("notes.txt")), new Folder("Music"), pictures };
        // ChildPropertyName makes the tree read each Folder's children from Items, and the
        // template binds each row's Label text to Name.
        var bound = new SfTreeView
        {
            ItemsSource = folders,
            ChildPropertyName = nameof(Folder.Items),
            ItemTemplate = new DataTemplate(() => Bound(new Label(), nameof(Folder.Name))),
            DragStartMode = TreeViewDragStartMode.OnHold,
            SemanticDescription = "Folders",
        };
        bound.ItemDragging += (s, e) => Console.WriteLine($"  ItemDragging {e.Action}: {e.DropPosition} {e.TargetNode?.Content}");
        // The tree must be laid out by this call, because rows are read right after it.
        Program.Show(bound, 300, 400);
        Console.WriteLine($"bound tree: {Rows(bound)}");

        // The expander view of the Documents row receives the tap directly through its tap
        // listener.
        Tap(Row(bound, folders[0]).TreeNodeView.ExpanderView);
        Program.RunDispatcher();
        Console.WriteLine($"tap the expander of Documents: {Rows(bound)}");
        ExpanderView expander = Row(bound, folders[0]).TreeNodeView.ExpanderView;
        // The hint is trimmed before printing, so surrounding whitespace does not show.
        Console.WriteLine($"  semantics: \"{SemanticProperties.GetDescription(expander)}\", hint \"{SemanticProperties.GetHint(expander).Trim()}\"");

        // Tapping the content view rather than the expander selects the row; SelectedItems holds
        // Folder data items, cast back to read their names.
        Tap(Row(bound, folders[1]).TreeNodeView.ContentView);
        Console.WriteLine($"tap Music: selected {string.Join(", ", bound.SelectedItems!.Cast<Folder>().Select(f => f.Name))}, row fill {Fill(Row(bound, folders[1]))}");

        Console.WriteLine("hold Pictures and drop it into Music:");
        // With Documents expanded, Pictures is the fifth row, and y 180 is expected to land on it;
        // Touch always uses x 150.
        Touch(bound, PointerActions.Pressed, 180);
        // Waiting the full HoldDuration satisfies DragStartMode.OnHold, so the drag starts before
        // the first move.
        RunFor(SfTreeView.HoldDuration);
        // A move of two pixels keeps the pointer over Pictures itself, so the invalid-drop icon
        // state over the source is printed.
        Touch(bound, PointerActions.Moved, 182);
        // Single throws unless exactly one DragView child exists, so the hold above must have
        // started the drag.
        DragView popup = bound.Children.OfType<DragView>().Single();
        Console.WriteLine($"  over itself: popup at {popup.Bounds}, invalid-drop icon shown: {popup.InvalidDropLabel!.IsVisible}");
        Touch(bound, PointerActions.Moved, 140);
        Console.WriteLine($"  over Music: popup at {popup.Bounds}, invalid-drop icon shown: {popup.InvalidDropLabel!.IsVisible}");
        // Release happens over Music at y 140; Music's own Items collection is printed afterwards
        // to show whether the drop reached the bound data.
        Touch(bound, PointerActions.Released, 140);
        Program.RunDispatcher();
        Console.WriteLine($"  source: Music holds {string.Join(", ", folders[1].Items.Select(f => f.Name))}; tree: {Rows(bound)}");

        TreeViewNode server = Node("Server");
        TreeViewNode inbox = Node("Inbox", Node("Mail 1"), Node("Mail 2"));
        // EmptyView is shown only while Nodes is empty, which is why it is read before any node is
        // added.
        var mail = new SfTreeView { ExpanderPosition = TreeViewExpanderPosition.End, EmptyView = "No mail folders" };
        Program.Show(mail, 300, 200);
        Console.WriteLine($"unbound tree without nodes shows its empty view: \"{((Label)mail.EmptyViewItem!.Element.Content!).Text}\"");
        mail.Nodes.Add(inbox);
        mail.Nodes.Add(Node("Sent"));
        mail.Nodes.Add(server);
        // The command's CanExecute passes only for the node whose Content is the string "Server";
        // Execute shows the loading animation, then one second later adds Archive, stops the
        // animation and expands the node.
        mail.LoadOnDemandCommand = new Command(
            parameter =>
            {
                var node = (TreeViewNode)parameter!;
                node.ShowExpanderAnimation = true;
                // The child is added on a delayed dispatch, so nothing changes until the
                // dispatcher reaches it.
                mail.Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1), () =>
                {
                    node.ChildNodes.Add(Node("Archive"));
                    node.ShowExpanderAnimation = false;
                    node.IsExpanded = true;
                });
            },
            parameter => ((TreeViewNode)parameter!).Content as string == "Server");
        Program.RunDispatcher();
        // The expander's X is printed to show that ExpanderPosition End moves it away from the
        // row's start.
        Console.WriteLine($"unbound tree, expander at End (x {Row(mail, inbox).TreeNodeView.ExpanderView.X}): {Rows(mail)}");
        Tap(Row(mail, server).TreeNodeView.ExpanderView);
        // 300 ms is shorter than the one-second delay in the command, so the expander should still
        // hold the ProgressIndicator at this point.
        RunFor(TimeSpan.FromMilliseconds(300));
        Console.WriteLine($"tap the expander of Server: loading indicator {Row(mail, server).TreeNodeView.ExpanderView.Content is ProgressIndicator}; a second later: {Then(mail)}");

        // Inbox is expanded first so that Mail 3 is added to rows already visible.
        inbox.IsExpanded = true;
        Program.RunDispatcher();
        inbox.ChildNodes.Add(Node("Mail 3"));
        // The opacity is sampled only 100 ms after the add; Then runs the dispatcher before the
        // rows are printed.
        RunFor(TimeSpan.FromMilliseconds(100));
        Console.WriteLine($"add Mail 3: its opacity {Row(mail, inbox.ChildNodes[2]).Element.Opacity:0.00} a tenth of a second later, {Then(mail)}");

        // The layout is switched to right to left only for the one reading below and restored
        // right after it, so later output is left to right.
        mail.FlowDirection = FlowDirection.RightToLeft;
        mail.ExpanderPosition = TreeViewExpanderPosition.Start;
        Program.RunDispatcher();
        Console.WriteLine($"right to left, expander at Start: Inbox expander x {Row(mail, inbox).TreeNodeView.ExpanderView.X}, Mail 1 node view x {Row(mail, inbox.ChildNodes[0]).TreeNodeView.X}");
        mail.FlowDirection = FlowDirection.LeftToRight;

        // Every node is marked Handled, but only Inbox gets height 60; all others keep the height
        // the event brought in.
        mail.QueryNodeSize += (s, e) =>
        {
            e.Height = e.Node == inbox ? 60 : e.Height;
            e.Handled = true;
        };
        // The handler is attached before ItemHeight changes, so the re-layout this triggers
        // already applies it.
        mail.ItemHeight = 30;
        Program.RunDispatcher();
        Console.WriteLine($"item height 30, Inbox 60 by QueryNodeSize: row tops {Tops(mail)}");
        // ScrollY is read immediately after the call, without a dispatcher run in between.
        mail.BringIntoView(server, true, false, ScrollToPosition.End);
        Console.WriteLine($"bring Server into view at End: scrolled to {mail.ScrollView.ScrollY}");
        mail.NodeSizeMode = TreeViewNodeSizeMode.Dynamic;
        // Tops cuts Content at its first comma, so this longer text still prints as "Mail 1".
        inbox.ChildNodes[0].Content = "Mail 1, with a subject long enough to wrap";
        Program.RunDispatcher();
        Console.WriteLine($"dynamic heights: row tops {Tops(mail)}");


        ((ITouchListener)mail).OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, new Point(100, 10)));
        // The same point the mouse moved to is used to look up the hovered row, and a row is
        // assumed to be there.
        var hovered = (TreeViewItemInfoBase)mail.GetItemInfoAt(new Point(100, 10))!;
        ((IKeyboardListener)mail).OnKeyDown(new KeyEventArgs(KeyboardKey.Down));
        // FocusedNode is assumed set after Down and is looked up again to get its row.
        var focused = Row(mail, mail.FocusedNode!);
        Console.WriteLine($"mouse over {hovered.Node.Content} (fill {Fill(hovered)}); key Down focuses {focused.Node.Content} (border {focused.IsBorderSelected})");

        // Multiple selection lets the two taps below both stay selected, so the drag carries two
        // items.
        var projects = new SfTreeView { DragStartMode = TreeViewDragStartMode.OnHold, SelectionMode = TreeViewSelectionMode.Multiple };
        // Twelve top-level projects, each with one task, are more rows than 200 pixels show, so
        // the tree can scroll during the drag.
        for (int index = 0; index < 12; index++)
        {
            projects.Nodes.Add(Node($"Project {index}", Node($"Task {index}")));
        }

        // AutoExpandDelay is 1 s, so the 1.1 s wait below is just long enough to exceed it.
        projects.DragAndDropController!.AutoExpandDelay = TimeSpan.FromSeconds(1);
        // Only the Dropping action is cancelled, so the drag, scrolling and auto-expand still run
        // and only the drop is refused; the node count stays 12.
        projects.ItemDragging += (s, e) => e.Cancel = e.Action == DragAction.Dropping;
        Program.Show(projects, 300, 200);
        Tap(Row(projects, projects.Nodes[0]).TreeNodeView.ContentView);
        Tap(Row(projects, projects.Nodes[1]).TreeNodeView.ContentView);
        // y 20 lies in the first row, Project 0, which is already selected.
        Touch(projects, PointerActions.Pressed, 20);
        RunFor(SfTreeView.HoldDuration);
        Console.WriteLine($"projects: select two, hold Project 0: popup count {projects.Children.OfType<DragView>().Single().DraggingItemsCountLabel!.Text}");
        // y 195 is five pixels above the bottom of the 200-high tree, which is where held-edge
        // scrolling is tested.
        Touch(projects, PointerActions.Moved, 195);
        RunFor(TimeSpan.FromMilliseconds(500));
        Console.WriteLine($"  held at the bottom edge for half a second: scrolled to {projects.ScrollView.ScrollY}");
        // The line at y 100 is taken after the scroll; Origin plus half its Size is its centre, so
        // a line at Origin 80 with Size 40 gives y 100.
        var line = projects.TreeNodeContainer.ScrollRows.GetVisibleLineAtPoint(100)!;
        Touch(projects, PointerActions.Moved, line.Origin + (line.Size / 2));
        RunFor(TimeSpan.FromMilliseconds(1100));
        // The line's LineIndex indexes View.RootNode to find which node was under the pointer.
        Console.WriteLine($"  held over {projects.View!.RootNode[line.LineIndex].Content} for 1.1 s (auto-expand delay 1 s): expanded {projects.View.RootNode[line.LineIndex].IsExpanded}");
        Touch(projects, PointerActions.Released, line.Origin + (line.Size / 2));
        Program.RunDispatcher();
        Console.WriteLine($"  ItemDragging cancels the drop: top-level nodes still {projects.Nodes.Count}, first {projects.Nodes[0].Content}");
        return 0;
    }

    /// <summary>
    /// Children are added in the order given, so Node("Inbox", Node("Mail 1"), Node("Mail 2"))
    /// lists Mail 1 first.
    /// </summary>
    private static TreeViewNode Node(string content, params TreeViewNode[] children)
    {
        var node = new TreeViewNode { Content = content };
        foreach (TreeViewNode child in children)
        {
            node.ChildNodes.Add(child);
        }

        return node;
    }

    /// <summary>
    /// The binding always targets Label.TextProperty, whatever view is passed in.
    /// </summary>
    private static View Bound(View view, string path)
    {
        view.SetBinding(Label.TextProperty, path);
        return view;
    }

    /// <summary>
    /// GetItemInfo receives either a bound data item such as a Folder or a TreeViewNode;
    /// LayoutManager is assumed non-null.
    /// </summary>
    private static TreeViewItemInfoBase Row(SfTreeView tree, object item) => tree.LayoutManager!.GetItemInfo(item);

    /// <summary>
    /// The tap goes straight to the view's own tap listener at the local point (2, 2), so the view
    /// must implement ITapGestureListener.
    /// </summary>
    private static void Tap(View view) => ((ITapGestureListener)view).OnTap(new TapEventArgs(new Point(2, 2), 1));

    /// <summary>
    /// x is fixed at 150, so only the y coordinate chooses the row.
    /// </summary>
    private static void Touch(SfTreeView tree, PointerActions action, double y) =>
        ((ITouchListener)tree).OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, action, new Point(150, y)));

    private static string Then(SfTreeView tree)
    {
        Program.RunDispatcher();
        return Rows(tree);
    }

    /// <summary>
    /// Hidden items and items with no node are left out, and the rest are ordered by ItemIndex
    /// rather than by child order.
    /// </summary>
    private static IEnumerable<TreeViewItemInfoBase> Shown(SfTreeView tree) => tree.TreeNodeContainer.Children.OfType<TreeViewItem>()
        .Where(item => item.IsVisible && item.TreeViewItemInfo?.Node != null).Select(item => item.TreeViewItemInfo!).OrderBy(info => info.ItemIndex);

    private static string Rows(SfTreeView tree) => string.Join(" | ", Shown(tree).Select(row =>
    {
        // A hidden expander gives no glyph, so leaf rows get no marker.
        View? glyph = row.TreeNodeView.ExpanderView.IsVisible ? row.TreeNodeView.ExpanderView.Content : null;
        // Only three glyph codes map to a marker; any other text, or no Label, yields an empty
        // string.
        string expander = (glyph as Label)?.Text switch { "\uE705" => "v ", "\uE706" => "> ", "\uE707" => "< ", _ => string.Empty };
        // The indent is two dots per level, so a node at level 1 such as cv.pdf prints as
        // "..cv.pdf".
        return $"{new string('.', row.Node.Level * 2)}{expander}{((Label)row.TreeNodeView.ContentView.Content!).Text}";
    }));

    /// <summary>
    /// Content is cut at its first comma, so a wrapped subject still shows only the node's leading
    /// name.
    /// </summary>
    private static string Tops(SfTreeView tree) => string.Join(", ", Shown(tree).Select(row => $"{row.Node.Content!.ToString()!.Split(',')[0]} {row.Element.Y}"));

    /// <summary>
    /// The current dispatcher is cast to Dispatcher to run it for a fixed span; the cast throws for
    /// any other type.
    /// </summary>
    private static void RunFor(TimeSpan span) => ((Dispatcher)Dispatcher.GetForCurrentThread()!).Run(span);

    private static string Fill(TreeViewItemInfoBase row)
    {
        // DispatchProxy.Create returns an ICanvas whose every call is routed to
        // FillRecorder.Invoke.
        ICanvas canvas = DispatchProxy.Create<ICanvas, FillRecorder>();
        row.Element.Draw(canvas, new RectF(0, 0, (float)row.Element.Width, (float)row.Element.Height));
        // "none" means no FillRectangle call happened during the draw.
        return ((FillRecorder)(object)canvas).Filled?.ToArgbHex(true) ?? "none";
    }

    /// <summary>A data item of the bound tree.</summary>
    private sealed class Folder
    {
        /// <summary>
        /// The given children are copied into a new observable collection.
        /// </summary>
        public Folder(string name, params Folder[] items)
        {
            this.Name = name;
            this.Items = new ObservableCollection<Folder>(items);
        }

        public string Name { get; }

        public ObservableCollection<Folder> Items { get; }

        /// <summary>
        /// Name is returned so that printing a node's data item shows the folder name.
        /// </summary>
        public override string ToString() => this.Name;
    }

    /// <summary>A canvas that keeps the colour of the last filled rectangle.</summary>
    public class FillRecorder : DispatchProxy
    {
        /// <summary>
        /// The colour from the most recent FillColor assignment, held until a rectangle is filled.
        /// </summary>
        private Color? fill;

        /// <summary>
        /// Takes the pending colour at each FillRectangle, so after a draw it holds the fill of the
        /// last rectangle only.
        /// </summary>
        public Color? Filled { get; private set; }

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            // A FillColor assignment arrives as a call to its setter method, set_FillColor.
            if (method!.Name == "set_FillColor")
            {
                this.fill = (Color?)args![0];
            }
            else if (method.Name == "FillRectangle")
            {
                // Only FillRectangle records the colour; other fill calls are ignored.
                this.Filled = this.fill;
            }

            // Value-type results get a default instance and all others null.
            return method.ReturnType != typeof(void) && method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
