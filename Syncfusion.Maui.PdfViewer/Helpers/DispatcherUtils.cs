/*
 * Runs an action on the view's dispatcher thread: queued through Dispatch when called off it,
 * invoked at once otherwise.
 */
using System;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    internal class DispatcherUtils
    {
        internal static void Dispatch(View view, Action action)
        {
            if(view.Dispatcher.IsDispatchRequired)
            {
                view.Dispatcher.Dispatch(action);
            }
            else
            {
                action.Invoke();
            }
        }
    }
}
