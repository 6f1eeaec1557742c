using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The preview of a dragged appointment, shown over the scheduler while it moves.
    /// </summary>
    internal class DragAppointmentView : SfView
    {
    }
}
