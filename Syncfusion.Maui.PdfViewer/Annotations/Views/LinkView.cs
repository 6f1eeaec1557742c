/*
 * Holds a link's target: an optional URI string, an optional destination point and a destination
 * page number.
 */
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    internal class LinkView : InteractiveElement
    {
        internal string? Uri
        {
            get; set;
        }
        internal Point? Destination
        {
            get; set;
        }
        internal int DestinationPageNumber
        {
            get; set;
        }
    }
}
