namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The base of the form fields of a PDF document: name, page, state and the widgets that show it.</summary>
    public abstract class FormField : INotifyPropertyChanged
    {
        #region Fields

        private bool readOnly;

        private bool isHidden;

        private bool isRequired;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="FormField"/> class.</summary>
        internal FormField(string name, int pageNumber)
        {
            this.Name = name;
            // Name and PageNumber are fixed at construction. Each widget keeps its own page index.
            this.PageNumber = pageNumber;
        }

        #endregion

        #region Events

        /// <summary>Occurs when a property changed; the event data carry the old and new value.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Occurs when the field gains or loses focus.</summary>
        internal event EventHandler<bool>? FocusChanged;

        #endregion

        #region Properties

        /// <summary>Gets the name.</summary>
        public string Name { get; }

        /// <summary>Gets the number (from 1) of the page of the field's first widget.</summary>
        public int PageNumber { get; }

        /// <summary>Gets or sets a value indicating whether the field can't be filled.</summary>
        public bool ReadOnly
        {
            get => this.readOnly;
            set => this.SetProperty(ref this.readOnly, value);
        }

        /// <summary>Gets or sets a value indicating whether the field is hidden.</summary>
        public bool IsHidden
        {
            get => this.isHidden;
            set => this.SetProperty(ref this.isHidden, value);
        }

        /// <summary>Gets or sets a value indicating whether the field must be filled.</summary>
        public bool IsRequired
        {
            get => this.isRequired;
            set => this.SetProperty(ref this.isRequired, value);
        }

        /// <summary>Gets the widgets that show the field.</summary>
        public List<Widget> Widgets { get; } = new List<Widget>();

        #endregion

        #region Methods

        /// <summary>Sets the field back to its empty value.</summary>
        internal abstract void Reset();

        /// <summary>Tells the listeners that the field gained or lost focus.</summary>
        internal void OnFocusChanged(bool hasFocus)
        {
            // With no subscriber, the focus change is dropped.
            this.FocusChanged?.Invoke(this, hasFocus);
        }

        /// <summary>Changes a property and notifies with the old and new value.</summary>
        private protected void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Setting a value equal to the current one raises nothing. Strings compare by value,
            // so reassigning the same text is silent.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                T oldValue = field;
                field = value;
                this.OnPropertyChanged(propertyName, oldValue, value);
            }
        }

        /// <summary>Raises <see cref="PropertyChanged"/> with the old and new value.</summary>
        private protected void OnPropertyChanged(string propertyName, object? oldValue, object? newValue)
        {
            // Listeners can cast the event data to FormFieldPropertyChangedEventArgs to read the
            // old and new values.
            this.PropertyChanged?.Invoke(this, new FormFieldPropertyChangedEventArgs(propertyName, oldValue, newValue));
        }

        #endregion
    }
}
