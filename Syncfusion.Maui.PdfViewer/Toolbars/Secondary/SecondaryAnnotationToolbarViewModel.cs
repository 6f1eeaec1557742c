/*
 * Holds the fill color and the other color that a secondary annotation toolbar binds to, both
 * starting as Transparent. Each setter stores a new value and raises PropertyChanged with that
 * property's name, so bound views refresh only when a value really changes.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    class SecondaryAnnotationToolbarViewModel : INotifyPropertyChanged
    {
        #region Fields
        private Color fillColor;
        private Color color;
        #endregion
        #region Properties
        public Color FillColor
        {
            get
            {
                return fillColor;
            }
            set
            {
                // Assigning an equal color raises no event, which avoids redundant binding
                // updates.
                if (fillColor != value)
                {
                    fillColor = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("FillColor"));
                }
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color != value)
                {
                    color = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Color"));
                }
            }
        }
        #endregion

        #region Constructor
        public SecondaryAnnotationToolbarViewModel()
        {
            // Writing the fields directly raises no event during construction, and neither color
            // starts as null.
            fillColor=Colors.Transparent;
            color=Colors.Transparent;
        }

        #endregion

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
      }
}
