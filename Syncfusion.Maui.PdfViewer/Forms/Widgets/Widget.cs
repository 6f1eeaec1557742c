using Microsoft.Maui.Graphics;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The on-page appearance of a form field. Change notifications carry both the old and new
    /// values.
    /// </summary>
    public class Widget : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults are no border (width 0), transparent border and background, and black text.
        /// </summary>
        private float borderWidth;
        private Color borderColor = Colors.Transparent;
        private Color backgroundColor = Colors.Transparent;
        private Color foregroundColor = Colors.Black;

        /// <summary>
        /// Initializes a new instance of the <see cref="Widget"/> class.
        /// </summary>
        /// <param name="field">Specifies the type of form field.</param>
        /// <param name="bounds">Represents the area where the widget is displayed.</param>
        /// <param name="pageIndex">Represents the page that the widget is located.</param>
        internal Widget(FormField field, RectF bounds, int pageIndex)
        {
            this.Field = field;
            this.Bounds = bounds;
            this.PageIndex = pageIndex;
        }

        /// <summary>
        /// Gets the form field of the widget.
        /// </summary>
        public FormField Field { get; }

        /// <summary>
        /// Gets or sets a Represents the area where the widget is displayed.
        /// </summary>
        internal RectF Bounds { get; set; }

        /// <summary>
        /// Gets or sets a Represents the page that the widget is located.
        /// </summary>
        internal int PageIndex { get; set; }

        /// <summary>
        /// Gets the border width of the widget.
        /// </summary>
        public float BorderWidth 
        { 
            get => borderWidth;
            set
            {
                // Raises PropertyChanged only when the value actually changes; assigning the same
                // width is silent.
                if (borderWidth != value)
                {
                    var oldValue = borderWidth;
                    borderWidth = value;
                    this.OnPropertyChanged(nameof(BorderWidth), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the border color of the widget.
        /// </summary>
        public Color BorderColor 
        {
            get => borderColor;
            set
            {
                if (borderColor != value)
                {
                    var oldValue = borderColor;
                    borderColor = value;
                    this.OnPropertyChanged(nameof(BorderColor), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the background color of the widget.
        /// </summary>
        public Color BackgroundColor 
        { 
            get => backgroundColor;
            set
            {
                if (backgroundColor != value)
                {
                    var oldValue = backgroundColor;
                    backgroundColor = value;
                    this.OnPropertyChanged(nameof(BackgroundColor), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the foreground color of the widget.
        /// </summary>
        public Color ForegroundColor 
        {
            get => foregroundColor;
            set
            {
                if (foregroundColor != value)
                {
                    var oldValue = foregroundColor;
                    foregroundColor = value;
                    this.OnPropertyChanged(nameof(ForegroundColor), oldValue, value);
                }
            }
        }

        /// <summary>
        /// To notify the changes in property.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The Set* methods write the backing field without raising PropertyChanged, so listeners
        /// such as a widget view's background refresh are not notified.
        /// </summary>
        internal void SetBackgroundColor(Color backgroundColor)
        {
            this.backgroundColor = backgroundColor;            
        }

        internal void SetBorderColor(Color borderColor)
        {
            this.borderColor = borderColor;           
        }

        internal void SetBorderWidth(float borderWidth)
        {
            this.borderWidth = borderWidth;            
        }

        internal void SetForegroundColor(Color foregroundColor)
        {
            this.foregroundColor = foregroundColor;            
        }

        /// <summary>
        /// Old and new values are passed as objects and default to null when the caller omits them.
        /// </summary>
        internal void OnPropertyChanged(string propertyName, object? oldValue = null, object? newValue = null)
        {
            var e = new FormFieldPropertyChangedEventArgs(propertyName, oldValue, newValue);
            PropertyChanged?.Invoke(this, e);
        }
    }
}
