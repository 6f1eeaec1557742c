// Stand-in for .NET MAUI's Microsoft.Maui.Controls.VisualElement and View: size requests, visibility,
// flow direction, a plain Measure and Arrange that set DesiredSize and Bounds and raise SizeChanged, styles (explicit and implicit),
// resources, focus, and gesture recognizers.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    /// <summary>The effective flow direction of an element.</summary>
    [Flags]
    public enum EffectiveFlowDirection
    {
        RightToLeft = 1 << 0,
        Explicit = 1 << 1,
    }

    /// <summary>Gives the effective flow direction.</summary>
    public interface IVisualElementController
    {
        EffectiveFlowDirection EffectiveFlowDirection { get; }
    }

    /// <summary>Event data of focus changes.</summary>
    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            this.VisualElement = visualElement;
            this.IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }

        public bool IsFocused { get; }
    }

    /// <summary>An element that takes space on the screen.</summary>
    public class VisualElement : Element, IView, IVisualElementController, IAnimatable
    {
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty MaximumWidthRequestProperty = BindableProperty.Create(nameof(MaximumWidthRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true, propertyChanged: (bindable, oldValue, newValue) => VisualStateManager.GoToCommonState((VisualElement)bindable));
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent, propertyChanged: OnSizeRequestChanged);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationXProperty = BindableProperty.Create(nameof(RotationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), 0.5d);
        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), 0.5d);
        public static readonly BindableProperty ZIndexProperty = BindableProperty.Create(nameof(ZIndex), typeof(int), typeof(VisualElement), 0);
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(Shadow), typeof(VisualElement), null);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null, propertyChanged: (b, o, n) => ((VisualElement)b).OnStyleChanged(o as Style, n as Style));

        /// <summary>The implicit style: a dynamic resource keyed by the element's type name, as MAUI looks it up.</summary>
        internal static readonly BindableProperty ImplicitStyleProperty = BindableProperty.Create("ImplicitStyle", typeof(Style), typeof(VisualElement), null, propertyChanged: (b, o, n) => ((VisualElement)b).OnImplicitStyleChanged(o as Style, n as Style));

        private ResourceDictionary? resources;
        private Rect frame = new Rect(0, 0, -1, -1);

        public VisualElement()
        {
            this.SetDynamicResource(ImplicitStyleProperty, this.GetType().FullName!);
        }

        /// <summary>Occurs when the size changes.</summary>
        public event EventHandler? SizeChanged;

        /// <summary>Occurs when the measure is invalidated.</summary>
        public event EventHandler? MeasureInvalidated;

        /// <summary>Occurs when the element is in a window.</summary>
        public event EventHandler? Loaded;

        /// <summary>Occurs when the element leaves its window.</summary>
        public event EventHandler? Unloaded;

        /// <summary>Occurs when the element gets focus.</summary>
        public event EventHandler<FocusEventArgs>? Focused;

        /// <summary>Occurs when the element loses focus.</summary>
        public event EventHandler<FocusEventArgs>? Unfocused;

        public double WidthRequest { get => (double)this.GetValue(WidthRequestProperty); set => this.SetValue(WidthRequestProperty, value); }

        public double HeightRequest { get => (double)this.GetValue(HeightRequestProperty); set => this.SetValue(HeightRequestProperty, value); }

        public double MinimumWidthRequest { get => (double)this.GetValue(MinimumWidthRequestProperty); set => this.SetValue(MinimumWidthRequestProperty, value); }

        public double MinimumHeightRequest { get => (double)this.GetValue(MinimumHeightRequestProperty); set => this.SetValue(MinimumHeightRequestProperty, value); }

        public double MaximumWidthRequest { get => (double)this.GetValue(MaximumWidthRequestProperty); set => this.SetValue(MaximumWidthRequestProperty, value); }

        public double MaximumHeightRequest { get => (double)this.GetValue(MaximumHeightRequestProperty); set => this.SetValue(MaximumHeightRequestProperty, value); }

        public bool IsVisible { get => (bool)this.GetValue(IsVisibleProperty); set => this.SetValue(IsVisibleProperty, value); }

        public bool IsEnabled { get => (bool)this.GetValue(IsEnabledProperty); set => this.SetValue(IsEnabledProperty, value); }

        public bool InputTransparent { get => (bool)this.GetValue(InputTransparentProperty); set => this.SetValue(InputTransparentProperty, value); }

        public double Opacity { get => (double)this.GetValue(OpacityProperty); set => this.SetValue(OpacityProperty, value); }

        public Color BackgroundColor { get => (Color)this.GetValue(BackgroundColorProperty); set => this.SetValue(BackgroundColorProperty, value); }

        public Brush Background { get => (Brush)this.GetValue(BackgroundProperty); set => this.SetValue(BackgroundProperty, value); }

        public FlowDirection FlowDirection { get => (FlowDirection)this.GetValue(FlowDirectionProperty); set => this.SetValue(FlowDirectionProperty, value); }

        public double Rotation { get => (double)this.GetValue(RotationProperty); set => this.SetValue(RotationProperty, value); }

        public double RotationX { get => (double)this.GetValue(RotationXProperty); set => this.SetValue(RotationXProperty, value); }

        public double RotationY { get => (double)this.GetValue(RotationYProperty); set => this.SetValue(RotationYProperty, value); }

        public double Scale { get => (double)this.GetValue(ScaleProperty); set => this.SetValue(ScaleProperty, value); }

        public double ScaleX { get => (double)this.GetValue(ScaleXProperty); set => this.SetValue(ScaleXProperty, value); }

        public double ScaleY { get => (double)this.GetValue(ScaleYProperty); set => this.SetValue(ScaleYProperty, value); }

        public double TranslationX { get => (double)this.GetValue(TranslationXProperty); set => this.SetValue(TranslationXProperty, value); }

        public double TranslationY { get => (double)this.GetValue(TranslationYProperty); set => this.SetValue(TranslationYProperty, value); }

        public double AnchorX { get => (double)this.GetValue(AnchorXProperty); set => this.SetValue(AnchorXProperty, value); }

        public double AnchorY { get => (double)this.GetValue(AnchorYProperty); set => this.SetValue(AnchorYProperty, value); }

        /// <summary>Gets or sets the drawing order among the siblings.</summary>
        public int ZIndex { get => (int)this.GetValue(ZIndexProperty); set => this.SetValue(ZIndexProperty, value); }

        public Shadow? Shadow { get => (Shadow?)this.GetValue(ShadowProperty); set => this.SetValue(ShadowProperty, value); }

        public Style? Style { get => (Style?)this.GetValue(StyleProperty); set => this.SetValue(StyleProperty, value); }

        /// <summary>Gets or sets the local resources.</summary>
        public ResourceDictionary Resources
        {
            get => this.resources ??= new ResourceDictionary();
            set
            {
                this.resources = value;
                this.UpdateAttachment();
            }
        }

        /// <summary>Gets a value indicating whether the element is in a window.</summary>
        public bool IsLoaded { get; private set; }

        /// <summary>Gets a value indicating whether the element has focus.</summary>
        public bool IsFocused { get; private set; }

        /// <summary>Gets the window the element is in.</summary>
        public Window? Window => this.AttachedWindow;

        /// <summary>Gets the size the last measure asked for.</summary>
        public Size DesiredSize { get; protected set; }

        /// <summary>Gets the bounds in the parent.</summary>
        public Rect Bounds => this.frame;

        /// <summary>Gets or sets the frame in the parent.</summary>
        public Rect Frame
        {
            get => this.frame;
            set
            {
                Rect old = this.frame;
                this.frame = value;
                if (old.Width != value.Width || old.Height != value.Height)
                {
                    this.OnSizeAllocated(value.Width, value.Height);
                    this.SizeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public double X => this.frame.X;

        public double Y => this.frame.Y;

        public double Width => this.frame.Width;

        public double Height => this.frame.Height;

        EffectiveFlowDirection IVisualElementController.EffectiveFlowDirection
        {
            get
            {
                Element? element = this;
                while (element != null)
                {
                    if (element is VisualElement visual && visual.FlowDirection != FlowDirection.MatchParent)
                    {
                        EffectiveFlowDirection result = visual.FlowDirection == FlowDirection.RightToLeft ? EffectiveFlowDirection.RightToLeft : 0;
                        return element == this ? result | EffectiveFlowDirection.Explicit : result;
                    }

                    element = element.Parent;
                }

                return 0;
            }
        }

        internal ResourceDictionary? ResourcesIfCreated => this.resources;

        /// <summary>Measures the element within the constraints.</summary>
        public Size Measure(double widthConstraint, double heightConstraint)
        {
            if (!this.IsVisible)
            {
                return this.DesiredSize = Size.Zero;
            }

            Thickness margin = this is View view ? view.Margin : Thickness.Zero;
            double width = this.WidthRequest >= 0 ? this.WidthRequest : Math.Max(0, widthConstraint - margin.HorizontalThickness);
            double height = this.HeightRequest >= 0 ? this.HeightRequest : Math.Max(0, heightConstraint - margin.VerticalThickness);
            Size measured = this.MeasureOverride(width, height);
            double resultWidth = this.WidthRequest >= 0 ? this.WidthRequest : Math.Min(Math.Max(measured.Width, this.MinimumWidthRequest), this.MaximumWidthRequest);
            double resultHeight = this.HeightRequest >= 0 ? this.HeightRequest : Math.Min(Math.Max(measured.Height, this.MinimumHeightRequest), this.MaximumHeightRequest);
            return this.DesiredSize = new Size(resultWidth + margin.HorizontalThickness, resultHeight + margin.VerticalThickness);
        }

        /// <summary>Arranges the element in the bounds.</summary>
        public Size Arrange(Rect bounds)
        {
            return this.ArrangeOverride(bounds);
        }

        /// <summary>Invalidates the measure; the window lays out again.</summary>
        public virtual void InvalidateMeasure()
        {
            this.MeasureInvalidated?.Invoke(this, EventArgs.Empty);
            this.AttachedWindow?.RequestLayout();
        }

        /// <summary>Gives the element focus.</summary>
        public bool Focus()
        {
            // This stub grants focus itself: it checks only IsEnabled and IsVisible, then updates
            // IsFocused and the window's FocusedElement. In MAUI, Focus sends the request to the
            // platform view through the element's handler.
            if (!this.IsEnabled || !this.IsVisible)
            {
                return false;
            }

            if (this.AttachedWindow?.FocusedElement is VisualElement previous && previous != this)
            {
                previous.Unfocus();
            }

            if (this.AttachedWindow != null)
            {
                this.AttachedWindow.FocusedElement = this;
            }

            this.IsFocused = true;
            this.Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        /// <summary>Takes focus away.</summary>
        public void Unfocus()
        {
            if (!this.IsFocused)
            {
                return;
            }

            this.IsFocused = false;
            if (this.AttachedWindow?.FocusedElement == this)
            {
                this.AttachedWindow.FocusedElement = null;
            }

            this.Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>
        /// These batch calls do nothing in this stub. In MAUI, BatchBegin and BatchCommit keep a
        /// count of open batches, and the final BatchCommit raises BatchCommitted. Here nesting is
        /// not tracked and that event is never raised.
        /// </summary>
        void IAnimatable.BatchBegin()
        {
        }

        void IAnimatable.BatchCommit()
        {
        }

        /// <summary>Mirrors the children within the element in a right-to-left layout, as the platform does.</summary>
        internal void MirrorChildrenIfRightToLeft(IEnumerable<IView> children)
        {
            if ((((IVisualElementController)this).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) == 0)
            {
                return;
            }

            foreach (VisualElement child in children.OfType<VisualElement>())
            {
                child.Frame = new Rect(this.Width - child.X - child.Width, child.Y, child.Width, child.Height);
            }
        }

        internal void OnAttached()
        {
            this.IsLoaded = true;
            this.Loaded?.Invoke(this, EventArgs.Empty);
        }

        internal void OnDetached()
        {
            this.IsLoaded = false;
            this.Unloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Measures the content; a plain element asks for nothing.</summary>
        protected virtual Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return Size.Zero;
        }

        /// <summary>Places the element in the bounds by its margin and alignment.</summary>
        protected virtual Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            return this.Frame.Size;
        }

        /// <summary>Called when the size changes.</summary>
        protected virtual void OnSizeAllocated(double width, double height)
        {
        }

        /// <summary>Computes the frame within the bounds.</summary>
        protected Rect ComputeFrame(Rect bounds)
        {
            View? view = this as View;
            Thickness margin = view?.Margin ?? Thickness.Zero;
            double availableWidth = Math.Max(0, bounds.Width - margin.HorizontalThickness);
            double availableHeight = Math.Max(0, bounds.Height - margin.VerticalThickness);
            LayoutAlignment horizontal = view?.HorizontalOptions.Alignment ?? LayoutAlignment.Fill;
            LayoutAlignment vertical = view?.VerticalOptions.Alignment ?? LayoutAlignment.Fill;
            double width = Place(horizontal, this.WidthRequest, this.DesiredSize.Width - margin.HorizontalThickness, availableWidth, out double x);
            double height = Place(vertical, this.HeightRequest, this.DesiredSize.Height - margin.VerticalThickness, availableHeight, out double y);
            return new Rect(bounds.X + margin.Left + x, bounds.Y + margin.Top + y, width, height);
        }

        private static double Place(LayoutAlignment alignment, double request, double desired, double available, out double offset)
        {
            double size = alignment == LayoutAlignment.Fill && request < 0 ? available : Math.Min(request >= 0 ? request : desired, available);
            if (double.IsInfinity(available))
            {
                size = request >= 0 ? request : desired;
                available = size;
            }

            offset = alignment switch
            {
                LayoutAlignment.Center or LayoutAlignment.Fill => (available - size) / 2,
                LayoutAlignment.End => available - size,
                _ => 0,
            };
            return size;
        }

        private static void OnSizeRequestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((VisualElement)bindable).InvalidateMeasure();
        }

        private void OnStyleChanged(Style? oldStyle, Style? newStyle)
        {
            oldStyle?.UnApply(this);
            newStyle?.Apply(this);
        }

        private void OnImplicitStyleChanged(Style? oldStyle, Style? newStyle)
        {
            if (this.Style == null)
            {
                this.OnStyleChanged(oldStyle, newStyle);
            }
        }
    }

    /// <summary>A visual element that a layout places.</summary>
    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), Thickness.Zero, propertyChanged: OnLayoutPropertyChanged);
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill, propertyChanged: OnLayoutPropertyChanged);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill, propertyChanged: OnLayoutPropertyChanged);

        /// <summary>Gets or sets the margin.</summary>
        public Thickness Margin { get => (Thickness)this.GetValue(MarginProperty); set => this.SetValue(MarginProperty, value); }

        /// <summary>Gets or sets the horizontal layout options.</summary>
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)this.GetValue(HorizontalOptionsProperty); set => this.SetValue(HorizontalOptionsProperty, value); }

        /// <summary>Gets or sets the vertical layout options.</summary>
        public LayoutOptions VerticalOptions { get => (LayoutOptions)this.GetValue(VerticalOptionsProperty); set => this.SetValue(VerticalOptionsProperty, value); }

        /// <summary>Gets the gesture recognizers.</summary>
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new ObservableCollection<IGestureRecognizer>();

        private static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((View)bindable).InvalidateMeasure();
        }
    }
}
