// Stand-in for .NET MAUI's Application, Window, Page and ContentPage. The window lays its page out at its
// Width and Height, on the dispatcher, whenever something in it invalidates its measure (an invalidation made while the
// page is being laid out runs a further pass, at most twice in a row, as a platform runs a second pass and leaves the rest to the next frame).
namespace Microsoft.Maui.Controls
{
    /// <summary>The application.</summary>
    public class Application : Element
    {
        private ResourceDictionary? resources;

        public Application()
        {
            Current = this;
        }

        /// <summary>Gets or sets the current application.</summary>
        public static Application? Current { get; set; }

        /// <summary>Gets or sets the application resources.</summary>
        public ResourceDictionary Resources
        {
            get => this.resources ??= new ResourceDictionary();
            set => this.resources = value;
        }

        /// <summary>Gets the windows of the application.</summary>
        public IReadOnlyList<Window> Windows => this.windows;

        private readonly List<Window> windows = new List<Window>();

        internal override IEnumerable<Element> LogicalChildrenInternal => this.windows;

        /// <summary>Opens a window.</summary>
        public void OpenWindow(Window window)
        {
            this.windows.Add(window);
            window.Parent = this;
        }

        /// <summary>Closes a window.</summary>
        public void CloseWindow(Window window)
        {
            this.windows.Remove(window);
            window.Page = null;
            window.Parent = null;
        }
    }

    /// <summary>A window showing a page.</summary>
    public class Window : Element
    {
        private Page? page;
        private bool layoutRequested;
        private bool isLayingOut;
        private int nestedLayouts;

        public Window()
        {
        }

        public Window(Page page)
        {
            this.Page = page;
        }

        /// <summary>Gets or sets the page.</summary>
        public Page? Page
        {
            get => this.page;
            set
            {
                if (this.page != null)
                {
                    this.page.Parent = null;
                }

                this.page = value;
                if (value != null)
                {
                    value.Parent = this;
                    this.RequestLayout();
                }
            }
        }

        /// <summary>Gets or sets the width.</summary>
        public double Width { get; set; } = 800;

        /// <summary>Gets or sets the height.</summary>
        public double Height { get; set; } = 600;

        /// <summary>Gets the element that has focus.</summary>
        public VisualElement? FocusedElement { get; internal set; }

        internal override IEnumerable<Element> LogicalChildrenInternal => this.page == null ? Array.Empty<Element>() : new Element[] { this.page };

        /// <summary>Lays the page out now at the window's size.</summary>
        public void LayoutPage()
        {
            this.layoutRequested = false;
            if (this.page == null)
            {
                return;
            }

            this.isLayingOut = true;
            try
            {
                this.page.Measure(this.Width, this.Height);
                this.page.Arrange(new Rect(0, 0, this.Width, this.Height));
            }
            finally
            {
                this.isLayingOut = false;
            }
        }

        /// <summary>Lays the page out on the dispatcher.</summary>
        internal void RequestLayout()
        {
            if (this.layoutRequested)
            {
                return;
            }

            this.nestedLayouts = this.isLayingOut ? this.nestedLayouts + 1 : 0;
            if (this.nestedLayouts > 2)
            {
                return;
            }

            this.layoutRequested = true;
            this.Dispatcher.Dispatch(this.LayoutPage);
        }
    }

    /// <summary>A page.</summary>
    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), Thickness.Zero);

        public string Title { get => (string)this.GetValue(TitleProperty); set => this.SetValue(TitleProperty, value); }

        public Thickness Padding { get => (Thickness)this.GetValue(PaddingProperty); set => this.SetValue(PaddingProperty, value); }
    }

    /// <summary>A page with one view.</summary>
    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null, propertyChanged: OnContentChanged);

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildrenInternal => this.Content == null ? Array.Empty<Element>() : new Element[] { this.Content };

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            Thickness padding = this.Padding;
            this.Content?.Measure(widthConstraint - padding.HorizontalThickness, heightConstraint - padding.VerticalThickness);
            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = bounds;
            Thickness padding = this.Padding;
            this.Content?.Arrange(new Rect(padding.Left, padding.Top, bounds.Width - padding.HorizontalThickness, bounds.Height - padding.VerticalThickness));
            return bounds.Size;
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ContentPage page = (ContentPage)bindable;
            if (oldValue is View old)
            {
                old.Parent = null;
            }

            if (newValue is View content)
            {
                content.Parent = page;
            }

            page.InvalidateMeasure();
        }
    }
}
