namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of ink annotations and which touch input draws them.</summary>
    public class InkAnnotationSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the properties backed by these fields raise PropertyChanged. AggregateInkStrokes
        /// and MinimumSize change without notice.
        /// </summary>
        private Color color = Colors.Red;

        private float opacity = 1;

        private float borderWidth = 2;

        private TouchScreenInputMode touchScreenInputMode = TouchScreenInputMode.FingerAndStylus;

        /// <summary>
        /// This is internal state, but it still notifies through SetProperty like the public
        /// properties.
        /// </summary>
        private bool isStylusModeWithStylusTouch;

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets the colour.</summary>
        public Color Color { get => this.color; set => this.SetProperty(ref this.color, value); }

        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get => this.opacity; set => this.SetProperty(ref this.opacity, value); }

        /// <summary>Gets or sets the stroke thickness.</summary>
        public float BorderWidth { get => this.borderWidth; set => this.SetProperty(ref this.borderWidth, value); }

        /// <summary>Gets or sets which touch input draws.</summary>
        public TouchScreenInputMode TouchScreenInputMode { get => this.touchScreenInputMode; set => this.SetProperty(ref this.touchScreenInputMode, value); }

        /// <summary>Gets or sets a value indicating whether the strokes of one session make one annotation.</summary>
        public bool AggregateInkStrokes { get; set; } = true;

        /// <summary>Gets or sets the smallest size an ink can be resized to.</summary>
        public Size MinimumSize { get; set; } = AnnotationConstants.DefaultMinimumSize;

        /// <summary>Gets or sets a value indicating whether a stylus touched in stylus mode.</summary>
        internal bool IsStylusModeWithStylusTouch { get => this.isStylusModeWithStylusTouch; set => this.SetProperty(ref this.isStylusModeWithStylusTouch, value); }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each event names Color,
        /// Opacity and so on without string literals.
        /// </summary>
        private void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Assigning an equal value raises nothing. Colours are compared by value through their
            // Equals.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                // The field is stored before the event is raised, so handlers read the new value.
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
