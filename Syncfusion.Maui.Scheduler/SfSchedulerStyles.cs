/*
 * A ResourceDictionary subclass whose only behavior is running InitializeComponent when
 * constructed, so each new instance is set up by that call.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace Syncfusion.Maui.Scheduler
{
    public partial class SfSchedulerStyles : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        
        public SfSchedulerStyles()
        {
            this.InitializeComponent();
        }
    }
}
