namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Describes the look of the steps of one status: marker fill, stroke and content, progress colour and text.
    /// </summary>
    public class StepSettings : Element
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="ContentFillColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ContentFillColorProperty =
            BindableProperty.Create(nameof(ContentFillColor), typeof(Color), typeof(StepSettings), Colors.Transparent);

        /// <summary>
        /// Identifies the <see cref="ContentType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ContentTypeProperty =
            BindableProperty.Create(nameof(ContentType), typeof(StepContentType), typeof(StepSettings), StepContentType.None);

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(StepSettings), null, defaultValueCreator: bindable => new SolidColorBrush(Colors.Transparent));

        /// <summary>
        /// Identifies the <see cref="Stroke"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(StepSettings), Colors.Transparent);

        /// <summary>
        /// Identifies the <see cref="ProgressColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(nameof(ProgressColor), typeof(Brush), typeof(StepSettings), null, defaultValueCreator: bindable => new SolidColorBrush(Color.FromArgb("#6750A4")));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(StepTextStyle), typeof(StepSettings), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: bindable => new StepTextStyle { Parent = (Element)bindable });

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property of the settings changes.
        /// </summary>
        internal event EventHandler<StepProgressBarPropertyChangedEventArgs>? StepProgressBarPropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the content drawn in the marker.
        /// </summary>
        public Color ContentFillColor
        {
            get { return (Color)this.GetValue(ContentFillColorProperty); }
            set { this.SetValue(ContentFillColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets what is drawn inside the marker.
        /// </summary>
        public StepContentType ContentType
        {
            get { return (StepContentType)this.GetValue(ContentTypeProperty); }
            set { this.SetValue(ContentTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fill of the marker.
        /// </summary>
        public Brush Background
        {
            // OnDraw uses only the colour of a SolidColorBrush. Any other brush leaves the marker
            // filled transparent.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke of the marker.
        /// </summary>
        public Color Stroke
        {
            get { return (Color)this.GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fill of the progress line that leads to the steps of this status.
        /// </summary>
        public Brush ProgressColor
        {
            // The default brush comes from a value creator, so every settings instance gets its
            // own brush rather than one shared brush.
            get { return (Brush)this.GetValue(ProgressColorProperty); }
            set { this.SetValue(ProgressColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the texts of the steps.
        /// </summary>
        public StepTextStyle TextStyle
        {
            get { return (StepTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parents the new text style and raises the property changed event of the settings.
        /// </summary>
        /// <param name="bindable">The settings.</param>
        /// <param name="oldValue">The old text style.</param>
        /// <param name="newValue">The new text style.</param>
        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guard for a bindable that is not StepSettings; no event is raised for it.
            if (bindable is not StepSettings settings)
            {
                return;
            }

            // Unparents the replaced style so it no longer points at these settings.
            if (oldValue is StepTextStyle oldStyle)
            {
                oldStyle.Parent = null;
            }

            if (newValue is StepTextStyle newStyle)
            {
                // Puts the new style in the element tree of these settings, as the default style
                // created by the value creator already is.
                newStyle.Parent = settings;
            }

            // The event is raised even when the new style is null. OldValue carries the style that
            // was replaced.
            settings.StepProgressBarPropertyChanged?.Invoke(settings, new StepProgressBarPropertyChangedEventArgs(nameof(TextStyle)) { OldValue = oldValue });
        }

        /// <summary>
        /// Raises the property changed event of the settings for the look properties.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // TextStyle is left out of this list because OnTextStyleChanged raises the event for
            // it. Listing it here would raise the event twice for one change. Changes made inside
            // the text style itself never pass through here.
            if (propertyName == nameof(this.ContentFillColor) || propertyName == nameof(this.ContentType) || propertyName == nameof(this.Background) || propertyName == nameof(this.Stroke) || propertyName == nameof(this.ProgressColor))
            {
                this.StepProgressBarPropertyChanged?.Invoke(this, new StepProgressBarPropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
