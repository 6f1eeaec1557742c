namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The scroll view of the scheduler's time slots; it names the scroll views that scroll with it and whether an appointment is being dragged.
    /// </summary>
    internal class SchedulerScrollViewExt : ScrollView
    {
        /// <summary>
        /// Gets the scroll view that scrolls horizontally with this one.
        /// </summary>
        /// <returns>The partner scroll view, if any.</returns>
        internal virtual ScrollView? HoriozontalPartnerScrollView()
        {
            // This base view scrolls horizontally on its own. A derived view overrides this to
            // name a partner.
            return null;
        }

        /// <summary>
        /// Gets the scroll view that scrolls vertically with this one.
        /// </summary>
        /// <returns>The partner scroll view, if any.</returns>
        internal virtual ScrollView? VerticalPartnerScrollView()
        {
            // This base view scrolls vertically on its own.
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether an appointment is being dragged, when the scroll view leaves the pointer to the drag.
        /// </summary>
        /// <returns>Whether an appointment is being dragged.</returns>
        internal virtual bool GetIsInDragging()
        {
            // This base view never reports a drag, so it never leaves the pointer to one.
            return false;
        }
    }
}
