namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>An item of the stamp lists: the look of a standard stamp, or a custom stamp with its image.</summary>
    internal class StandardStamps : INotifyPropertyChanged
    {
        private Brush? selectionBorderColor;

        private double? selectionStrokeWidth;

        /// <summary>Occurs when a property changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets the text of the stamp.</summary>
        public string? LabelText { get; set; }

        /// <summary>Gets or sets the colour of the text.</summary>
        public Color? LabelTextColor { get; set; }

        /// <summary>Gets or sets the colour of the border.</summary>
        public Color? BorderColor { get; set; }

        /// <summary>Gets or sets the background.</summary>
        public Color? BorderBackground { get; set; }

        /// <summary>Gets or sets the height of the border.</summary>
        public double? BorderHeight { get; set; }

        /// <summary>Gets or sets the width of the border.</summary>
        public double? BorderWidth { get; set; }

        /// <summary>Gets or sets the image of a custom stamp.</summary>
        public Stream? StampImageStream { get; set; }

        /// <summary>Gets or sets the border that marks the item chosen for deletion.</summary>
        public Brush? SelectionBorderColor
        {
            get => this.selectionBorderColor;
            set
            {
                this.selectionBorderColor = value;
                // Only the selection properties raise PropertyChanged. Changing the other
                // properties after binding does not update the view.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SelectionBorderColor)));
            }
        }

        /// <summary>Gets or sets the thickness of that border.</summary>
        public double? SelectionStrokeWidth
        {
            get => this.selectionStrokeWidth;
            set
            {
                this.selectionStrokeWidth = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SelectionStrokeWidth)));
            }
        }

        /// <summary>Gets the standard stamp whose text is given.</summary>
        internal StampType GetStampType(string labelText)
        {
            // This is the reverse of StampsData.GetStampText. The match is exact and
            // case-sensitive.
            foreach (StampType type in Enum.GetValues<StampType>())
            {
                if (StampsData.GetStampText(type) == labelText)
                {
                    return type;
                }
            }

            // Text that matches no standard stamp, such as a custom stamp's, falls back to Draft.
            // That result alone cannot tell it from a real Draft stamp.
            return StampType.Draft;
        }
    }
}
