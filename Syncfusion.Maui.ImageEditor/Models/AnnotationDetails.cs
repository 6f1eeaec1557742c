using System.Runtime.Serialization;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents an annotation saved to a stream: numbers and texts only; positions are fractions of the layer's size.
    /// </summary>
    [DataContract]
    internal class AnnotationDetails
    {
        /// <summary>Gets or sets the kind of annotation.</summary>
        [DataMember]
        public AnnotationShape AnnotationType { get; set; }

        /// <summary>Gets or sets the bounds: x, y, width and height.</summary>
        [DataMember]
        public double[] Bounds { get; set; } = Array.Empty<double>();

        /// <summary>Gets or sets the strokes or points as x, y pairs.</summary>
        [DataMember]
        public List<double[]>? Points { get; set; }

        /// <summary>Gets or sets the colour of a shape, or of a text, as #AARRGGBB.</summary>
        [DataMember]
        public string Color { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether the shape is filled.</summary>
        [DataMember]
        public bool IsFilled { get; set; }

        /// <summary>Gets or sets the width of the shape's lines.</summary>
        [DataMember]
        public double StrokeThickness { get; set; }

        /// <summary>Gets or sets the opacity.</summary>
        [DataMember]
        public double Opacity { get; set; }

        /// <summary>Gets or sets the text.</summary>
        [DataMember]
        public string? Text { get; set; }

        /// <summary>Gets or sets the font size of the text.</summary>
        [DataMember]
        public double FontSize { get; set; }

        /// <summary>Gets or sets the font family of the text.</summary>
        [DataMember]
        public string? FontFamily { get; set; }

        /// <summary>Gets or sets the font attributes of the text.</summary>
        [DataMember]
        public FontAttributes FontAttributes { get; set; }

        /// <summary>Gets or sets the alignment of the text.</summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>Gets or sets the background of the text as #AARRGGBB.</summary>
        [DataMember]
        public string? Background { get; set; }

        /// <summary>Gets or sets the size of the layer the annotation is loaded into.</summary>
        public Size NewViewSize { get; set; }
    }
}
