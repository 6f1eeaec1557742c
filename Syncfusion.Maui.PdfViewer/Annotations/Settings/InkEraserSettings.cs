namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The settings of the ink eraser.</summary>
    public class InkEraserSettings : INotifyPropertyChanged
    {
        private float thickness = 20;

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets the diameter of the eraser.</summary>
        public float Thickness
        {
            get => this.thickness;
            set
            {
                // The comparison is an exact float comparison, so re-assigning the same thickness
                // raises no event. The value is stored before notifying.
                if (this.thickness != value)
                {
                    this.thickness = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Thickness)));
                }
            }
        }
    }
}
