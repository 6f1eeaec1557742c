namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A sticky note annotation: an icon on the page that holds a text.</summary>
    public class StickyNoteAnnotation : Annotation
    {
        #region Fields

        private string text;

        private StickyNoteIcon icon;

        private Point position;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="StickyNoteAnnotation"/> class.</summary>
        public StickyNoteAnnotation(StickyNoteIcon icon, string text, int pageNumber, Point position)
        {
            this.icon = icon;
            this.text = text;
            this.PageNumber = pageNumber;
            // The position must be stored before the bounds are set, because the default bounds
            // are read from it.
            this.position = position;
            // Every note built here starts as newly added.
            this.IsNewlyAdded = true;
            // The note starts as a StickyNoteSize square at its position.
            this.SetBounds(this.GetDefualtStickyNoteSize());
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the text of the note.</summary>
        public string Text
        {
            get => this.text;
            set => this.SetProperty(ref this.text, value);
        }

        /// <summary>Gets or sets the icon.</summary>
        public StickyNoteIcon Icon
        {
            get => this.icon;
            set => this.SetProperty(ref this.icon, value);
        }

        /// <summary>Gets or sets the top left corner of the icon on the page.</summary>
        public Point Position
        {
            get => this.position;
            set
            {
                if (this.position != value && !this.OnPropertyChanging(nameof(this.Position)))
                {
                    var oldValue = this.position;
                    this.position = value;
                    // Moving the note keeps its size; the bounds follow the new top-left corner.
                    this.SetBounds(new RectF((float)value.X, (float)value.Y, this.BoundingBox.Width, this.BoundingBox.Height));
                    this.OnPropertyChanged(nameof(this.Position), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the bounds of the icon.</summary>
        public RectF Bounds
        {
            get => this.BoundingBox;
            set
            {
                if (this.BoundingBox != value && !this.OnPropertyChanging(nameof(this.Bounds)))
                {
                    var oldValue = this.BoundingBox;
                    this.BoundingBox = value;
                    // Position is kept equal to the top-left corner of the bounds, but it is
                    // written through the field, so no Position notice is raised.
                    this.position = new Point(value.X, value.Y);
                    this.OnPropertyChanged(nameof(this.Bounds), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the date and time of the note as shown.</summary>
        public string DateTime { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether the note was just added.</summary>
        internal bool IsNewlyAdded { get; set; }

        /// <summary>Gets or sets a value indicating whether the user confirmed the new note.</summary>
        internal bool IsConfirmed { get; set; } = true;

        /// <summary>Gets a value indicating whether the note's dialog has the focus.</summary>
        internal bool IsFocused { get; private set; }

        #endregion

        #region Methods

        /// <summary>Sets the text without asking the handlers, and notifies.</summary>
        internal void SetText(string text)
        {
            // Like FreeTextAnnotation.SetText, this bypasses OnPropertyChanging and notifies only
            // on a real change.
            if (this.text != text)
            {
                var oldValue = this.text;
                this.text = text;
                this.OnPropertyChanged(nameof(this.Text), oldValue, text);
            }
        }

        /// <summary>Gets the bounds of the icon at its default size at the note's position.</summary>
        internal RectF GetDefualtStickyNoteSize()
        {
            return new RectF((float)this.position.X, (float)this.position.Y, AnnotationConstants.StickyNoteSize, AnnotationConstants.StickyNoteSize);
        }

        /// <summary>Gives the note the focus.</summary>
        internal void Focus()
        {
            // This only sets the flag; showing or moving the focus of the dialog happens
            // elsewhere.
            this.IsFocused = true;
        }

        /// <summary>Takes the focus from the note.</summary>
        internal void Unfocus()
        {
            this.IsFocused = false;
        }

        #endregion
    }
}
