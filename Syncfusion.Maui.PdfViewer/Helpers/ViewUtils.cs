/*
 * Declares a zoom-quality hook for a view; calling it does nothing.
 */
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ViewUtils
    {
        internal static void PreserveQualityOnZoom(View view, double zoomFactor)
        {
    
        }
    }
}
