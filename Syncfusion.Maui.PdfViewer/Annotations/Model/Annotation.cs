namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The base of the annotations of a PDF page: bounds in PDF points, colours, opacity, order and state, with change notification that a handler can cancel.</summary>
    public abstract class Annotation : INotifyPropertyChanged
    {
        #region Fields

        private int pageNumber;

        private Color color = Colors.Transparent;

        private Color fillColor = Colors.Transparent;

        /// <summary>
        /// The value -1 marks the opacity as not yet set; it lies outside the 0 to 1 range that a
        /// set value takes.
        /// </summary>
        private float opacity = -1;

        private bool isLocked;

        private bool hidden;

        private string author = string.Empty;

        private string name = string.Empty;

        #endregion

        #region Events

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Occurs before a property changes; a handler can cancel the change.</summary>
        internal event EventHandler<AnnotationPropertyChangingEventArgs>? PropertyChanging;

        #endregion

        #region Properties

        /// <summary>Gets or sets the number (from 1) of the page the annotation is on.</summary>
        public int PageNumber
        {
            get => this.pageNumber;
            // Unlike the other public properties, this setter raises no events and cannot be
            // cancelled.
            set => this.pageNumber = value;
        }

        /// <summary>Gets the bounds of the annotation on its page, in PDF points.</summary>
        public RectF BoundingBox { get; internal set; }

        /// <summary>Gets or sets the stroke colour; transparent until set.</summary>
        public Color Color
        {
            get => this.color;
            set => this.SetProperty(ref this.color, value);
        }

        /// <summary>Gets or sets the fill colour; transparent until set.</summary>
        public Color FillColor
        {
            get => this.fillColor;
            set => this.SetProperty(ref this.fillColor, value);
        }

        /// <summary>Gets or sets the opacity from 0 to 1; -1 until set.</summary>
        public float Opacity
        {
            get => this.opacity;
            set => this.SetProperty(ref this.opacity, value);
        }

        /// <summary>Gets or sets a value indicating whether the annotation can't be edited.</summary>
        public bool IsLocked
        {
            get => this.isLocked;
            set => this.SetProperty(ref this.isLocked, value);
        }

        /// <summary>Gets or sets a value indicating whether the annotation is hidden.</summary>
        public bool Hidden
        {
            get => this.hidden;
            set => this.SetProperty(ref this.hidden, value);
        }

        /// <summary>Gets or sets the author.</summary>
        public string Author
        {
            get => this.author;
            set => this.SetProperty(ref this.author, value);
        }

        /// <summary>Gets or sets the name.</summary>
        public string Name
        {
            get => this.name;
            set => this.SetProperty(ref this.name, value);
        }

        /// <summary>Gets a value indicating whether the annotation is selected.</summary>
        public bool IsSelected { get; internal set; }

        /// <summary>Gets or sets the drawing order among the annotations of the page; -1 until placed.</summary>
        internal int ZOrder { get; set; } = -1;

        /// <summary>Gets or sets the view that shows the annotation's content (stamps).</summary>
        internal View? View { get; set; }

        /// <summary>Gets or sets the image stream of the annotation (custom stamps).</summary>
        internal Stream? Stream { get; set; }

        /// <summary>Gets a value indicating whether the view of the annotation must be drawn again.</summary>
        internal bool MarkAnnotationViewDirty { get; private set; }

        #endregion

        #region Methods

        /// <summary>Sets the bounds without notification.</summary>
        internal void SetBounds(RectF bounds)
        {
            // These Set methods write straight to the backing value. No handler is asked and no
            // PropertyChanged is raised, so a cancelling handler cannot stop them.
            this.BoundingBox = bounds;
        }

        /// <summary>Sets the stroke colour without notification.</summary>
        internal void SetColor(Color color)
        {
            this.color = color;
        }

        /// <summary>Sets the fill colour without notification.</summary>
        internal void SetFillColor(Color color)
        {
            this.fillColor = color;
        }

        /// <summary>Sets the opacity without notification.</summary>
        internal void SetOpacity(float opacity)
        {
            this.opacity = opacity;
        }

        /// <summary>Marks the view of the annotation for drawing again, or clears the mark.</summary>
        internal void SetMarkAnnotationViewDirty(bool isDirty)
        {
            // The event is raised only on an actual change. The value is a bool, so the old value
            // passed is always the opposite of the new one.
            if (this.MarkAnnotationViewDirty != isDirty)
            {
                this.MarkAnnotationViewDirty = isDirty;
                this.OnPropertyChanged(nameof(this.MarkAnnotationViewDirty), !isDirty, isDirty);
            }
        }

        /// <summary>Asks the handlers whether a property may change; returns true when the change is cancelled.</summary>
        internal bool OnPropertyChanging(string propertyName)
        {
            var args = new AnnotationPropertyChangingEventArgs(propertyName);
            this.PropertyChanging?.Invoke(this, args);
            // The result is whatever CancelChange holds after every handler has run.
            return args.CancelChange;
        }

        /// <summary>Tells the handlers that a property changed.</summary>
        internal void OnPropertyChanged(string propertyName, object? oldValue, object? newValue)
        {
            // The args are AnnotationPropertyChangedEventArgs, so a handler can cast them to read
            // the old and new values.
            this.PropertyChanged?.Invoke(this, new AnnotationPropertyChangedEventArgs(propertyName, oldValue, newValue));
        }

        /// <summary>Changes a property unless a handler cancels it, and notifies.</summary>
        private protected void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Equality is checked first so that handlers are not asked about a change that would
            // do nothing. A cancelled change leaves the field as it was and raises no
            // PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(field, value) || this.OnPropertyChanging(propertyName))
            {
                return;
            }

            // The old value is kept before the write so that the event can carry both the old and
            // the new value.
            T oldValue = field;
            field = value;
            this.OnPropertyChanged(propertyName, oldValue, value);
        }

        #endregion
    }
}
