using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.TreeView.Engine;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Shows hierarchical data as a tree of nodes that expand and collapse, select, and move by drag and drop. The nodes come from a bound nested collection (<see cref="ItemsSource"/> and <see cref="ChildPropertyName"/>) or are made by the app (<see cref="Nodes"/>).
    /// </summary>
    public class SfTreeView : SfView, ITouchListener, IKeyboardListener
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfTreeView), null, propertyChanged: OnSourceChanged);

        /// <summary>
        /// Identifies the <see cref="ChildPropertyName"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ChildPropertyNameProperty = BindableProperty.Create(nameof(ChildPropertyName), typeof(string), typeof(SfTreeView), string.Empty, propertyChanged: OnSourceChanged);

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfTreeView), null, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.ResetContentViewItems());

        /// <summary>
        /// Identifies the <see cref="ExpanderTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ExpanderTemplateProperty = BindableProperty.Create(nameof(ExpanderTemplate), typeof(DataTemplate), typeof(SfTreeView), null, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.ResetExpanderViewItems());

        /// <summary>
        /// Identifies the <see cref="DragItemTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DragItemTemplateProperty = BindableProperty.Create(nameof(DragItemTemplate), typeof(DataTemplate), typeof(SfTreeView), null);

        /// <summary>
        /// Identifies the <see cref="EmptyView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(SfTreeView), null, propertyChanged: OnEmptyViewChanged);

        /// <summary>
        /// Identifies the <see cref="EmptyViewTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(SfTreeView), null, propertyChanged: OnEmptyViewChanged);

        /// <summary>
        /// Identifies the <see cref="ItemTemplateContextType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemTemplateContextTypeProperty = BindableProperty.Create(nameof(ItemTemplateContextType), typeof(ViewType), typeof(SfTreeView), ViewType.Default, propertyChanged: OnNodeViewChanged);

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(TreeViewSelectionMode), typeof(SfTreeView), TreeViewSelectionMode.Single, propertyChanged: (b, o, n) => ((SfTreeView)b).SelectedItems?.Clear());

        /// <summary>
        /// Identifies the <see cref="SelectedItems"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfTreeView), null, propertyChanged: OnSelectedItemsChanged, defaultValueCreator: CreateSelectedItems);

        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundProperty = BindableProperty.Create(nameof(SelectionBackground), typeof(Color), typeof(SfTreeView), Color.FromArgb("#E8DEF8"), propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.UpdateSelectedItems());

        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectionForegroundProperty = BindableProperty.Create(nameof(SelectionForeground), typeof(Color), typeof(SfTreeView), Color.FromArgb("#1C1B1F"), propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.RefreshTreeViewItems());

        /// <summary>
        /// Identifies the <see cref="FullRowSelect"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FullRowSelectProperty = BindableProperty.Create(nameof(FullRowSelect), typeof(bool), typeof(SfTreeView), false, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.UpdateSelectedItems());

        /// <summary>
        /// Identifies the <see cref="ExpanderWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ExpanderWidthProperty = BindableProperty.Create(nameof(ExpanderWidth), typeof(double), typeof(SfTreeView), 32d, propertyChanged: OnNodeViewChanged);

        /// <summary>
        /// Identifies the <see cref="Indentation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IndentationProperty = BindableProperty.Create(nameof(Indentation), typeof(double), typeof(SfTreeView), 30d, propertyChanged: OnNodeViewChanged);

        /// <summary>
        /// Identifies the <see cref="ItemHeight"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(SfTreeView), 40d, propertyChanged: OnItemHeightChanged);

        /// <summary>
        /// Identifies the <see cref="ExpanderPosition"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ExpanderPositionProperty = BindableProperty.Create(nameof(ExpanderPosition), typeof(TreeViewExpanderPosition), typeof(SfTreeView), TreeViewExpanderPosition.Start, propertyChanged: OnNodeViewChanged);

        /// <summary>
        /// Identifies the <see cref="NodeSizeMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NodeSizeModeProperty = BindableProperty.Create(nameof(NodeSizeMode), typeof(TreeViewNodeSizeMode), typeof(SfTreeView), TreeViewNodeSizeMode.None, propertyChanged: OnNodeSizeModeChanged);

        /// <summary>
        /// Identifies the <see cref="EnableHorizontalScrolling"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EnableHorizontalScrollingProperty = BindableProperty.Create(nameof(EnableHorizontalScrolling), typeof(bool), typeof(SfTreeView), false, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.RefreshTreeViewItems());

        /// <summary>
        /// Identifies the <see cref="DragStartMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DragStartModeProperty = BindableProperty.Create(nameof(DragStartMode), typeof(TreeViewDragStartMode), typeof(SfTreeView), TreeViewDragStartMode.None);

        /// <summary>
        /// Identifies the <see cref="LoadOnDemandCommand"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LoadOnDemandCommandProperty = BindableProperty.Create(nameof(LoadOnDemandCommand), typeof(ICommand), typeof(SfTreeView), null, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.RefreshTreeViewItems());

        /// <summary>
        /// Identifies the <see cref="SemanticDescription"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SemanticDescriptionProperty = BindableProperty.Create(nameof(SemanticDescription), typeof(string), typeof(SfTreeView), string.Empty, propertyChanged: (b, o, n) => ((SfTreeView)b).LayoutManager?.RefreshTreeViewItems());

        #endregion

        #region Fields

        /// <summary>
        /// How long a node is held before its drag starts.
        /// </summary>
        internal static readonly TimeSpan HoldDuration = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// How far the pointer may move while a node is held.
        /// </summary>
        private const double HoldMoveLimit = 10;

        /// <summary>
        /// The row that is pressed, waiting for the hold that starts a drag.
        /// </summary>
        private TreeViewItemInfoBase? pressedItem;

        /// <summary>
        /// Where the pointer went down.
        /// </summary>
        private Point pressedPoint;

        /// <summary>
        /// Counts presses, so a hold timer of an earlier press does nothing.
        /// </summary>
        private int pressCount;

        /// <summary>
        /// The row under the mouse.
        /// </summary>
        private TreeViewItemInfoBase? hoveredItem;

        /// <summary>
        /// The collection of selected items whose changes are followed.
        /// </summary>
        private ObservableCollection<object>? followedSelection;

        /// <summary>
        /// The drag-and-drop controller.
        /// </summary>
        private DragAndDropController? dragAndDropController;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfTreeView"/> class.
        /// </summary>
        public SfTreeView()
        {
            LicenseHelper.ValidateLicense(this, false, Syncfusion.Licensing.Platform.MAUI, string.Empty);
            // Nodes, the layout, the container and the controllers all exist before ResetView runs
            // at the end of the constructor, because it uses them.
            this.Nodes = new TreeViewNodeCollection();
            this.ItemGenerator = new ItemGenerator(this);
            this.LayoutManager = new LinearLayout(this);
            this.SelectionController = new SelectionController(this);
            this.AutoScroller = new AutoScroller(this);
            this.DragAndDropController = new DragAndDropController(this);
            this.TreeNodeContainer = new TreeNodeContainer(this);
            this.ScrollView = new ScrollView { Content = this.TreeNodeContainer };
            // The container is given each vertical offset so it can follow the scroll.
            this.ScrollView.Scrolled += (sender, e) => this.TreeNodeContainer.OnScrolled(e.ScrollY);
            this.Children.Add(this.ScrollView);
            this.AddTouchListener(this);
            this.AddKeyboardListener(this);
            // The collection made by the default value creator raises no property change, so it
            // has to be followed here by hand; otherwise the rows would not update when it
            // changes.
            this.FollowSelection(this.SelectedItems);
            // Builds the first view; with no ItemsSource this is the unbound view over Nodes.
            this.ResetView();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs at each stage of a drag of nodes: start, moves, before and after the drop.
        /// </summary>
        public event EventHandler<ItemDraggingEventArgs>? ItemDragging;

        /// <summary>
        /// Occurs when the height of a node is needed; set <see cref="QueryNodeSizeEventArgs.Height"/> and <see cref="QueryNodeSizeEventArgs.Handled"/> to give it.
        /// </summary>
        public event EventHandler<QueryNodeSizeEventArgs>? QueryNodeSize;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the collection of data items of the top-level nodes; the child items of each come from <see cref="ChildPropertyName"/>.
        /// </summary>
        public IEnumerable? ItemsSource
        {
            get => (IEnumerable?)this.GetValue(ItemsSourceProperty);
            set => this.SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the name of the property of a data item that holds its child items.
        /// </summary>
        public string ChildPropertyName
        {
            get => (string)this.GetValue(ChildPropertyNameProperty);
            set => this.SetValue(ChildPropertyNameProperty, value);
        }

        /// <summary>
        /// Gets the child property names by type of data item, for trees whose levels hold different types.
        /// </summary>
        public ObservableCollection<HierarchyPropertyDescriptor> HierarchyPropertyDescriptors { get; } = new ObservableCollection<HierarchyPropertyDescriptor>();

        /// <summary>
        /// Gets the top-level nodes of an unbound tree.
        /// </summary>
        public TreeViewNodeCollection Nodes { get; }

        /// <summary>
        /// Gets or sets the template of the content of a node.
        /// </summary>
        public DataTemplate? ItemTemplate
        {
            get => (DataTemplate?)this.GetValue(ItemTemplateProperty);
            set => this.SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the template of the expander of a node; its binding context is the node.
        /// </summary>
        public DataTemplate? ExpanderTemplate
        {
            get => (DataTemplate?)this.GetValue(ExpanderTemplateProperty);
            set => this.SetValue(ExpanderTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the template of the popup that follows the pointer during a drag.
        /// </summary>
        public DataTemplate? DragItemTemplate
        {
            get => (DataTemplate?)this.GetValue(DragItemTemplateProperty);
            set => this.SetValue(DragItemTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets what shows when the tree has no nodes: a view, or an object shown as text or through <see cref="EmptyViewTemplate"/>.
        /// </summary>
        public object? EmptyView
        {
            get => this.GetValue(EmptyViewProperty);
            set => this.SetValue(EmptyViewProperty, value);
        }

        /// <summary>
        /// Gets or sets the template that shows an <see cref="EmptyView"/> object.
        /// </summary>
        public DataTemplate? EmptyViewTemplate
        {
            get => (DataTemplate?)this.GetValue(EmptyViewTemplateProperty);
            set => this.SetValue(EmptyViewTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the binding context of <see cref="ItemTemplate"/> in a bound tree: the data item or the node.
        /// </summary>
        public ViewType ItemTemplateContextType
        {
            get => (ViewType)this.GetValue(ItemTemplateContextTypeProperty);
            set => this.SetValue(ItemTemplateContextTypeProperty, value);
        }

        /// <summary>
        /// Gets or sets how taps select nodes.
        /// </summary>
        public TreeViewSelectionMode SelectionMode
        {
            get => (TreeViewSelectionMode)this.GetValue(SelectionModeProperty);
            set => this.SetValue(SelectionModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected items: data items in a bound tree, nodes in an unbound one.
        /// </summary>
        public ObservableCollection<object>? SelectedItems
        {
            get => (ObservableCollection<object>?)this.GetValue(SelectedItemsProperty);
            set => this.SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Gets or sets the background of selected nodes.
        /// </summary>
        public Color SelectionBackground
        {
            get => (Color)this.GetValue(SelectionBackgroundProperty);
            set => this.SetValue(SelectionBackgroundProperty, value);
        }

        /// <summary>
        /// Gets or sets the text colour of the default label of selected nodes.
        /// </summary>
        public Color SelectionForeground
        {
            get => (Color)this.GetValue(SelectionForegroundProperty);
            set => this.SetValue(SelectionForegroundProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tap anywhere on the row selects the node and the selection covers the whole row, indentation included.
        /// </summary>
        public bool FullRowSelect
        {
            get => (bool)this.GetValue(FullRowSelectProperty);
            set => this.SetValue(FullRowSelectProperty, value);
        }

        /// <summary>
        /// Gets or sets the width of the expander of a node.
        /// </summary>
        public double ExpanderWidth
        {
            get => (double)this.GetValue(ExpanderWidthProperty);
            set => this.SetValue(ExpanderWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the indentation of each level.
        /// </summary>
        public double Indentation
        {
            get => (double)this.GetValue(IndentationProperty);
            set => this.SetValue(IndentationProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of a node.
        /// </summary>
        public double ItemHeight
        {
            get => (double)this.GetValue(ItemHeightProperty);
            set => this.SetValue(ItemHeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the side of a node where its expander shows.
        /// </summary>
        public TreeViewExpanderPosition ExpanderPosition
        {
            get => (TreeViewExpanderPosition)this.GetValue(ExpanderPositionProperty);
            set => this.SetValue(ExpanderPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets how the height of a node is found.
        /// </summary>
        public TreeViewNodeSizeMode NodeSizeMode
        {
            get => (TreeViewNodeSizeMode)this.GetValue(NodeSizeModeProperty);
            set => this.SetValue(NodeSizeModeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether nodes take the width of their content and the tree scrolls sideways.
        /// </summary>
        public bool EnableHorizontalScrolling
        {
            get => (bool)this.GetValue(EnableHorizontalScrollingProperty);
            set => this.SetValue(EnableHorizontalScrollingProperty, value);
        }

        /// <summary>
        /// Gets or sets how a drag of a node starts.
        /// </summary>
        public TreeViewDragStartMode DragStartMode
        {
            get => (TreeViewDragStartMode)this.GetValue(DragStartModeProperty);
            set => this.SetValue(DragStartModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the command that loads the child nodes of a node when it is expanded; its CanExecute tells whether a node has child nodes to load.
        /// </summary>
        public ICommand? LoadOnDemandCommand
        {
            get => (ICommand?)this.GetValue(LoadOnDemandCommandProperty);
            set => this.SetValue(LoadOnDemandCommandProperty, value);
        }

        /// <summary>
        /// Gets or sets the description that a screen reader says before the name of each expander.
        /// </summary>
        public string SemanticDescription
        {
            get => (string)this.GetValue(SemanticDescriptionProperty);
            set => this.SetValue(SemanticDescriptionProperty, value);
        }

        /// <summary>
        /// Gets or sets the controller of drag and drop.
        /// </summary>
        public DragAndDropController? DragAndDropController
        {
            get => this.dragAndDropController;
            set
            {
                // A null controller leaves drag off, since SendDrag then returns.
                this.dragAndDropController = value;
                if (value != null)
                {
                    value.TreeView = this;
                }
            }
        }

        /// <summary>
        /// Gets the nodes of the tree and the rows that show.
        /// </summary>
        internal TreeCollectionView? View { get; private set; }

        /// <summary>
        /// Gets the layout of the rows.
        /// </summary>
        internal LayoutBase? LayoutManager { get; }

        /// <summary>
        /// Gets the maker of the rows' views.
        /// </summary>
        internal ItemGenerator? ItemGenerator { get; }

        /// <summary>
        /// Gets the controller of selection and expanding by tap.
        /// </summary>
        internal SelectionController? SelectionController { get; }

        /// <summary>
        /// Gets the scroller that scrolls during a drag near an edge.
        /// </summary>
        internal AutoScroller? AutoScroller { get; }

        /// <summary>
        /// Gets the view that holds the rows.
        /// </summary>
        internal TreeNodeContainer TreeNodeContainer { get; }

        /// <summary>
        /// Gets the scroll view around the rows.
        /// </summary>
        internal ScrollView ScrollView { get; }

        /// <summary>
        /// Gets or sets the row of the empty view.
        /// </summary>
        internal TreeViewItemInfo? EmptyViewItem { get; set; }

        /// <summary>
        /// Gets the sort descriptors; this tree keeps the order of its source, so there are none.
        /// </summary>
        internal IReadOnlyCollection<object> SortDescriptors { get; } = Array.Empty<object>();

        /// <summary>
        /// Gets or sets the node that has the keyboard focus.
        /// </summary>
        internal TreeViewNode? FocusedNode { get; set; }

        /// <summary>
        /// Gets a value indicating whether the rows were laid out once.
        /// </summary>
        internal bool IsViewLoaded { get; private set; }

        /// <summary>
        /// Gets the width that the rows have.
        /// </summary>
        internal double AvailableWidth { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the tree lays out right to left.
        /// </summary>
        internal bool IsRTL => (((IVisualElementController)this).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) != 0;

        /// <inheritdoc/>
        bool IKeyboardListener.CanBecomeFirstResponder => true;

        #endregion

        #region Public methods

        /// <summary>
        /// Expands a node; a node whose child nodes load on demand runs <see cref="LoadOnDemandCommand"/> instead.
        /// </summary>
        /// <param name="node">The node.</param>
        public void ExpandNode(TreeViewNode? node)
        {
            if (node == null || node.IsExpanded)
            {
                return;
            }

            ICommand? command = this.LoadOnDemandCommand;
            // When there is a load-on-demand command and no child nodes yet, the node is never
            // expanded here; the command is left to load them. While the loading indicator shows,
            // the command is not run a second time.
            if (command != null && node.ChildNodes.Count == 0)
            {
                if (!node.ShowExpanderAnimation && command.CanExecute(node))
                {
                    command.Execute(node);
                }

                return;
            }

            // A node without child nodes is never marked expanded.
            if (node.HasChildNodes)
            {
                node.IsExpanded = true;
            }
        }

        /// <summary>
        /// Collapses a node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void CollapseNode(TreeViewNode? node)
        {
            if (node != null)
            {
                node.IsExpanded = false;
            }
        }

        /// <summary>
        /// Scrolls the node of an item (a node or a data item) into view.
        /// </summary>
        /// <param name="item">The node or data item.</param>
        /// <param name="disableAnimation">Whether to scroll at once.</param>
        /// <param name="canExpand">Whether to expand the parent nodes of a node that does not show.</param>
        /// <param name="scrollToPosition">Where the node comes to rest.</param>
        public void BringIntoView(object item, bool disableAnimation = false, bool canExpand = false, ScrollToPosition scrollToPosition = ScrollToPosition.Start)
        {
            TopLevelNode? rows = this.View?.RootNode;
            TreeViewNode? node = rows?.GetNode(item);
            if (rows == null || node == null || this.LayoutManager == null)
            {
                return;
            }

            bool expanded = false;
            // Every ancestor is opened, right up to the top, only when canExpand is set. The flag
            // records whether any of them was collapsed, because that changes the rows.
            for (TreeViewNode? parent = node.ParentNode; canExpand && parent != null; parent = parent.ParentNode)
            {
                expanded |= !parent.IsExpanded;
                parent.IsExpanded = true;
            }

            // The root node holds only the rows that show, so a node under a collapsed parent
            // gives a negative index and is not scrolled to.
            int index = rows.IndexOf(node);
            if (index < 0)
            {
                return;
            }

            // Scroll at once only when the rows have been laid out and nothing was just expanded.
            // Otherwise the line positions are not current yet, so the target is kept on the
            // layout manager and a measure is asked for.
            if (this.IsViewLoaded && !expanded)
            {
                this.BringIntoView(index, scrollToPosition, disableAnimation);
            }
            else
            {
                this.LayoutManager.ScrollIndex = index;
                this.LayoutManager.ScrollToPosition = scrollToPosition;
                this.TreeNodeContainer.InvalidateMeasure();
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Raises <see cref="ItemDragging"/>.
        /// </summary>
        /// <param name="args">The event data.</param>
        internal void RaiseItemDraggingEvent(ItemDraggingEventArgs args)
        {
            this.ItemDragging?.Invoke(this, args);
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="QueryNodeSize"/> has handlers.
        /// </summary>
        /// <returns>True when heights are asked.</returns>
        internal bool CanQueryNodeSize()
        {
            return this.QueryNodeSize != null;
        }

        /// <summary>
        /// Raises <see cref="QueryNodeSize"/>.
        /// </summary>
        /// <param name="args">The event data.</param>
        internal void RaiseQueryNodeSize(QueryNodeSizeEventArgs args)
        {
            this.QueryNodeSize?.Invoke(this, args);
        }

        /// <summary>
        /// Gives the drag popup its look.
        /// </summary>
        internal void SetTargetNodeStyle()
        {
            DragView? dragView = this.DragAndDropController?.DragView;
            if (dragView != null)
            {
                dragView.Background = new SolidColorBrush(DragView.PopupColor);
            }
        }

        /// <summary>
        /// Gets the template of the content or the expander of a node, chosen by a template selector when there is one.
        /// </summary>
        /// <param name="itemInfo">The row of the node.</param>
        /// <param name="isExpander">Whether the expander template is wanted.</param>
        /// <returns>The template, or null.</returns>
        internal DataTemplate? GetDataTemplate(TreeViewItemInfoBase itemInfo, bool isExpander)
        {
            DataTemplate? template = isExpander ? this.ExpanderTemplate : this.ItemTemplate;
            // A selector gets the node for the expander, and the content's binding context for the
            // content.
            if (template is DataTemplateSelector selector && itemInfo.Node != null && this.ItemGenerator != null)
            {
                return selector.SelectTemplate(isExpander ? itemInfo.Node : this.ItemGenerator.GetViewBindingContext(itemInfo), this);
            }

            return template;
        }

        /// <summary>
        /// Checks the expander of a row before it is updated: whether a node that loads on demand has child nodes, and whether the loading indicator or the expander is to show.
        /// </summary>
        /// <param name="itemInfo">The row.</param>
        internal void ValidateExpanderView(TreeViewItemInfoBase itemInfo)
        {
            TreeViewNode? node = itemInfo.Node;
            if (node == null)
            {
                return;
            }

            ICommand? command = this.LoadOnDemandCommand;
            // For a node that has not loaded anything yet and is not loading, the command's
            // CanExecute decides whether it counts as having child nodes and so shows an expander.
            if (command != null && node.ChildNodes.Count == 0 && !node.ShowExpanderAnimation)
            {
                node.HasChildNodes = command.CanExecute(node);
            }

            ExpanderView? expander = itemInfo.TreeNodeView?.ExpanderView;
            // The expander is made again when the progress indicator it shows no longer matches
            // the node's loading state.
            if (expander != null && (expander.Content is ProgressIndicator) != node.ShowExpanderAnimation)
            {
                itemInfo.NeedToReloadExpanderView = true;
            }
        }

        /// <summary>
        /// Gets the template that now applies to the expander or content of a row, and marks the view to be made again when it is not the template in use.
        /// </summary>
        /// <param name="itemInfo">The row.</param>
        /// <param name="isExpander">Whether the expander is checked.</param>
        /// <returns>The template that applies.</returns>
        internal DataTemplate? ValidateExpanderAndContentViewToRefresh(TreeViewItemInfoBase itemInfo, bool isExpander = false)
        {
            TreeNodeView? nodeView = itemInfo.TreeNodeView;
            DataTemplate? template = this.GetDataTemplate(itemInfo, isExpander);
            // Templates are compared by reference, so a selector that returns a new instance makes
            // the view again.
            if (nodeView != null && template != null)
            {
                if (isExpander && template != nodeView.ExpanderTemplate)
                {
                    itemInfo.NeedToReloadExpanderView = true;
                }
                else if (!isExpander && template != nodeView.ContentViewTemplate)
                {
                    itemInfo.NeedToReloadContentView = true;
                }
            }

            return template;
        }

        /// <summary>
        /// Gets a value indicating whether an empty view is set.
        /// </summary>
        /// <returns>True when there is an empty view.</returns>
        internal bool HasEmptyView()
        {
            return this.EmptyView != null;
        }

        /// <summary>
        /// Gets a value indicating whether the empty view object shows through <see cref="EmptyViewTemplate"/>.
        /// </summary>
        /// <returns>True when the template shows the empty view.</returns>
        internal bool ShowEmptyViewTemplate()
        {
            // A view shows as itself; only other objects go through the template.
            return this.EmptyViewTemplate != null && this.EmptyView != null && this.EmptyView is not Microsoft.Maui.Controls.View;
        }

        /// <summary>
        /// Scrolls a row into view.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <param name="position">Where the row comes to rest.</param>
        /// <param name="disableAnimation">Whether to scroll at once.</param>
        internal void BringIntoView(int index, ScrollToPosition position, bool disableAnimation)
        {
            var rows = this.TreeNodeContainer.ScrollRows;
            // An index outside the rows is ignored.
            if (index < 0 || index >= rows.LineCount)
            {
                return;
            }

            double start = rows.GetLineStart(index);
            double size = rows.GetLineSize(index);
            double current = rows.ScrollValue;
            // With start 400, size 40 and a view of 300: Start gives 400, End gives 140 and Center
            // gives 270. Any other position moves as little as it can: a row above the view goes
            // to the top, a row below lines its bottom up with the view's bottom, and a row
            // already in view leaves the offset as it is.
            double offset = position switch
            {
                ScrollToPosition.Start => start,
                ScrollToPosition.End => start + size - rows.ViewSize,
                ScrollToPosition.Center => start - ((rows.ViewSize - size) / 2),
                _ => start < current ? start : start + size > current + rows.ViewSize ? start + size - rows.ViewSize : current,
            };
            // The scroll is not awaited, and the horizontal offset is kept.
            _ = this.ScrollView.ScrollToAsync(this.ScrollView.ScrollX, offset, !disableAnimation);
        }

        /// <summary>
        /// Gets the row at a point of the tree view.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>The row, or null.</returns>
        internal TreeViewItemInfoBase? GetItemInfoAt(Point point)
        {
            var line = this.TreeNodeContainer.ScrollRows.GetVisibleLineAtPoint(point.Y);
            TopLevelNode? rows = this.View?.RootNode;
            // A line beyond the rows, when the two are out of step, gives no row.
            return line == null || rows == null || line.LineIndex >= rows.Count ? null : this.LayoutManager?.GetItemInfo(rows[line.LineIndex]);
        }

        #endregion

        #region Layout

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            this.AvailableWidth = widthConstraint;
            // An infinite height, as inside a stack, is replaced by the largest double, so no row
            // falls outside the view size.
            this.TreeNodeContainer.ScrollRows.ViewSize = double.IsInfinity(heightConstraint) ? double.MaxValue : heightConstraint;
            this.ScrollView.Orientation = this.EnableHorizontalScrolling ? ScrollOrientation.Both : ScrollOrientation.Vertical;
            Size size = this.ScrollView.Measure(widthConstraint, heightConstraint);
            // An unbounded side takes the measured content size, and a bounded side fills the
            // constraint.
            return new Size(double.IsInfinity(widthConstraint) ? size.Width : widthConstraint, double.IsInfinity(heightConstraint) ? size.Height : heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            // The arranged height replaces the value set during measure.
            this.TreeNodeContainer.ScrollRows.ViewSize = bounds.Height;
            this.ScrollView.Arrange(bounds);
            // From here on, BringIntoView scrolls at once and added rows animate.
            this.IsViewLoaded = true;
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // IsRTL comes from the effective flow direction, so the rows are laid out again when
            // it changes.
            if (propertyName == nameof(this.FlowDirection))
            {
                this.LayoutManager?.RefreshTreeViewItems();
            }
        }

        #endregion

        #region Input

        /// <inheritdoc/>
        void ITouchListener.OnTouch(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            Point point = e.TouchPoint;
            DragAndDropController? dragController = this.DragAndDropController;
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    this.pressedItem = this.GetItemInfoAt(point);
                    this.pressedPoint = point;
                    // Each press gets its own number, and the hold timer carries it. If press 1 is
                    // released and press 2 lands on another row before press 1's timer fires, the
                    // numbers differ, so that timer does nothing.
                    int press = ++this.pressCount;
                    if (this.pressedItem != null && this.DragStartMode == TreeViewDragStartMode.OnHold)
                    {
                        this.Dispatcher.DispatchDelayed(HoldDuration, () => this.OnHold(press));
                    }

                    break;
                case PointerActions.Moved:
                case PointerActions.Entered:
                    // Only a mouse hovers; touch moves never change the hover.
                    if (e.PointerDeviceType == PointerDeviceType.Mouse)
                    {
                        this.SetHoveredItem(this.GetItemInfoAt(point));
                    }

                    if (dragController != null && dragController.IsInDragging && dragController.DraggedNode != null)
                    {
                        this.SendDrag(dragController.DraggedNode, GestureStatus.Running, point);
                    }
                    else if (this.pressedItem != null && point.Distance(this.pressedPoint) > HoldMoveLimit)
                    {
                        // Moving more than 10 units from the press point cancels the pending hold;
                        // a move of exactly 10 keeps it.
                        this.pressedItem = null;
                    }

                    break;
                case PointerActions.Released:
                case PointerActions.Cancelled:
                    // The pending hold is dropped before the drag ends. Released finishes the drag
                    // and Cancelled cancels it.
                    this.pressedItem = null;
                    if (dragController != null && dragController.IsInDragging && dragController.DraggedNode != null)
                    {
                        this.SendDrag(dragController.DraggedNode, e.Action == PointerActions.Released ? GestureStatus.Completed : GestureStatus.Canceled, point);
                    }

                    break;
                case PointerActions.Exited:
                    this.SetHoveredItem(null);
                    break;
            }
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            TopLevelNode? rows = this.View?.RootNode;
            // With no rows, keys are not handled.
            if (rows == null || rows.Count == 0 || this.LayoutManager == null)
            {
                return;
            }

            // A focus that is not among the shown rows starts from the first row.
            int index = Math.Max(rows.IndexOf(this.FocusedNode), 0);
            switch (args.Key)
            {
                case KeyboardKey.Down:
                    // With no focus yet, Down lands on the first row rather than the second.
                    index = this.FocusedNode == null ? 0 : Math.Min(index + 1, rows.Count - 1);
                    break;
                case KeyboardKey.Up:
                    index = Math.Max(index - 1, 0);
                    break;
                case KeyboardKey.Right:
                    // Right and Left act on the focused row and leave the focus where it is.
                    this.ExpandNode(rows[index]);
                    break;
                case KeyboardKey.Left:
                    this.CollapseNode(rows[index]);
                    break;
                case KeyboardKey.Enter:
                case KeyboardKey.Space:
                    this.SelectionController?.SelectNode(rows[index]);
                    break;
                default:
                    // Other keys go unhandled and leave the focus unchanged.
                    return;
            }

            this.FocusedNode = rows[index];
            this.LayoutManager.UpdateFocusBorderItems();
            // The focused row is scrolled at once, and only as far as needed to show it.
            this.BringIntoView(index, ScrollToPosition.MakeVisible, true);
            args.Handled = true;
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Makes the selected items collection.
        /// </summary>
        /// <param name="bindable">The tree view.</param>
        /// <returns>An empty collection.</returns>
        private static object CreateSelectedItems(BindableObject bindable)
        {
            return new ObservableCollection<object>();
        }

        /// <summary>
        /// Makes the nodes again when the source or the child property changes.
        /// </summary>
        private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTreeView)bindable).ResetView();
        }

        /// <summary>
        /// Makes the empty view again when it or its template changes.
        /// </summary>
        private static void OnEmptyViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTreeView)bindable).LayoutManager?.ResetTreeViewItems(TreeViewItemType.EmptyView, true);
        }

        /// <summary>
        /// Makes the node views again when their arrangement changes.
        /// </summary>
        private static void OnNodeViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTreeView)bindable).LayoutManager?.ResetTreeViewItems();
        }

        /// <summary>
        /// Lays the rows out again at the new height.
        /// </summary>
        private static void OnItemHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfTreeView treeView = (SfTreeView)bindable;
            // The line size is set before the refresh, so the rows are laid out at the new height.
            treeView.TreeNodeContainer.ScrollRows.DefaultLineSize = (double)newValue;
            treeView.LayoutManager?.RefreshTreeViewItems();
        }

        /// <summary>
        /// Follows or stops following the size changes of the nodes' content.
        /// </summary>
        private static void OnNodeSizeModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LayoutBase? layout = ((SfTreeView)bindable).LayoutManager;
            // The handlers are unwired first, so wiring them again never doubles them.
            layout?.UnWireMeasureInvalidateEvent();
            layout?.WireMeasureInvalidateEvent();
            layout?.RefreshTreeViewItems();
        }

        /// <summary>
        /// Follows the new collection of selected items.
        /// </summary>
        private static void OnSelectedItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfTreeView treeView = (SfTreeView)bindable;
            // A null collection only stops following the old one.
            treeView.FollowSelection(newValue as ObservableCollection<object>);
            treeView.LayoutManager?.UpdateSelectedItems();
        }

        /// <summary>
        /// Makes the nodes from <see cref="ItemsSource"/>, or takes <see cref="Nodes"/>, and lays the rows out anew.
        /// </summary>
        private void ResetView()
        {
            if (this.View != null)
            {
                // The old view is detached and unhooked, so its row and node changes no longer
                // reach this tree.
                this.View.Detach();
                this.View.RootNode.RowsChanged -= this.OnRowsChanged;
                this.View.RootNode.NodeChanged -= this.OnNodeChanged;
            }

            IEnumerable? source = this.ItemsSource;
            // The child property name is looked up for each item, so different levels can name
            // different properties.
            this.View = source == null ? new TreeUnboundCollectionView(this.Nodes) : new TreeNestedCollectionView(source, item => SfTreeViewHelper.GetChildPropertyName(this, item));
            this.View.RootNode.RowsChanged += this.OnRowsChanged;
            this.View.RootNode.NodeChanged += this.OnNodeChanged;
            // The focus and the selection point at nodes or items of the old view, so both are
            // dropped.
            this.FocusedNode = null;
            this.SelectedItems?.Clear();
            this.LayoutManager?.UnLoadTreeViewItems();
            this.LayoutManager?.UpdateRowCount();
            this.TreeNodeContainer.InvalidateMeasure();
        }

        /// <summary>
        /// Takes added or removed rows into the layout; rows added below a node come in with an animation.
        /// </summary>
        private void OnRowsChanged(NotifyCollectionChangedAction action, int index, int count)
        {
            if (this.LayoutManager == null || this.View == null)
            {
                return;
            }

            // Only rows added after the first layout come in with an animation, under the parent
            // of the first added row.
            if (action == NotifyCollectionChangedAction.Add && this.IsViewLoaded)
            {
                this.LayoutManager.NodeInAnimation = this.View.RootNode[index].ParentNode!;
            }

            this.LayoutManager.ProcessCollectionChanged(action, index, count);
        }

        /// <summary>
        /// Updates the row of a node whose shown property changed.
        /// </summary>
        private void OnNodeChanged(TreeViewNode node, string propertyName)
        {
            this.LayoutManager?.RefreshTreeViewItem(node);
        }

        /// <summary>
        /// Updates the rows when the selected items change.
        /// </summary>
        private void FollowSelection(ObservableCollection<object>? selection)
        {
            if (this.followedSelection != null)
            {
                // The old collection is unhooked before the new one is hooked. Setting the same
                // collection again leaves it hooked once.
                this.followedSelection.CollectionChanged -= this.OnSelectionCollectionChanged;
            }

            this.followedSelection = selection;
            if (selection != null)
            {
                selection.CollectionChanged += this.OnSelectionCollectionChanged;
            }
        }

        /// <summary>
        /// Updates the rows when the selected items change.
        /// </summary>
        private void OnSelectionCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            this.LayoutManager?.UpdateSelectedItems();
        }

        /// <summary>
        /// Starts the drag of the pressed row when it is still held.
        /// </summary>
        private void OnHold(int press)
        {
            // The drag starts only if this is still the latest press and the row was not let go or
            // moved past the limit. The pending row is cleared first, so later moves follow the
            // drag and not the hold.
            if (press == this.pressCount && this.pressedItem != null)
            {
                TreeViewItemInfoBase item = this.pressedItem;
                this.pressedItem = null;
                this.SendDrag(item, GestureStatus.Started, this.pressedPoint);
            }
        }

        /// <summary>
        /// Passes a stage of a drag to the drag-and-drop controller, with the point relative to the dragged row.
        /// </summary>
        private void SendDrag(TreeViewItemInfoBase itemInfo, GestureStatus status, Point point)
        {
            TreeViewItem? element = itemInfo.Element;
            if (element == null || this.DragAndDropController == null)
            {
                return;
            }

            // Adding the scroll offset gives the point in content coordinates, and taking away the
            // row's position makes it relative to the row. For example, Y 50 with ScrollY 200 and
            // the row at Y 240 gives 10.
            var touch = new Point(point.X + this.ScrollView.ScrollX - element.X, point.Y + this.ScrollView.ScrollY - element.Y);
#pragma warning disable IL2026, IL3050
            this.DragAndDropController.HandleTouchInteraction(itemInfo, status, touch, point);
#pragma warning restore IL2026, IL3050
        }

        /// <summary>
        /// Moves the mouse hover to a row.
        /// </summary>
        private void SetHoveredItem(TreeViewItemInfoBase? itemInfo)
        {
            if (this.hoveredItem == itemInfo)
            {
                return;
            }

            // Only a row that still has an element is unmarked.
            if (this.hoveredItem != null && this.hoveredItem.Element != null)
            {
                this.hoveredItem.IsMouseHover = false;
            }

            // A row without an element is not kept as the hovered row.
            this.hoveredItem = itemInfo?.Element == null ? null : itemInfo;
            if (this.hoveredItem != null)
            {
                this.hoveredItem.IsMouseHover = true;
            }
        }

        #endregion
    }
}
