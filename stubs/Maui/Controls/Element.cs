// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Element: the element tree (Parent, logical children),
// inherited binding context, resources lookup (own, parents', application's, then the theme's), and the handler that a window gives an attached element.
namespace Microsoft.Maui.Controls
{
    /// <summary>An element of the tree.</summary>
    public abstract class Element : BindableObject
    {
        /// <summary>Identifies the AutomationId bindable property.</summary>
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        private Element? parent;
        private IElementHandler? handler;

        /// <summary>Occurs before the handler changes.</summary>
        public event EventHandler<HandlerChangingEventArgs>? HandlerChanging;

        /// <summary>Occurs after the handler changes.</summary>
        public event EventHandler? HandlerChanged;

        /// <summary>Occurs when a child is added.</summary>
        public event EventHandler<ElementEventArgs>? ChildAdded;

        /// <summary>Occurs when a child is removed.</summary>
        public event EventHandler<ElementEventArgs>? ChildRemoved;

        /// <summary>Occurs when the parent changes.</summary>
        public event EventHandler? ParentChanged;

        /// <summary>Gets or sets the automation id.</summary>
        public string AutomationId
        {
            get => (string)this.GetValue(AutomationIdProperty);
            set => this.SetValue(AutomationIdProperty, value);
        }

        /// <summary>Gets or sets a user-defined id.</summary>
        public string? ClassId { get; set; }

        /// <summary>Gets or sets a user-defined id.</summary>
        public string? StyleId { get; set; }

        /// <summary>Gets a unique id.</summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>Gets or sets the parent element.</summary>
        public Element? Parent
        {
            get => this.parent;
            set
            {
                if (this.parent == value)
                {
                    return;
                }

                this.OnParentChanging(new ParentChangingEventArgs(this.parent, value));
                this.parent = value;
                if (value != null)
                {
                    SetInheritedBindingContext(this, value.BindingContext);
                }

                this.OnParentSet();
                this.ParentChanged?.Invoke(this, EventArgs.Empty);
                this.OnParentChanged();
                this.UpdateAttachment();
            }
        }

        /// <summary>Gets or sets the handler.</summary>
        public IElementHandler? Handler
        {
            get => this.handler;
            set
            {
                if (this.handler == value)
                {
                    return;
                }

                this.HandlerChanging?.Invoke(this, new HandlerChangingEventArgs(this.handler, value));
                this.OnHandlerChanging(new HandlerChangingEventArgs(this.handler, value));
                IElementHandler? old = this.handler;
                this.handler = value;
                if (value == null && old is ElementHandler disconnected)
                {
                    disconnected.Disconnect();
                }

                this.OnHandlerChanged();
                this.HandlerChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets the children that take part in binding-context and resource inheritance.</summary>
        internal virtual IEnumerable<Element> LogicalChildrenInternal => Array.Empty<Element>();

        /// <summary>Gets the window the element is in, if any.</summary>
        internal Window? AttachedWindow
        {
            get
            {
                Element? element = this;
                while (element != null)
                {
                    if (element is Window window)
                    {
                        return window;
                    }

                    element = element.Parent;
                }

                return null;
            }
        }

        /// <summary>Finds a named element below this one.</summary>
        public T? FindByName<T>(string name)
            where T : class
        {
            foreach (Element child in this.LogicalChildrenInternal)
            {
                if (child.StyleId == name && child is T found)
                {
                    return found;
                }

                T? below = child.FindByName<T>(name);
                if (below != null)
                {
                    return below;
                }
            }

            return null;
        }

        /// <summary>Called before the handler changes.</summary>
        protected virtual void OnHandlerChanging(HandlerChangingEventArgs args)
        {
        }

        /// <summary>Called after the handler changes.</summary>
        protected virtual void OnHandlerChanged()
        {
        }

        /// <summary>Called after the parent is set.</summary>
        protected virtual void OnParentSet()
        {
        }

        /// <summary>Called before the parent changes.</summary>
        protected virtual void OnParentChanging(ParentChangingEventArgs args)
        {
        }

        /// <summary>Called after the parent changes.</summary>
        protected virtual void OnParentChanged()
        {
        }

        /// <summary>Called when a child is added.</summary>
        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            this.ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        /// <summary>Called when a child is removed.</summary>
        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            if (child.Parent == this)
            {
                child.Parent = null;
            }

            this.ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        /// <inheritdoc/>
        protected override void OnBindingContextChanged()
        {
            foreach (Element child in this.LogicalChildrenInternal.ToList())
            {
                SetInheritedBindingContext(child, this.BindingContext);
            }

            base.OnBindingContextChanged();
        }

        /// <summary>Gets or sets the values of the theme that the element joined; they come after all other resources.</summary>
        internal ResourceDictionary? ThemeResources { get; set; }

        /// <summary>Looks a resource up in this element, its parents and the application, then in its theme.</summary>
        internal override bool TryGetResource(string key, out object? value)
        {
            if (this is VisualElement visual && visual.ResourcesIfCreated != null && visual.ResourcesIfCreated.TryGetValue(key, out value))
            {
                return true;
            }

            if (this is Application application && application.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            if (this.parent != null ? this.parent.TryGetResource(key, out value) : base.TryGetResource(key, out value))
            {
                return true;
            }

            value = null;
            return this.ThemeResources != null && this.ThemeResources.TryGetValue(key, out value);
        }

        /// <summary>Gives the element and its children a handler when they are in a window, and takes it away when not.</summary>
        internal void UpdateAttachment()
        {
            this.ApplyDynamicResources();
            bool attached = this.AttachedWindow != null;
            if (attached && this.Handler == null)
            {
                this.Handler = new ElementHandler(this);
                (this as VisualElement)?.OnAttached();
            }
            else if (!attached && this.Handler is ElementHandler)
            {
                this.Handler = null;
                (this as VisualElement)?.OnDetached();
            }

            foreach (Element child in this.LogicalChildrenInternal.ToList())
            {
                child.UpdateAttachment();
            }
        }
    }

    /// <summary>The handler that the stand-in window gives an element in it (there is no platform view).</summary>
    internal sealed class ElementHandler : IViewHandler
    {
        public ElementHandler(Element element)
        {
            this.VirtualView = element;
        }

        public object? PlatformView => null;

        public object? VirtualView { get; private set; }

        public void DisconnectHandler()
        {
            if (this.VirtualView is Element element && element.Handler == this)
            {
                element.Handler = null;
            }
        }

        internal void Disconnect()
        {
            this.VirtualView = null;
        }
    }

    /// <summary>Event data with an element.</summary>
    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element)
        {
            this.Element = element;
        }

        public Element Element { get; }
    }

    /// <summary>Event data of a handler change.</summary>
    public class HandlerChangingEventArgs : EventArgs
    {
        public HandlerChangingEventArgs(IElementHandler? oldHandler, IElementHandler? newHandler)
        {
            this.OldHandler = oldHandler;
            this.NewHandler = newHandler;
        }

        public IElementHandler? OldHandler { get; }

        public IElementHandler? NewHandler { get; }
    }

    /// <summary>Event data of a parent change.</summary>
    public class ParentChangingEventArgs : EventArgs
    {
        public ParentChangingEventArgs(Element? oldParent, Element? newParent)
        {
            this.OldParent = oldParent;
            this.NewParent = newParent;
        }

        public Element? OldParent { get; }

        public Element? NewParent { get; }
    }
}
