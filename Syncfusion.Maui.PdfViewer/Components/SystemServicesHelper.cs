using System;

namespace Syncfusion.Maui.PdfViewer
{
    internal class SystemServicesHelper
    {
        internal static bool IsScreenReaderOn()
        {
            try
            {
                bool isScreenReaderOn = false;
#if WINDOWS
                isScreenReaderOn = Microsoft.UI.Xaml.Automation.Peers.AutomationPeer.ListenerExists(Microsoft.UI.Xaml.Automation.Peers.AutomationEvents.PropertyChanged);
#endif
                return isScreenReaderOn;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
