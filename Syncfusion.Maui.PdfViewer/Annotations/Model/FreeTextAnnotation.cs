namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A free text annotation: a box of text on the page.</summary>
    public class FreeTextAnnotation : Annotation
    {
        #region Fields

        private string text;

        private float fontSize;

        private Color borderColor = Colors.Transparent;

        /// <summary>
        /// -1 means no width has been set; it stays distinct from a real width of 0.
        /// </summary>
        private float borderWidth = -1;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="FreeTextAnnotation"/> class.</summary>
        public FreeTextAnnotation(string text, int pageNumber, RectF bounds)
        {
            // The constructor writes the fields directly, so creating a box raises no change
            // notices.
            this.text = text;
            this.PageNumber = pageNumber;
            this.SetBounds(bounds);
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the text.</summary>
        public string Text
        {
            get => this.text;
            set => this.SetProperty(ref this.text, value);
        }

        /// <summary>Gets or sets the font size; 0 until set.</summary>
        public float FontSize
        {
            get => this.fontSize;
            set => this.SetProperty(ref this.fontSize, value);
        }

        /// <summary>Gets or sets the border colour; transparent until set.</summary>
        public Color BorderColor
        {
            get => this.borderColor;
            set => this.SetProperty(ref this.borderColor, value);
        }

        /// <summary>Gets or sets the border width; -1 until set.</summary>
        public float BorderWidth
        {
            get => this.borderWidth;
            set => this.SetProperty(ref this.borderWidth, value);
        }

        /// <summary>Gets or sets the bounds of the box.</summary>
        public RectF Bounds
        {
            get => this.BoundingBox;
            set
            {
                // The write is skipped when the bounds are equal or when OnPropertyChanging
                // returns true, which lets a handler cancel the change.
                if (this.BoundingBox != value && !this.OnPropertyChanging(nameof(this.Bounds)))
                {
                    // The old value is kept before the write so the change notice can carry both
                    // old and new bounds.
                    var oldValue = this.BoundingBox;
                    this.BoundingBox = value;
                    this.OnPropertyChanged(nameof(this.Bounds), oldValue, value);
                }
            }
        }

        /// <summary>Gets or sets the rotation of the text in degrees (that of the page).</summary>
        internal int FreeTextRotation { get; set; }

        /// <summary>Gets or sets a value indicating whether the box was just added and is being typed into.</summary>
        internal bool IsNewlyAdded { get; set; }

        /// <summary>Gets or sets a value indicating whether the editor of a new box became its label.</summary>
        internal bool IsChangedToLabel { get; set; }

        /// <summary>Gets or sets a value indicating whether the box grows with its text.</summary>
        internal bool IsAutoResizeRequired { get; set; }

        /// <summary>Gets or sets a value indicating whether the user confirmed the new box.</summary>
        internal bool IsConfirmed { get; set; } = true;

        #endregion

        #region Methods

        /// <summary>Sets the text without asking the handlers, and notifies.</summary>
        internal void SetText(string text)
        {
            // Unlike the Text setter, this skips OnPropertyChanging, so no handler can veto it; a
            // notice is raised only when the text really differs.
            if (this.text != text)
            {
                var oldValue = this.text;
                this.text = text;
                this.OnPropertyChanged(nameof(this.Text), oldValue, text);
            }
        }

        #endregion
    }
}
