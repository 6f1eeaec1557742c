using System.ComponentModel;

namespace Syncfusion.TreeView.Engine
{
    /// <summary>
    /// Represents a node of the tree: its content, its child nodes, its level and its expanded state.
    /// </summary>
    public class TreeViewNode : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The content of the node.
        /// </summary>
        private object? content;

        /// <summary>
        /// Whether the node shows its child nodes.
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// Whether the node has child nodes that are not loaded yet.
        /// </summary>
        private bool hasChildNodes;

        /// <summary>
        /// Whether the node shows the loading indicator in place of its expander.
        /// </summary>
        private bool showExpanderAnimation;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewNode"/> class.
        /// </summary>
        public TreeViewNode()
        {
            // The node owns its child collection, so nodes put in it get this node as ParentNode
            // and this Level + 1.
            this.ChildNodes = new TreeViewNodeCollection(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property of the node changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the content of the node: the data item in a bound tree, any object in an unbound one.
        /// </summary>
        public object? Content
        {
            get => this.content;
            set
            {
                // Setting an equal value raises no change.
                if (!Equals(this.content, value))
                {
                    this.content = value;
                    this.OnPropertyChanged(nameof(this.Content));
                }
            }
        }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public TreeViewNodeCollection ChildNodes { get; }

        /// <summary>
        /// Gets the parent node; null for a node at the top level.
        /// </summary>
        public TreeViewNode? ParentNode { get; internal set; }

        /// <summary>
        /// Gets the depth of the node; 0 at the top level.
        /// </summary>
        public int Level { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the node shows its child nodes.
        /// </summary>
        public bool IsExpanded
        {
            get => this.isExpanded;
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.OnPropertyChanged(nameof(this.IsExpanded));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the node is selected.
        /// </summary>
        public bool IsSelected { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the node has child nodes; set it for a node whose child nodes load on demand.
        /// </summary>
        public bool HasChildNodes
        {
            // This reads true whenever children are loaded, even if the flag is false. Only a
            // change of the flag raises the event, not a change of the child count.
            get => this.hasChildNodes || this.ChildNodes.Count > 0;
            set
            {
                if (this.hasChildNodes != value)
                {
                    this.hasChildNodes = value;
                    this.OnPropertyChanged(nameof(this.HasChildNodes));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the node shows the loading indicator in place of its expander, while its child nodes load on demand.
        /// </summary>
        public bool ShowExpanderAnimation
        {
            get => this.showExpanderAnimation;
            set
            {
                if (this.showExpanderAnimation != value)
                {
                    this.showExpanderAnimation = value;
                    this.OnPropertyChanged(nameof(this.ShowExpanderAnimation));
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection that holds the node.
        /// </summary>
        internal TreeViewNodeCollection? Owner { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override string ToString()
        {
            // A null content gives an empty string.
            return this.content?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Passes a change of the tree up to the collection of the top-level nodes.
        /// </summary>
        /// <param name="node">The node that changed.</param>
        /// <param name="change">The name of what changed.</param>
        internal void RaiseTreeChanged(TreeViewNode? node, string change)
        {
            // A node that is in no collection drops the change.
            this.Owner?.RaiseTreeChanged(node, change);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> and passes the change up the tree.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Listeners on the node hear the change first, and then it climbs to the top-level
            // collection's TreeChanged.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            this.RaiseTreeChanged(this, propertyName);
        }

        #endregion
    }
}
