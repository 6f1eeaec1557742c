// Stand-in for .NET MAUI's layouts (Layout, AbsoluteLayout, Grid, StackLayout and its vertical and horizontal
// forms, ContentView): a plain measure and arrange of their children, or through the layout manager a subclass creates;
// a child's new AbsoluteLayout.LayoutBounds measure the layout that holds it again.
using System.Collections;
using Microsoft.Maui.Layouts;

namespace Microsoft.Maui.Controls
{
    /// <summary>A view that holds children.</summary>
    public abstract class Layout : View, IList<IView>
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), Thickness.Zero, propertyChanged: (b, o, n) => ((Layout)b).InvalidateMeasure());

        private readonly List<IView> children = new List<IView>();

        private ILayoutManager? layoutManager;

        /// <summary>Gets the children.</summary>
        public IList<IView> Children => this;

        /// <summary>Gets or sets the padding.</summary>
        public Thickness Padding { get => (Thickness)this.GetValue(PaddingProperty); set => this.SetValue(PaddingProperty, value); }

        /// <summary>Gets or sets a value indicating whether children are clipped.</summary>
        public bool IsClippedToBounds { get; set; }

        public int Count => this.children.Count;

        public bool IsReadOnly => false;

        internal override IEnumerable<Element> LogicalChildrenInternal => this.children.OfType<Element>();

        public IView this[int index]
        {
            get => this.children[index];
            set
            {
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }

        public void Add(IView item)
        {
            this.Insert(this.children.Count, item);
        }

        public void Insert(int index, IView item)
        {
            this.children.Insert(index, item);
            if (item is Element element)
            {
                this.OnChildAdded(element);
            }

            this.InvalidateMeasure();
        }

        public bool Remove(IView item)
        {
            int index = this.children.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            this.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            IView item = this.children[index];
            this.children.RemoveAt(index);
            if (item is Element element)
            {
                this.OnChildRemoved(element, index);
            }

            this.InvalidateMeasure();
        }

        public void Clear()
        {
            for (int index = this.children.Count - 1; index >= 0; index--)
            {
                this.RemoveAt(index);
            }
        }

        public bool Contains(IView item) => this.children.Contains(item);

        public int IndexOf(IView item) => this.children.IndexOf(item);

        public void CopyTo(IView[] array, int arrayIndex) => this.children.CopyTo(array, arrayIndex);

        public IEnumerator<IView> GetEnumerator() => this.children.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            Thickness padding = this.Padding;
            // MAUI's Layout always measures and arranges through the manager its subclass creates.
            // In this stub CreateLayoutManager gives null unless overridden, and then the layout's
            // own MeasureChildren and ArrangeChildren run inside the padding. The manager is only
            // created here, so ArrangeOverride uses it only after a measure has run.
            this.layoutManager ??= this.CreateLayoutManager();
            if (this.layoutManager != null)
            {
                return this.layoutManager.Measure(widthConstraint, heightConstraint);
            }

            Size content = this.MeasureChildren(Math.Max(0, widthConstraint - padding.HorizontalThickness), Math.Max(0, heightConstraint - padding.VerticalThickness));
            return new Size(content.Width + padding.HorizontalThickness, content.Height + padding.VerticalThickness);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            if (this.layoutManager != null)
            {
                this.layoutManager.ArrangeChildren(new Rect(0, 0, this.Width, this.Height));
                this.MirrorChildrenIfRightToLeft(this.children);
                return this.Frame.Size;
            }

            Thickness padding = this.Padding;
            this.ArrangeChildren(new Rect(padding.Left, padding.Top, Math.Max(0, this.Width - padding.HorizontalThickness), Math.Max(0, this.Height - padding.VerticalThickness)));
            this.MirrorChildrenIfRightToLeft(this.children);
            return this.Frame.Size;
        }

        /// <summary>Measures the children.</summary>
        internal virtual Size MeasureChildren(double widthConstraint, double heightConstraint) => Size.Zero;

        /// <summary>Arranges the children in the content area.</summary>
        internal virtual void ArrangeChildren(Rect bounds)
        {
        }

        /// <summary>Creates the manager that measures and arranges the children; without one the layout does it itself.</summary>
        protected virtual ILayoutManager? CreateLayoutManager() => null;
    }

    /// <summary>Flags of absolute layout bounds.</summary>
    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0,
        XProportional = 1,
        YProportional = 2,
        WidthProportional = 4,
        HeightProportional = 8,
        PositionProportional = 3,
        SizeProportional = 12,
        All = 15,
    }

    /// <summary>Places children at absolute bounds.</summary>
    public class AbsoluteLayout : Layout
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rect), typeof(AbsoluteLayout), new Rect(0, 0, -1, -1), propertyChanged: (bindable, oldValue, newValue) => ((bindable as Element)?.Parent as Layout)?.InvalidateMeasure());
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        /// <summary>The width or height of layout bounds that sizes the child to its own measure.</summary>
        public const double AutoSize = -1;

        public static void SetLayoutBounds(BindableObject bindable, Rect bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

        public static Rect GetLayoutBounds(BindableObject bindable) => (Rect)bindable.GetValue(LayoutBoundsProperty);

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);

        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);

        internal override Size MeasureChildren(double widthConstraint, double heightConstraint)
        {
            double width = 0;
            double height = 0;
            foreach (IView child in this)
            {
                Rect bounds = child is BindableObject bindable ? GetLayoutBounds(bindable) : new Rect(0, 0, -1, -1);
                // Proportional flags are not read while measuring in this stub: a bounds width or
                // height of 0 or more is used as it stands, even where WidthProportional or
                // HeightProportional makes it a fraction in MAUI, which scales it by the
                // constraint.
                Size size = child.Measure(bounds.Width >= 0 ? bounds.Width : widthConstraint, bounds.Height >= 0 ? bounds.Height : heightConstraint);
                width = Math.Max(width, bounds.X + (bounds.Width >= 0 ? bounds.Width : size.Width));
                height = Math.Max(height, bounds.Y + (bounds.Height >= 0 ? bounds.Height : size.Height));
            }

            return new Size(width, height);
        }

        internal override void ArrangeChildren(Rect area)
        {
            foreach (IView child in this)
            {
                child.Arrange(GetChildBounds(child, area));
            }
        }

        /// <summary>Places a child within an area by its layout bounds and flags.</summary>
        internal static Rect GetChildBounds(IView child, Rect area)
        {
            Rect bounds = child is BindableObject bindable ? GetLayoutBounds(bindable) : new Rect(0, 0, -1, -1);
            AbsoluteLayoutFlags flags = child is BindableObject flagged ? GetLayoutFlags(flagged) : AbsoluteLayoutFlags.None;
            double width = bounds.Width < 0 ? child.DesiredSize.Width : flags.HasFlag(AbsoluteLayoutFlags.WidthProportional) ? bounds.Width * area.Width : bounds.Width;
            double height = bounds.Height < 0 ? child.DesiredSize.Height : flags.HasFlag(AbsoluteLayoutFlags.HeightProportional) ? bounds.Height * area.Height : bounds.Height;
            double x = flags.HasFlag(AbsoluteLayoutFlags.XProportional) ? bounds.X * (area.Width - width) : bounds.X;
            double y = flags.HasFlag(AbsoluteLayoutFlags.YProportional) ? bounds.Y * (area.Height - height) : bounds.Y;
            return new Rect(area.X + x, area.Y + y, width, height);
        }
    }

    /// <summary>The orientation of a stack.</summary>
    public enum StackOrientation
    {
        Vertical,
        Horizontal,
    }

    /// <summary>Stacks children in one direction.</summary>
    public class StackLayout : Layout
    {
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 0d, propertyChanged: (b, o, n) => ((Layout)b).InvalidateMeasure());
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical, propertyChanged: (b, o, n) => ((Layout)b).InvalidateMeasure());

        public double Spacing { get => (double)this.GetValue(SpacingProperty); set => this.SetValue(SpacingProperty, value); }

        public StackOrientation Orientation { get => (StackOrientation)this.GetValue(OrientationProperty); set => this.SetValue(OrientationProperty, value); }

        internal override Size MeasureChildren(double widthConstraint, double heightConstraint)
        {
            bool vertical = this.Orientation == StackOrientation.Vertical;
            double along = 0;
            double across = 0;
            int count = 0;
            foreach (IView child in this)
            {
                Size size = vertical ? child.Measure(widthConstraint, double.PositiveInfinity) : child.Measure(double.PositiveInfinity, heightConstraint);
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }

                along += (vertical ? size.Height : size.Width) + (count++ > 0 ? this.Spacing : 0);
                across = Math.Max(across, vertical ? size.Width : size.Height);
            }

            return vertical ? new Size(across, along) : new Size(along, across);
        }

        internal override void ArrangeChildren(Rect area)
        {
            bool vertical = this.Orientation == StackOrientation.Vertical;
            double position = vertical ? area.Y : area.X;
            foreach (IView child in this)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }

                Size size = child.DesiredSize;
                child.Arrange(vertical ? new Rect(area.X, position, area.Width, size.Height) : new Rect(position, area.Y, size.Width, area.Height));
                position += (vertical ? size.Height : size.Width) + this.Spacing;
            }
        }
    }

    /// <summary>Stacks children vertically.</summary>
    public class VerticalStackLayout : StackLayout
    {
    }

    /// <summary>Stacks children horizontally.</summary>
    public class HorizontalStackLayout : StackLayout
    {
        /// <summary>
        /// HorizontalStackLayout and VerticalStackLayout derive from StackLayout here and so keep a
        /// settable Orientation, unlike MAUI, where both derive from StackBase and have no
        /// Orientation; the value set here can be changed afterwards.
        /// </summary>
        public HorizontalStackLayout()
        {
            this.Orientation = StackOrientation.Horizontal;
        }
    }

    /// <summary>A view with one content view.</summary>
    public class ContentView : Layout
    {
        /// <summary>
        /// ContentView is a Layout in this stub, unlike MAUI, where it derives from TemplatedView;
        /// OnContentChanged keeps the content as a child, so it also shows in Children and can be
        /// removed through it.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null, propertyChanged: OnContentChanged);

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        internal override Size MeasureChildren(double widthConstraint, double heightConstraint)
        {
            Size result = Size.Zero;
            foreach (IView child in this)
            {
                Size size = child.Measure(widthConstraint, heightConstraint);
                result = new Size(Math.Max(result.Width, size.Width), Math.Max(result.Height, size.Height));
            }

            return result;
        }

        internal override void ArrangeChildren(Rect area)
        {
            foreach (IView child in this)
            {
                child.Arrange(area);
            }
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ContentView view = (ContentView)bindable;
            if (oldValue is View old)
            {
                view.Remove(old);
            }

            if (newValue is View content)
            {
                view.Add(content);
            }
        }
    }
}
