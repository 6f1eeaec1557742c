using System.Runtime.Serialization;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the annotations saved to a stream.
    /// </summary>
    [DataContract]
    internal class AnnotationsData
    {
        /// <summary>Gets or sets the annotations.</summary>
        [DataMember]
        public List<AnnotationDetails>? Annotations { get; set; }
    }
}
