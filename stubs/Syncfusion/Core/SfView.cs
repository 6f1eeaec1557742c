// Stand-in for Syncfusion.Maui.Core's SfView (the maker's base of drawn views): children that it measures and
// arranges through MeasureContent and ArrangeContent (mirrored in a right-to-left layout, as the platform does), drawing through OnDraw, and semantics nodes.
using System.Collections.ObjectModel;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Core
{
    /// <summary>When a view draws itself relative to its children.</summary>
    public enum DrawingOrder
    {
        NoDraw,
        BelowContent,
        AboveContent,
        AboveContentWithTouch,
        ReplaceContent,
        AboveContentLate,
    }

    /// <summary>A view that draws itself and holds children.</summary>
    public abstract class SfView : View, IDrawable, IDisposable
    {
        private readonly ChildCollection children;

        protected SfView()
        {
            this.children = new ChildCollection(this);
        }

        /// <summary>Gets or sets the space between the view's edges and its children.</summary>
        public Thickness Padding { get; set; }

        /// <summary>Gets the children.</summary>
        public IList<View> Children => this.children;

        /// <summary>Gets or sets when the view draws.</summary>
        public DrawingOrder DrawingOrder { get; set; } = DrawingOrder.NoDraw;

        /// <summary>Gets or sets a value indicating whether children are clipped to the bounds.</summary>
        public bool ClipToBounds { get; set; }

        /// <summary>Gets how many times the view was asked to draw again.</summary>
        internal int DrawRequests { get; private set; }

        internal override IEnumerable<Element> LogicalChildrenInternal => this.children;

        /// <summary>Removes a child.</summary>
        public void Remove(View view)
        {
            this.children.Remove(view);
        }

        /// <summary>Asks the platform to draw the view again.</summary>
        public void InvalidateDrawable()
        {
            this.DrawRequests++;
        }

        /// <summary>Draws the view and then its children, as the platform does.</summary>
        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            bool above = this.DrawingOrder == DrawingOrder.AboveContent || this.DrawingOrder == DrawingOrder.AboveContentWithTouch || this.DrawingOrder == DrawingOrder.AboveContentLate;
            if (this.DrawingOrder != DrawingOrder.NoDraw && !above)
            {
                this.OnDraw(canvas, dirtyRect);
            }

            foreach (View child in this.children.ToList())
            {
                if (child is IDrawable drawable && child.IsVisible)
                {
                    canvas.SaveState();
                    canvas.Translate((float)child.X, (float)child.Y);
                    drawable.Draw(canvas, new RectF(0, 0, (float)child.Width, (float)child.Height));
                    canvas.RestoreState();
                }
            }

            if (above)
            {
                this.OnDraw(canvas, dirtyRect);
            }
        }

        /// <summary>Gets the semantics nodes that a screen reader reads.</summary>
        public List<SemanticsNode>? GetSemanticsNodes(double width, double height)
        {
            return this.GetSemanticsNodesCore(width, height);
        }

        /// <summary>Adds a child; returns whether it was added.</summary>
        public bool Add(View view)
        {
            if (this.children.Contains(view))
            {
                return false;
            }

            this.children.Add(view);
            return true;
        }

        /// <summary>Removes every child.</summary>
        public void Clear()
        {
            this.children.Clear();
        }

        /// <summary>Releases the children.</summary>
        public virtual void Dispose()
        {
            this.children.Clear();
        }

        /// <summary>Draws the view.</summary>
        protected virtual void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
        }

        /// <summary>Measures the content; by default the largest child.</summary>
        protected virtual Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double width = 0;
            double height = 0;
            foreach (View child in this.children)
            {
                Size size = child.Measure(widthConstraint, heightConstraint);
                width = Math.Max(width, size.Width);
                height = Math.Max(height, size.Height);
            }

            return new Size(width, height);
        }

        /// <summary>Arranges the content; by default every child at its absolute layout bounds, or over the bounds within the padding when it has none or only an automatic size at the origin.</summary>
        protected virtual Size ArrangeContent(Rect bounds)
        {
            Rect inner = new Rect(bounds.X + this.Padding.Left, bounds.Y + this.Padding.Top, Math.Max(0, bounds.Width - this.Padding.HorizontalThickness), Math.Max(0, bounds.Height - this.Padding.VerticalThickness));
            foreach (View child in this.children)
            {
                child.Arrange(child.IsSet(AbsoluteLayout.LayoutBoundsProperty) && AbsoluteLayout.GetLayoutBounds(child) != new Rect(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) ? AbsoluteLayout.GetChildBounds(child, bounds) : inner);
            }

            return bounds.Size;
        }

        /// <summary>Brings a semantics node into view.</summary>
        protected virtual void ScrollToCore(SemanticsNode node)
        {
        }

        /// <summary>Gets the semantics nodes of the view.</summary>
        protected virtual List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            return null;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return this.MeasureContent(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            this.ArrangeContent(new Rect(0, 0, this.Width, this.Height));
            this.MirrorChildrenIfRightToLeft(this.children);
            return this.Frame.Size;
        }

        private sealed class ChildCollection : Collection<View>
        {
            private readonly SfView owner;

            public ChildCollection(SfView owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, View item)
            {
                base.InsertItem(index, item);
                this.owner.OnChildAdded(item);
                this.owner.InvalidateMeasure();
            }

            protected override void RemoveItem(int index)
            {
                View item = this[index];
                base.RemoveItem(index);
                this.owner.OnChildRemoved(item, index);
                this.owner.InvalidateMeasure();
            }

            protected override void SetItem(int index, View item)
            {
                this.RemoveItem(index);
                this.InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                for (int index = this.Count - 1; index >= 0; index--)
                {
                    this.RemoveItem(index);
                }
            }
        }
    }

    /// <summary>A drawn view with one content view.</summary>
    public class SfContentView : SfView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfContentView), null, propertyChanged: OnContentChanged);

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfContentView view = (SfContentView)bindable;
            if (oldValue is View old)
            {
                view.Children.Remove(old);
            }

            if (newValue is View content)
            {
                view.Children.Add(content);
            }
        }
    }
}
