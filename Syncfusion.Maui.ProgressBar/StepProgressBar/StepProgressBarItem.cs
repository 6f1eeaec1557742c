namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// A step of the <see cref="SfStepProgressBar"/>: its texts, image, status and tooltip.
    /// </summary>
    public class StepProgressBarItem : Element
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="PrimaryText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PrimaryTextProperty =
            BindableProperty.Create(nameof(PrimaryText), typeof(string), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="PrimaryFormattedText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PrimaryFormattedTextProperty =
            BindableProperty.Create(nameof(PrimaryFormattedText), typeof(FormattedString), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="SecondaryText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SecondaryTextProperty =
            BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="SecondaryFormattedText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SecondaryFormattedTextProperty =
            BindableProperty.Create(nameof(SecondaryFormattedText), typeof(FormattedString), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="ImageSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="Status"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(StepStatus), typeof(StepProgressBarItem), StepStatus.NotStarted);

        /// <summary>
        /// Identifies the <see cref="ProgressValue"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(StepProgressBarItem), 0d);

        /// <summary>
        /// Identifies the <see cref="ToolTipText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ToolTipTextProperty =
            BindableProperty.Create(nameof(ToolTipText), typeof(string), typeof(StepProgressBarItem), null);

        /// <summary>
        /// Identifies the <see cref="ProgressTrackSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressTrackSizeProperty =
            BindableProperty.Create(nameof(ProgressTrackSize), typeof(double), typeof(StepProgressBarItem), 50d);

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a text or the image of the step changes.
        /// </summary>
        internal event EventHandler<StepProgressBarPropertyChangedEventArgs>? StepProgressBarPropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the primary text.
        /// </summary>
        public string? PrimaryText
        {
            // Defaults to null. When this and the formatted text are both null and no template
            // view exists, StepView creates no primary label.
            get { return (string?)this.GetValue(PrimaryTextProperty); }
            set { this.SetValue(PrimaryTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the primary text with formatting; it wins over <see cref="PrimaryText"/>.
        /// </summary>
        public FormattedString? PrimaryFormattedText
        {
            // StepView uses the formatted text whenever it is not null, so a plain PrimaryText set
            // at the same time is not shown.
            get { return (FormattedString?)this.GetValue(PrimaryFormattedTextProperty); }
            set { this.SetValue(PrimaryFormattedTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the secondary text.
        /// </summary>
        public string? SecondaryText
        {
            get { return (string?)this.GetValue(SecondaryTextProperty); }
            set { this.SetValue(SecondaryTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the secondary text with formatting; it wins over <see cref="SecondaryText"/>.
        /// </summary>
        public FormattedString? SecondaryFormattedText
        {
            // As with the primary text, a non-null formatted text hides SecondaryText.
            get { return (FormattedString?)this.GetValue(SecondaryFormattedTextProperty); }
            set { this.SetValue(SecondaryFormattedTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image shown in the marker.
        /// </summary>
        public ImageSource? ImageSource
        {
            // When the step progress bar has a step template, StepView shows no image, whatever
            // this holds.
            get { return (ImageSource?)this.GetValue(ImageSourceProperty); }
            set { this.SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the status of the step.
        /// </summary>
        public StepStatus Status
        {
            // Defaults to NotStarted. StepView passes the status to the helper that picks the step
            // settings for the marker and the text style.
            get { return (StepStatus)this.GetValue(StatusProperty); }
            set { this.SetValue(StatusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the progress of the line that leaves the step, from 0 to 100.
        /// </summary>
        public double ProgressValue
        {
            // Defaults to 0. StepView copies it to the progress line of the step, and the last
            // step has no line, so the value has no visible effect there.
            get { return (double)this.GetValue(ProgressValueProperty); }
            set { this.SetValue(ProgressValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the tooltip of the step.
        /// </summary>
        public string? ToolTipText
        {
            get { return (string?)this.GetValue(ToolTipTextProperty); }
            set { this.SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the length of the progress line that leaves the step.
        /// </summary>
        public double ProgressTrackSize
        {
            // Defaults to 50.
            get { return (double)this.GetValue(ProgressTrackSizeProperty); }
            set { this.SetValue(ProgressTrackSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view made from the primary text template.
        /// </summary>
        internal View? PrimaryCustomView { get; set; }

        /// <summary>
        /// Gets or sets the view made from the secondary text template.
        /// </summary>
        internal View? SecondaryCustomView { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the step's property changed event for its texts and image.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            // The base call runs first, so the public PropertyChanged is raised before the
            // internal event. Only the image and the four text properties raise the internal
            // event, because these decide which child views a step holds. Status, progress value,
            // tooltip text and track size never raise it.
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(this.ImageSource) || propertyName == nameof(this.PrimaryText) || propertyName == nameof(this.PrimaryFormattedText) || propertyName == nameof(this.SecondaryText) || propertyName == nameof(this.SecondaryFormattedText))
            {
                // OldValue is left unset here, so handlers of this event always see null for it.
                this.StepProgressBarPropertyChanged?.Invoke(this, new StepProgressBarPropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
