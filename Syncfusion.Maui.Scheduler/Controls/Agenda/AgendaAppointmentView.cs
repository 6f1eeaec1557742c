/*
 * Draws and hit-tests the agenda row for one date: a day header on the leading side and the date's
 * appointments stacked in a column beside it, or a localized no-events message when the list is
 * empty. Appointments are painted directly on the canvas, or, when the agenda view has an
 * appointment template, built once in the constructor as child views that MeasureContent sizes and
 * ArrangeContent stacks. OnDraw records the day header and appointment rectangles, and
 * GetHoverRect later tests pointer positions against them. OnInteractionEvent works out the tapped
 * element again from the same row heights. GetSemanticsNodesCore builds accessibility nodes that
 * follow the same layout, mirrored for right-to-left.
 */
#nullable disable
namespace Syncfusion.Maui.Scheduler
{
    using Syncfusion.Maui.Core;
    using Syncfusion.Maui.Graphics.Internals;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Maui.Graphics;
    using Colors = Microsoft.Maui.Graphics.Colors;
    using Microsoft.Maui.Controls;

    /// <summary>
    /// Represents a class that contains the appointments for the day in agenda view.
    /// </summary>
    internal class AgendaAppointmentView : SfView
    {
        /// <summary>
        /// Holds the padding value for the view.
        /// </summary>
        private float padding = 5;

        /// <summary>
        /// Holds the day that is displayed by this class.
        /// </summary>
        private DateTime date;

        /// <summary>
        /// Holds the appointments that will be displayed in agenda view.
        /// </summary>
        private List<SchedulerAppointment> appointments;

        /// <summary>
        /// Holds the agenda view info.
        /// </summary>
        private IAgendaViewInfo agendaViewInfo;

        /// <summary>
        /// Holds a value indicating whether the UI is desktop mode or not.
        /// </summary>
        private bool isDesktopUI;

        /// <summary>
        /// Holds the semantics nodes collection.
        /// </summary>
        private List<SemanticsNode> semanticsNodes;

        /// <summary>
        /// Holds the on semantic node click action.
        /// </summary>
        private Action<SemanticsNode, View> onSemanticsNodeClick;

        /// <summary>
        /// Holds the scroll to action.
        /// </summary>
        private Action<View, SemanticsNode> scrollTo;

        /// <summary>
        /// Holds the size of the semantics node after rendering.
        /// </summary>
        private Microsoft.Maui.Graphics.Size semanticsSize = Microsoft.Maui.Graphics.Size.Zero;

        /// <summary>
        /// Holds the appointment view collection.
        /// </summary>
        private Dictionary<SchedulerAppointment, View> appointmentTemplateViews;

        /// <summary>
        /// Holds the day header position.
        /// </summary>
        private Rect dayHeaderPosition;

        /// <summary>
        /// Holds the appointment positions.
        /// </summary>
        private List<Rect> appointmentPositions;

        /// <summary>
        /// Initializes a new instance of the AgendaAppointmentView class.
        /// </summary>
        /// <param name="date">Date to be considered.</param>
        /// <param name="appointments">Appointments to be rendered.</param>
        /// <param name="agendaViewInfo">Agenda view info.</param>
        /// <param name="isDesktopUI">Value indicating the current platform.</param>
        /// <param name="scrollTo">Scroll to action.</param>
        /// <param name="onSemanticsNodeClick">On semantics node click action.</param>
        internal AgendaAppointmentView(DateTime date, List<SchedulerAppointment> appointments, IAgendaViewInfo agendaViewInfo, bool isDesktopUI, Action<Microsoft.Maui.Controls.View, SemanticsNode> scrollTo, Action<SemanticsNode, Microsoft.Maui.Controls.View> onSemanticsNodeClick)
        {
            // Every field the template views need must be assigned before
            // CreateAppointmentTemplateView runs, because it reads both the appointment list and
            // the agenda view info.
            this.agendaViewInfo = agendaViewInfo;
            this.date = date;
            this.appointments = appointments;
            this.onSemanticsNodeClick = onSemanticsNodeClick;
            this.isDesktopUI = isDesktopUI;
            this.scrollTo = scrollTo;
            this.DrawingOrder = DrawingOrder.AboveContentLate;
            // Template views are created once, from the appointment list as it is now, so
            // appointments added to the list later get no template view and are skipped by
            // measure, arrange and draw.
            if (this.agendaViewInfo.AgendaView.AppointmentTemplate != null)
            {
                this.CreateAppointmentTemplateView();
            }

            // Hover bookkeeping starts empty and is filled in only by OnDraw and DrawDayHeaderUI,
            // so GetHoverRect finds no appointment before the first draw.
            this.dayHeaderPosition = Rect.Zero;
            this.appointmentPositions = new List<Rect>();
        }

        /// <summary>
        /// Method used to return the date of this appointment view that is represented in agenda view.
        /// </summary>
        /// <returns>date where appointments are placed.</returns>
        internal DateTime GetDate()
        {
            return this.date;
        }

        /// <summary>
        /// Method used to check whether the current date is display date or not.
        /// </summary>
        /// <returns>Value indicating whether the current date is display date or not.</returns>
        internal bool IsDisplayDate()
        {
            // True exactly when this date has no appointments; such a row shows the no-events
            // text, which is how the view shown for the display date is told apart.
            return this.appointments.Count == 0;
        }

        /// <summary>
        /// Method used to update the appointment details collection.
        /// </summary>
        /// <param name="appointment">Appointmnet to be updated.</param>
        /// <returns>Value indicating whethe the appointmnet got updated or not.</returns>
        internal bool UpdateAppointmentPropertyDetails(SchedulerAppointment appointment)
        {
            // Matches on Id or on the same instance, and keeps going after a match, so every
            // appointment sharing that Id is updated and the result is true if any one matched.
            bool updated = false;
            foreach (var apps in this.appointments)
            {
                if (apps.Id == appointment.Id || apps == appointment)
                {
                    updated = true;
                    // Only the displayed details and the all-day flag are copied; start and end
                    // times are left unchanged, so a change of time needs a new view.
                    apps.Subject = appointment.Subject;
                    apps.Notes = appointment.Notes;
                    apps.Location = appointment.Location;
                    apps.Background = appointment.Background;
                    apps.IsAllDay = appointment.IsAllDay;
                }
            }

            return updated;
        }

        /// <summary>
        /// Method used to update the appointment ids.
        /// </summary>
        /// <param name="appointment">Referrence appointment.</param>
        /// <param name="oldValue">Appointment ID.</param>
        /// <param name="propertyName">Appointment ID property name.</param>
        internal void UpdateAppointmentID(SchedulerAppointment appointment, object oldValue, string propertyName)
        {
            // With propertyName "Id", appointments whose Id or RecurrenceId equals the old value
            // are re-pointed to the new Id; with any other name, the appointment with the same Id
            // takes the reference's RecurrenceId.
            bool self = propertyName.Equals("Id");
            foreach (var apps in this.appointments)
            {
                // The branches are exclusive, so an appointment whose Id matches the old value
                // never has its RecurrenceId changed in the same pass.
                if (self && apps.Id == oldValue)
                {
                    apps.Id = appointment.Id;
                }
                else if (self && apps.RecurrenceId == oldValue)
                {
                    apps.RecurrenceId = appointment.Id;
                }
                else if (!self && apps.Id == appointment.Id)
                {
                    apps.RecurrenceId = appointment.RecurrenceId;
                }
            }
        }

        /// <summary>
        /// Method used to handle the interactions that are enabled for this class.
        /// </summary>
        /// <param name="interactionPoint">Point where interaction has been performed.</param>
        /// <param name="isTapped">Value indicating whether it is tap or click event.</param>
        /// <param name="tapCount">Value indicating the number of times the control has tapped.</param>
        internal void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            // Hit-testing goes from left to right: a point at or before the header width belongs
            // to the day header, and anything further right is matched against the cumulative
            // appointment heights.
            double dayHeaderWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(this.agendaViewInfo.AgendaView.DayHeaderSettings.Width, this.isDesktopUI);
            if (dayHeaderWidth >= interactionPoint.X)
            {
                // A tap on the header raises a view-header event for this date and goes no
                // further.
                this.agendaViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, this.date, SchedulerElement.ViewHeader);
                return;
            }

            // An empty day has no appointment rows, so a tap anywhere in its content area is
            // reported as a cell tap for the date.
            if (this.appointments.Count == 0)
            {
                this.agendaViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, this.date, SchedulerElement.SchedulerCell);
                return;
            }

            // Each row height includes the trailing padding, so the gap below an appointment
            // counts as part of that appointment when the cumulative sum is compared.
            float allDayAppointmentHeight = AgendaViewHelper.GetAgendaAllDayAppointmentHeight(this.isDesktopUI) + this.padding;
            float appointmentHeight = AgendaViewHelper.GetAgendaAppointmentHeight() + this.padding;
            // Desktop rows begin one padding down, matching the top offset DrawAppointmentViews
            // uses; the mobile layout starts at zero.
            double currentAppointmentHeight = this.isDesktopUI ? this.padding : 0;
            for (int i = 0; i < this.appointments.Count; i++)
            {
                double height = 0;
                SchedulerAppointment appointment = this.appointments[i];
                if (this.agendaViewInfo.AgendaView.AppointmentTemplate != null)
                {
                    // With a template, the measured height of the appointment's view plus padding
                    // is used, or zero if it has no view, so such an appointment takes no vertical
                    // range.
                    height = this.GetAgendaAppointmentTemplateHeight(appointment);
                }
                else
                {
                    // Desktop rows all share the regular height; on mobile, all-day appointments
                    // use their own shorter or taller height.
                    height = this.isDesktopUI ? appointmentHeight : (appointment.IsAllDay ? allDayAppointmentHeight : appointmentHeight);
                }

                // Example: on desktop with padding 5 and an appointment height of 50, the first
                // row ends at 5 + 55 = 60 and the second at 115; a tap at Y 70 skips the first and
                // hits the second.
                currentAppointmentHeight += height;
                if (interactionPoint.Y > currentAppointmentHeight)
                {
                    continue;
                }

                // The first appointment whose running bottom edge reaches the tap Y is reported;
                // if the tap lies below every row, the loop ends and no event is raised.
                this.agendaViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, this.date, SchedulerElement.Appointment, new List<object>() { appointment });
                return;
            }
        }

        internal Rect? GetHoverRect(Point interactionPoint)
        {
            // The bounds test is inclusive on all four edges and is checked before any
            // appointment, so the header wins where the two overlap.
            if (this.dayHeaderPosition.X <= interactionPoint.X
                    && this.dayHeaderPosition.X + this.dayHeaderPosition.Width >= interactionPoint.X
                    && this.dayHeaderPosition.Y <= interactionPoint.Y
                    && this.dayHeaderPosition.Y + this.dayHeaderPosition.Height >= interactionPoint.Y)
            {
                // The header is reported as hoverable only when the selection helper allows
                // view-header hover for the current highlight, navigation and allowed-view
                // settings; otherwise the header area returns null and appointments are not
                // checked.
                if (SelectionHelper.IsViewHeaderMouseHover(this.agendaViewInfo.CanHighlightView, this.agendaViewInfo.AllowViewNavigation, this.agendaViewInfo.AllowedViews, this.agendaViewInfo.View))
                    {
                    return this.dayHeaderPosition;
                }
                else
                {
                    return null;
                }
            }

            // Rectangles are tested in drawing order, and the first one containing the point is
            // returned as the highlight area.
            for (int i = 0; i < this.appointmentPositions.Count; i++)
            {
                var rect = this.appointmentPositions[i];
                if (rect.X <= interactionPoint.X &&
                    rect.X + rect.Width >= interactionPoint.X &&
                    rect.Y <= interactionPoint.Y &&
                    rect.Y + rect.Height >= interactionPoint.Y)
                {
                    return rect;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        protected override void ScrollToCore(SemanticsNode node)
        {
            // The supplied scroll action gets this view together with the node, so the owner can
            // bring this row into sight before the node is focused.
            this.scrollTo(this, node);
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            // Nodes are cached per size: the list is rebuilt only on the first call or when width
            // or height changes; otherwise the same instances are returned.
            var size = new Microsoft.Maui.Graphics.Size(width, height);
            if (this.semanticsNodes != null && this.semanticsSize == size)
            {
                return this.semanticsNodes;
            }

            // The cache is replaced, not cleared, so callers holding an earlier list keep their
            // old nodes.
            this.semanticsNodes = new List<SemanticsNode>();
            this.semanticsSize = size;
            var clientArea = Point.Zero;
            int index = 0;
            double dayHeaderWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(this.agendaViewInfo.AgendaView.DayHeaderSettings.Width, this.isDesktopUI);

            if (dayHeaderWidth > 0)
            {
                // The header node covers the full header width and is pushed down by one padding,
                // while its height stays the full given height.
                var bound = new Rect(0, this.padding, dayHeaderWidth, height);
                if (this.agendaViewInfo.IsRTLLayout)
                {
                    // Right-to-left mirroring reflects the rect about the view width: x becomes
                    // width − w − x, so a header at 0 with width 60 in a 400-wide view moves to
                    // 340.
                    bound = new Rect(width - bound.Width - bound.Left, bound.Top, bound.Width, bound.Height);
                }

                // The below code for day header node
                var node = new SemanticsNode
                {
                    Id = index,
                    Bounds = bound,
                    Text = date.ToString("dd MMMM yyyy", SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType)),
                    IsTouchEnabled = true
                };
                this.semanticsNodes.Add(node);
                index++;
            }

            // Appointment nodes take what is left after the header and one trailing padding; for
            // example 400 − 60 − 5 = 335.
            double rectangleWidth = width - dayHeaderWidth - this.padding;

            if (this.isDesktopUI)
            {
                // Padding added to top in desktop mode
                double currentX = dayHeaderWidth;
                // Desktop node positions follow DrawAppointmentViews: they start at one padding
                // down and advance by height plus padding, so node bounds match the drawn rows.
                double currentY = clientArea.Y + this.padding;
                float height1 = AgendaViewHelper.GetAgendaAppointmentHeight();
                for (int i = 0; i < this.appointments.Count; i++)
                {
                    // Desktop mode accepts only appointment height.
                    SchedulerAppointment app = this.appointments[i];
                    var x = currentX;
                    var bound = new Rect(x, currentY, rectangleWidth, height1);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        // Desktop nodes are mirrored after positioning, so in right-to-left they
                        // sit at the leading edge next to the mirrored header.
                        bound = new Rect(width - bound.Width - bound.Left, bound.Top, bound.Width, bound.Height);
                    }

                    var node = new SemanticsNode
                    {
                        Id = index,
                        Bounds = bound,
                        Text = AppointmentsViewHelper.GetAppointmentText(app, this.agendaViewInfo.CalendarType),
                        IsTouchEnabled = true,
                        OnClick = this.OnSemanticsNodeClick,
                    };
                    this.semanticsNodes.Add(node);
                    index++;
                    currentY += height1 + this.padding;
                }
            }
            else
            {
                // On mobile, right-to-left starts content one padding from the left instead of
                // mirroring each rect, as DrawAppointmentViews does.
                double currentX = this.agendaViewInfo.IsRTLLayout ? this.padding : dayHeaderWidth;
                double currentY = clientArea.Y;
                double allDayAppointmentHeight = AgendaViewHelper.GetAgendaAllDayAppointmentHeight(this.isDesktopUI);
                double appointmentHeight = AgendaViewHelper.GetAgendaAppointmentHeight();
                for (int i = 0; i < this.appointments.Count; i++)
                {
                    SchedulerAppointment app = this.appointments[i];
                    // All-day appointments on mobile get the all-day height and others the regular
                    // height, matching the heights used for drawing and hit-testing.
                    var height1 = app.IsAllDay ? allDayAppointmentHeight : appointmentHeight;
                    var bound = new Rect(currentX, currentY, rectangleWidth, height1);
                    if (app.IsAllDay)
                    {
                        // When the requested height equals one regular appointment height, an
                        // all-day node is centred vertically inside it, as the single all-day row
                        // is drawn centred in OnDraw.
                        if (height == appointmentHeight)
                        {
                            bound = new Rect(bound.Left, bound.Top + (appointmentHeight - bound.Height) / 2, bound.Width, bound.Height);
                        }
                    }
                    
                    var node = new SemanticsNode
                    {
                        Id = index,
                        Bounds = bound,
                        Text = AppointmentsViewHelper.GetAppointmentText(app, this.agendaViewInfo.CalendarType),
                        IsTouchEnabled = true,
                        OnClick = this.OnSemanticsNodeClick,
                    };
                    this.semanticsNodes.Add(node);
                    index++;
                    // Each node is followed by one padding gap, so the nth node starts at the sum
                    // of earlier heights plus n paddings.
                    currentY += height1 + this.padding;
                }
            }

            // For an empty day a single node carries the localized no-events text, inset by one
            // padding on each side and spanning the full height.
            if (this.appointments.Count == 0)
            {
                double currentX = this.agendaViewInfo.IsRTLLayout ? this.padding : dayHeaderWidth;
                // Example: header 60, width 400, padding 5 gives rectangle width 335 and a
                // no-events node at X 65 with width 325.
                var bound = new Rect(currentX + this.padding, clientArea.Y, rectangleWidth - (2 * this.padding), height);
                var node = new SemanticsNode
                {
                    Id = index,
                    Bounds = bound,
                    Text = SfSchedulerResources.GetLocalizedString("NoEvents"),
                    IsTouchEnabled = true,
                };
                this.semanticsNodes.Add(node);
            }

            // The node list is ordered header, then appointments in list order, then the no-events
            // node, and Ids count up from zero in that order.
            return this.semanticsNodes;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Hover rectangles are rebuilt on every draw so they always match the latest layout;
            // DrawDayHeaderUI sets the header rect again.
            this.dayHeaderPosition = Rect.Zero;
            this.appointmentPositions = new List<Rect>();

            float x = 0;

            double dayHeaderWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(this.agendaViewInfo.AgendaView.DayHeaderSettings.Width, this.isDesktopUI);
            if (dayHeaderWidth > 0)
            {
                // A header width of zero or less leaves dayHeaderPosition at zero size, so only
                // its origin can match in GetHoverRect.
                this.DrawDayHeaderUI(canvas, dirtyRect, dayHeaderWidth);
            }

            // The content width drops the header and one trailing padding; for example a 400-wide
            // row with a 60 header leaves 335.
            float width = (float)(dirtyRect.Width - dayHeaderWidth - this.padding);
            if (this.agendaViewInfo.AgendaView.AppointmentTemplate == null)
            {
                this.DrawAppointmentViews(canvas, dirtyRect, dayHeaderWidth, width);
            }
            else
            {
                // With a template nothing is painted here; the children draw themselves, and this
                // loop only records their rectangles using the same start and spacing as
                // ArrangeContent.
                double xValue = this.agendaViewInfo.IsRTLLayout ? this.padding : dayHeaderWidth;
                // Template rows start half a padding down and are spaced one padding apart, as in
                // ArrangeContent, so hover rects line up with the arranged views.
                double currentY = this.padding * 0.5f;
                foreach (var appointment in this.appointments)
                {
                    View templateView = null;
                    this.appointmentTemplateViews?.TryGetValue(appointment, out templateView);
                    if (templateView != null)
                    {
                        // The recorded width adds the padding back, so the hover rect reaches the
                        // right edge even though the arranged view is narrower.
                        this.appointmentPositions.Add(new Rect(xValue, currentY, width + this.padding, templateView.DesiredSize.Height));

                        currentY += templateView.DesiredSize.Height + this.padding;
                    }
                }
            }

            if (this.appointments.Count == 0)
            {
                // The no-events area begins at the header edge, or one padding in from the left in
                // right-to-left, as the appointment rows do.
                x = (float)(this.agendaViewInfo.IsRTLLayout ? this.padding : dayHeaderWidth);
                var rect = new RectF(x + this.padding, 0, width - (2 * this.padding), dirtyRect.Height);
                // The hover area for the message keeps a padding at top and bottom, while the text
                // rect spans the full height and is inset one padding on each side.
                this.appointmentPositions.Add(new RectF(x, this.padding, width, dirtyRect.Height - (2 * this.padding)));
                SchedulerViewHelper.DrawText(
                    canvas,
                    SfSchedulerResources.GetLocalizedString("NoEvents"),
                    this.agendaViewInfo.AgendaView.NoEventsTextStyle,
                    (Rect)rect,
                    this.agendaViewInfo.IsRTLLayout ? Microsoft.Maui.Graphics.HorizontalAlignment.Right : Microsoft.Maui.Graphics.HorizontalAlignment.Left,
                    Microsoft.Maui.Graphics.VerticalAlignment.Center);
            }

            // Desktop rows get a one-pixel bottom divider in the cell border colour, drawn last so
            // it lies over the content.
            if (this.isDesktopUI)
            {
                canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.CellBorderBrush);
                canvas.StrokeSize = 1;
                canvas.DrawLine(0.0F, dirtyRect.Height, dirtyRect.Width, dirtyRect.Height);
            }
        }

        /// <inheritdoc/>
        protected override Microsoft.Maui.Graphics.Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Template children are measured against the width left after the header and the
            // height less one padding before their heights are summed below.
            if (this.agendaViewInfo.AgendaView.AppointmentTemplate != null)
            {
                double headerWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(this.agendaViewInfo.AgendaView.DayHeaderSettings.Width, this.isDesktopUI);
                foreach (var item in this.Children)
                {
                    item.Measure(widthConstraint - headerWidth, heightConstraint - this.padding);
                }
            }

            var allDayAppointmentHeight = AgendaViewHelper.GetAgendaAllDayAppointmentHeight(this.isDesktopUI);
            var appointmentHeight = AgendaViewHelper.GetAgendaAppointmentHeight();
            double height;
            if (this.agendaViewInfo.AgendaView.AppointmentTemplate != null)
            {
                // With a template, the height comes from the measured children through the helper;
                // without one, it comes from the fixed row heights, all-day rules and padding.
                height = AgendaViewHelper.GetAgendaTemplateAppointmentHeight(this.padding, this.appointments, this.appointmentTemplateViews);
            }
            else
            {
                height = AgendaViewHelper.GetAgendaAppointmentViewHeight(this.appointments, appointmentHeight, allDayAppointmentHeight, this.padding, this.isDesktopUI);
            }

            // The desired width always equals the width constraint, so the row fills whatever
            // width its parent offers.
            this.DesiredSize = new Microsoft.Maui.Graphics.Size(widthConstraint, height);

            return this.DesiredSize;
        }

        /// <inheritdoc/>
        protected override Microsoft.Maui.Graphics.Size ArrangeContent(Rect bounds)
        {
            if (this.agendaViewInfo.AgendaView.AppointmentTemplate != null)
            {
                // Arranging is done only for template views; drawn appointments need no child
                // layout.
                double headerWidth = AgendaViewHelper.GetAgendaDayHeaderWidth(this.agendaViewInfo.AgendaView.DayHeaderSettings.Width, this.isDesktopUI);
                double xValue = this.agendaViewInfo.IsRTLLayout ? this.padding : headerWidth;
                // The arranged width uses this view's current Width, so it reflects the previous
                // layout pass and not the bounds passed in.
                double width = this.Width - headerWidth;
                double currentY = this.padding * 0.5f;
                foreach (var appointment in this.appointments)
                {
                    View templateView = null;
                    this.appointmentTemplateViews?.TryGetValue(appointment, out templateView);
                    if (templateView != null)
                    {
                        // The template view is arranged only if it is still one of this view's
                        // children, so a view removed from Children is skipped without moving
                        // later rows.
                        var view = this.Children.FirstOrDefault(c => c == templateView);
                        if (view != null)
                        {
                            view.Arrange(new Rect(xValue, currentY, width, view.DesiredSize.Height));
                            // Each arranged view moves the next one down by its own measured
                            // height plus one padding, starting half a padding from the top.
                            currentY += view.DesiredSize.Height + this.padding;
                        }
                    }
                }
            }
            // The returned size is the current Width and Height, not the bounds argument.
            var size = new Microsoft.Maui.Graphics.Size(this.Width, this.Height);
            return size;
        }

        /// <summary>
        /// Method used to create the appointment template based on the given appointments.
        /// </summary>
        private void CreateAppointmentTemplateView()
        {
            var template = this.agendaViewInfo.AgendaView.AppointmentTemplate;
            // Without a template there is nothing to build and appointmentTemplateViews stays
            // null, which the lookups guard with the null-conditional operator.
            if (template == null)
            {
                return;
            }

            this.appointmentTemplateViews = new Dictionary<SchedulerAppointment, View>();
            // A selector chooses a template for each appointment; a plain DataTemplate is shared
            // by every appointment.
            DataTemplateSelector dataTemplateSelector = template as DataTemplateSelector;
            foreach (var appointment in this.appointments)
            {
                View view;
                if (dataTemplateSelector != null)
                {
                    var dataTemplate = dataTemplateSelector.SelectTemplate(appointment, this);
                    view = SchedulerViewHelper.CreateTemplateView(dataTemplate, appointment, this.agendaViewInfo.IsRTLLayout);
                }
                else
                {
                    view = SchedulerViewHelper.CreateTemplateView(this.agendaViewInfo.AgendaView.AppointmentTemplate, appointment, this.agendaViewInfo.IsRTLLayout);
                }

                // The dictionary is keyed by appointment instance, so the same instance appearing
                // twice in the list makes Dictionary.Add throw.
                this.appointmentTemplateViews.Add(appointment, view);
                // Each view is added as a child so it takes part in MeasureContent and
                // ArrangeContent and draws itself.
                this.Add(view);
            }
        }

        /// <summary>
        /// Method to get the appointment template height.
        /// </summary>
        /// <param name="appointment">Appointment to measure.</param>
        /// <returns>Desired height of the appointment.</returns>
        private double GetAgendaAppointmentTemplateHeight(SchedulerAppointment appointment)
        {
            double height = 0;
            View template = null;
            this.appointmentTemplateViews?.TryGetValue(appointment, out template);
            if (template != null)
            {
                // The trailing padding is included so OnInteractionEvent's running total matches
                // the spacing used in ArrangeContent.
                height = template.DesiredSize.Height + this.padding;
            }

            return height;
        }

        /// <summary>
        /// Method to render day header.
        /// </summary>
        /// <param name="canvas">Canvas to be drawed.</param>
        /// <param name="dirtyRect">Dirty rect for drawing.</param>
        /// <param name="dayHeaderWidth">Day header width.</param>
        private void DrawDayHeaderUI(ICanvas canvas, RectF dirtyRect, double dayHeaderWidth)
        {
            // The header background fills the whole header strip for the full row height, mirrored
            // to the right edge for right-to-left.
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.AgendaView.DayHeaderSettings.Background);
            var rect = new RectF(0, 0, (float)dayHeaderWidth, dirtyRect.Height);
            if (this.agendaViewInfo.IsRTLLayout)
            {
                rect = new RectF((float)(dirtyRect.Width - rect.Width - rect.Left), rect.Top, rect.Width, rect.Height);
            }

            canvas.FillRectangle(rect);
            // Desktop draws the day number in a circle with the formatted day text beside it;
            // mobile stacks the weekday over the number.
            if (this.isDesktopUI)
            {
                float height = AgendaViewHelper.GetAgendaAppointmentHeight();
                // Today is detected by exact equality with the current local date, so a stored
                // date carrying a time of day never counts as today.
                bool isToday = this.date == DateTime.Now.Date;
                var todayTextStyle = this.agendaViewInfo.AgendaView.DayHeaderSettings.DayTextStyle;
                var dayTextStyle = this.agendaViewInfo.AgendaView.DayHeaderSettings.DateTextStyle;
                if (isToday)
                {
                    // For today the header text takes the today highlight colour and the number
                    // takes the today text colour, keeping every other font setting from the
                    // configured styles.
                    todayTextStyle = new SchedulerTextStyle()
                    {
                        TextColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.TodayHighlightBrush),
                        FontAttributes = todayTextStyle.FontAttributes,
                        FontFamily = todayTextStyle.FontFamily,
                        FontSize = todayTextStyle.FontSize,
                        FontAutoScalingEnabled = todayTextStyle.FontAutoScalingEnabled
                    };

                    dayTextStyle = new SchedulerTextStyle()
                    {
                        TextColor = this.agendaViewInfo.TodayTextStyle.TextColor,
                        FontAttributes = dayTextStyle.FontAttributes,
                        FontFamily = dayTextStyle.FontFamily,
                        FontSize = dayTextStyle.FontSize,
                        FontAutoScalingEnabled = dayTextStyle.FontAutoScalingEnabled
                    };
                }

                var text = this.date.Day.ToString();
                var dateSize = StringExtensions.Measure(text, dayTextStyle);

                // An empty DayFormat falls back to "MMM, ddd" on desktop.
                string dateFormat = string.IsNullOrEmpty(this.agendaViewInfo.AgendaView.DayHeaderSettings.DayFormat) ? "MMM, ddd" : this.agendaViewInfo.AgendaView.DayHeaderSettings.DayFormat;
                string dayString = this.date.ToString(dateFormat, SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType));

                var textSize = StringExtensions.Measure(dayString, todayTextStyle);
                // The circle slot is sized from "31" so every date gets the same slot width; the
                // larger of its height and width plus padding is used.
                var daySize = StringExtensions.Measure("31", dayTextStyle);
                float currentCircleWidth = (float)(((daySize.Height > daySize.Width) ? daySize.Height : daySize.Width) + this.padding);

                // Content width is the slot plus the formatted text plus two fixed 10-unit gaps.
                float contentWidth = (float)(currentCircleWidth + textSize.Width + 10 + 10);
                float startXValue = (float)((dayHeaderWidth - contentWidth) / 2);
                // The centred start is capped at 20 so wide headers keep the content near the
                // leading edge; for example header 200 and content 120 give (200 − 120) / 2 = 40,
                // which becomes 20.
                if (startXValue > 20)
                {
                    startXValue = 20;
                }

                // The slot rect is ten units wider than the circle and one appointment height
                // tall, starting one padding down.
                rect = new RectF(startXValue, this.padding, currentCircleWidth + 10, height);
                if (this.agendaViewInfo.IsRTLLayout)
                {
                    rect = new RectF((float)(dirtyRect.Width - rect.Width - rect.Left), rect.Top, rect.Width, rect.Height);
                }

                if (isToday)
                {
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.TodayHighlightBrush);
                    float circleWidth = (float)(((dateSize.Height > dateSize.Width) ? dateSize.Height : dateSize.Width) + this.padding);
                    // The circle for the actual number is centred inside the slot and never starts
                    // before it, even if the number is wider.
                    float itemStartX = (float)((rect.Width - circleWidth) / 2);
                    if (itemStartX < 0)
                    {
                        itemStartX = 0;
                    }

                    rect = new RectF(startXValue + itemStartX, this.padding + ((height - circleWidth) / 2), circleWidth, circleWidth);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        rect = new RectF((float)(dirtyRect.Width - rect.Width - rect.Left), rect.Top, rect.Width, rect.Height);
                    }

                    double offset = 8.0;
                    // The radius comes from the helper for the day text and font, plus 2, not from
                    // circleWidth, so the filled circle may differ from the rect that is recorded.
                    canvas.FillCircle(rect.Center.X, rect.Center.Y, SchedulerViewHelper.GetTodayCircleRadius(text, offset, (float)dayTextStyle.FontSize, dayTextStyle.FontAttributes, dayTextStyle.FontFamily) + 2);
                }

                // The number's circle rect becomes the header hover area, so only the date circle,
                // not the whole header strip, highlights.
                dayHeaderPosition = rect;
                if (!isToday)
                {
                    float circleWidth = (float)(((dateSize.Height > dateSize.Width) ? dateSize.Height : dateSize.Width) + this.padding);
                    float itemStartX = (float)((rect.Width - circleWidth) / 2);
                    if (itemStartX < 0)
                    {
                        itemStartX = 0;
                    }

                    var destRect = new Rect(startXValue + itemStartX, this.padding + ((height - circleWidth) / 2), circleWidth, circleWidth);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        destRect = new Rect((float)(dirtyRect.Width - destRect.Width - destRect.Left), destRect.Top, destRect.Width, destRect.Height);
                    }

                    dayHeaderPosition = destRect;
                }

                // The number is centred in rect, which at this point is the circle rect for both
                // today and other days.
                SchedulerViewHelper.DrawText(canvas, text, dayTextStyle, (Rect)rect, Microsoft.Maui.Graphics.HorizontalAlignment.Center, Microsoft.Maui.Graphics.VerticalAlignment.Center);

                // The day text starts 15 units after the slot and runs to the header's right edge.
                double x = startXValue + currentCircleWidth + 15;
                rect = new RectF((float)x, this.padding, (float)dayHeaderWidth - (float)x, height);
                if (this.agendaViewInfo.IsRTLLayout)
                {
                    rect = new RectF((float)(dirtyRect.Width - rect.Width - rect.Left), rect.Top, rect.Width, rect.Height);
                }

                SchedulerViewHelper.DrawText(canvas, dayString, todayTextStyle, (Rect)rect, this.agendaViewInfo.IsRTLLayout ? Microsoft.Maui.Graphics.HorizontalAlignment.Right : Microsoft.Maui.Graphics.HorizontalAlignment.Left, Microsoft.Maui.Graphics.VerticalAlignment.Center);
            }
            else
            {
                // Mobile uses two less than the appointment height and stacks its parts from the
                // top: 40% for the weekday, the rest for the number.
                float height = AgendaViewHelper.GetAgendaAppointmentHeight() - 2;
                // An empty DayFormat falls back to "ddd", the short weekday name.
                string dateFormat = string.IsNullOrEmpty(this.agendaViewInfo.AgendaView.DayHeaderSettings.DayFormat) ? "ddd" : this.agendaViewInfo.AgendaView.DayHeaderSettings.DayFormat;
                string text = this.date.ToString(dateFormat, SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType));
                // In right-to-left the header strip starts at width − headerWidth, so the parts
                // are placed directly without the mirroring step.
                float startXValue = (float)(this.agendaViewInfo.IsRTLLayout ? dirtyRect.Width - dayHeaderWidth : 0);
                rect = new RectF(startXValue, 0, (float)dayHeaderWidth, height * 0.4f);
                bool isToday = this.date == DateTime.Now.Date;
                var todayTextStyle = this.agendaViewInfo.AgendaView.DayHeaderSettings.DayTextStyle;
                if (isToday)
                {
                    todayTextStyle = new SchedulerTextStyle()
                    {
                        TextColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.TodayHighlightBrush),
                        FontAttributes = todayTextStyle.FontAttributes,
                        FontFamily = todayTextStyle.FontFamily,
                        FontSize = todayTextStyle.FontSize,
                        FontAutoScalingEnabled = todayTextStyle.FontAutoScalingEnabled
                    };
                }

                SchedulerViewHelper.DrawText(canvas, text, todayTextStyle, (Rect)rect, Microsoft.Maui.Graphics.HorizontalAlignment.Center, Microsoft.Maui.Graphics.VerticalAlignment.Center);

                text = this.date.Day.ToString();
                rect = new RectF(startXValue, rect.Height, (float)dayHeaderWidth, height - rect.Height);
                float offset = (rect.Height / 2) - 2;
                // The hover area is the square around the number circle, inset 2 from the
                // half-height; for example a 28.8-high strip gives offset 12.4 and a 24.8 square.
                dayHeaderPosition = new Rect(rect.Center.X - offset, rect.Center.Y - offset, 2 * offset, 2 * offset);

                var dayTextStyle = this.agendaViewInfo.AgendaView.DayHeaderSettings.DateTextStyle;
                if (isToday)
                {
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.agendaViewInfo.TodayHighlightBrush);
                    // Today's number circle uses the same inset radius as the hover square, so the
                    // highlight and the hover outline match.
                    canvas.FillCircle(rect.Center.X, rect.Center.Y, (rect.Height / 2) - 2);
                    dayTextStyle = new SchedulerTextStyle()
                    {
                        TextColor = this.agendaViewInfo.TodayTextStyle.TextColor,
                        FontAttributes = dayTextStyle.FontAttributes,
                        FontFamily = dayTextStyle.FontFamily,
                        FontSize = dayTextStyle.FontSize,
                        FontAutoScalingEnabled = dayTextStyle.FontAutoScalingEnabled
                    };
                }

                SchedulerViewHelper.DrawText(canvas, text, dayTextStyle, (Rect)rect, Microsoft.Maui.Graphics.HorizontalAlignment.Center, Microsoft.Maui.Graphics.VerticalAlignment.Center);
            }
        }

        /// <summary>
        /// Method used to render the agenda appointment view.
        /// </summary>
        /// <param name="canvas">Canvas to be rendered.</param>
        /// <param name="dirtyRect">Dirty rect for drawing.</param>
        /// <param name="dayHeaderWidth">Day header width.</param>
        /// <param name="width">Available Width.</param>
        private void DrawAppointmentViews(ICanvas canvas, RectF dirtyRect, double dayHeaderWidth, float width)
        {
            if (this.isDesktopUI)
            {
                // Desktop rows start at the header edge one padding down and all share the regular
                // height; mirroring is applied to each rect afterwards.
                float x = (float)dayHeaderWidth;
                float y = this.padding;
                float height = AgendaViewHelper.GetAgendaAppointmentHeight();
                var textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(this.agendaViewInfo.AppointmentTextStyle, this.agendaViewInfo.AppointmentTextStyle.FontSize, true);
                // The default black text colour is replaced by the agenda-specific appointment
                // text colour when one is set, and an unset font size of −1 becomes 12.
                if (textStyle.TextColor == Colors.Black && this.agendaViewInfo.AgendaViewAppointmentTextColor != null)
                {
                    textStyle = new SchedulerTextStyle()
                    {
                        TextColor = this.agendaViewInfo.AgendaViewAppointmentTextColor,
                        FontAttributes = textStyle.FontAttributes,
                        FontFamily = textStyle.FontFamily,
                        FontAutoScalingEnabled = textStyle.FontAutoScalingEnabled,
                        FontSize = textStyle.FontSize == -1 ? 12 : textStyle.FontSize
                    };
                }

                // A transparent text colour would hide the text, so it is replaced by black, again
                // with −1 becoming 12.
                if (textStyle.TextColor == Colors.Transparent)
                {
                    textStyle = new SchedulerTextStyle()
                    {
                        TextColor = Colors.Black,
                        FontAttributes = textStyle.FontAttributes,
                        FontFamily = textStyle.FontFamily,
                        FontAutoScalingEnabled = textStyle.FontAutoScalingEnabled,
                        FontSize = textStyle.FontSize == -1 ? 12 : textStyle.FontSize
                    };
                }

                for (int i = 0; i < this.appointments.Count; i++)
                {
                    var app = this.appointments[i];
                    float itemX = x;
                    RectF rectangle = new RectF(itemX, y, width, height);

                    Rect bounds = rectangle;
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        bounds = new Rect(dirtyRect.Width - bounds.Width - bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    }

                    // The full row rect, mirrored if needed, is recorded for hover before any of
                    // its parts are drawn.
                    this.appointmentPositions.Add(bounds);
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(app.Background);
                    // The colour dot occupies a box FontSize + 10 wide at the row's leading edge,
                    // filled in the appointment background with radius FontSize / 2.
                    RectF appointmentIconBound = new RectF(rectangle.Left, rectangle.Top, (float)(textStyle.FontSize + 10), rectangle.Height);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        appointmentIconBound = new RectF((float)(dirtyRect.Width - appointmentIconBound.Width - appointmentIconBound.Left), appointmentIconBound.Top, appointmentIconBound.Width, appointmentIconBound.Height);
                    }

                    canvas.FillCircle(new Microsoft.Maui.Graphics.Point(appointmentIconBound.Center.X, appointmentIconBound.Center.Y), textStyle.FontSize / 2);
                    var text = app.Subject;

                    CultureInfo cultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType);
                    string timeString = app.ActualStartTime.ToString(this.agendaViewInfo.AgendaView.AppointmentTimeFormat, cultureInfo) + " - " + app.ActualEndTime.ToString(this.agendaViewInfo.AgendaView.AppointmentTimeFormat, cultureInfo);
                    // Appointments marked all-day or lasting 24 hours or more show the localized
                    // all-day label instead of a start–end time range.
                    if (app.IsAllDay || (app.ActualEndTime - app.ActualStartTime) >= new TimeSpan(24, 00, 00))
                    {
                        timeString = SfSchedulerResources.GetLocalizedString("AllDay");
                    }

                    // The layout runs dot box, 20-unit gap, a fixed 150-unit time column, 10-unit
                    // gap, then the subject to the row's right edge.
                    itemX = itemX + appointmentIconBound.Width + 20;

                    rectangle = new RectF(itemX, y, 150, height);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        rectangle = new RectF((float)(dirtyRect.Width - rectangle.Width - rectangle.Left), rectangle.Top, rectangle.Width, rectangle.Height);
                    }

                    SchedulerViewHelper.DrawText(canvas, timeString, textStyle, (Rect)rectangle, this.agendaViewInfo.IsRTLLayout ? Microsoft.Maui.Graphics.HorizontalAlignment.Right : Microsoft.Maui.Graphics.HorizontalAlignment.Left, Microsoft.Maui.Graphics.VerticalAlignment.Center);

                    itemX = itemX + rectangle.Width + 10;
                    // The subject width runs to width + headerWidth, the right edge of the content
                    // area, less the space already used on the left.
                    rectangle = new RectF(itemX, y, (float)(width + dayHeaderWidth - itemX), height);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        rectangle = new RectF((float)(dirtyRect.Width - rectangle.Width - rectangle.Left), rectangle.Top, rectangle.Width, rectangle.Height);
                    }

                    // Span and recurrence icons are drawn inside the subject rect and their width
                    // comes back, so the subject is trimmed to leave room for them.
                    double xValue = DrawAppointmentIcon(canvas, textStyle, app, rectangle);

                    // Compensate span and recurrence icon space
                    string originalText = SchedulerViewHelper.TrimText(text, rectangle.Width - xValue, (float)textStyle.FontSize, textStyle);

                    Rect textRect = new Rect(rectangle.X, rectangle.Y, rectangle.Width - xValue, rectangle.Height);
                    if (this.agendaViewInfo.IsRTLLayout)
                    {
                        // In right-to-left the icons sit on the left of the subject rect, so the
                        // text rect moves right by the icon width instead of losing width on its
                        // right.
                        textRect = new Rect(rectangle.X + xValue, textRect.Y, textRect.Width, textRect.Height);
                    }

                    SchedulerViewHelper.DrawText(canvas, originalText, textStyle, textRect, this.agendaViewInfo.IsRTLLayout ? Microsoft.Maui.Graphics.HorizontalAlignment.Right : Microsoft.Maui.Graphics.HorizontalAlignment.Left, Microsoft.Maui.Graphics.VerticalAlignment.Center);
                    // Rows step by height plus padding, matching OnInteractionEvent and the
                    // semantics nodes.
                    y += (float)height + this.padding;
                }
            }
            else
            {
                var textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(this.agendaViewInfo.AppointmentTextStyle, this.agendaViewInfo.AppointmentTextStyle.FontSize, true);
                // An unset font size of −1 becomes 14 for the mobile layout.
                if (textStyle.FontSize == -1)
                {
                    textStyle = new SchedulerTextStyle()
                    {
                        TextColor = textStyle.TextColor,
                        FontAttributes = textStyle.FontAttributes,
                        FontFamily = textStyle.FontFamily,
                        FontAutoScalingEnabled = textStyle.FontAutoScalingEnabled,
                        FontSize = 14
                    };
                }

                // Mobile rows start one padding from the left in right-to-left instead of
                // mirroring each rect, so the content stays left of the header.
                float x = (float)(this.agendaViewInfo.IsRTLLayout ? this.padding : dayHeaderWidth);
                Microsoft.Maui.Graphics.HorizontalAlignment textAlignment = this.agendaViewInfo.IsRTLLayout ? Microsoft.Maui.Graphics.HorizontalAlignment.Right : Microsoft.Maui.Graphics.HorizontalAlignment.Left;
                float y = 0;
                float allDayAppointmentHeight = AgendaViewHelper.GetAgendaAllDayAppointmentHeight(this.isDesktopUI);
                float appointmentHeight = AgendaViewHelper.GetAgendaAppointmentHeight();
                for (int i = 0; i < this.appointments.Count; i++)
                {
                    var app = this.appointments[i];
                    Microsoft.Maui.Graphics.Color appointmentColor = SchedulerViewHelper.BrushToColorConverter(app.Background);
                    // The text colour is recomputed for every appointment from its background and
                    // its own text colour, so each row keeps readable contrast.
                    textStyle.TextColor = AppointmentHelper.GetAppointmentForeground(app.Background, app.TextColor);
                    float height = app.IsAllDay ? allDayAppointmentHeight : appointmentHeight;
                    RectF rectangle = new RectF(x, y, width, height);
                    if (app.IsAllDay)
                    {
                        // A single all-day row in a view exactly one appointment height tall is
                        // centred vertically in that height.
                        if (dirtyRect.Height == appointmentHeight)
                        {
                            rectangle = new RectF(rectangle.Left, (appointmentHeight - rectangle.Height) / 2, rectangle.Width, rectangle.Height);
                        }
                    }

                    this.appointmentPositions.Add(rectangle);
                    canvas.FillColor = appointmentColor;

                    // The helper may shrink the fill rect for the border and returns the outer
                    // rect, corner radii, stroke thickness and colour; rectangle is passed by ref
                    // and changes.
                    AppointmentsViewHelper.CalculateBorderRectAndRadius(ref rectangle, this.padding, app.Stroke, this.agendaViewInfo.AppointmentBorderStyle, out RectF originalRect, out float topLeft, out float topRight, out float bottomLeft, out float bottomRight, out float strokeThickness, out Microsoft.Maui.Graphics.Color stroke);
                    // Corner radii for the fill are reduced by half the stroke thickness and
                    // clamped at zero, so the fill stays inside the stroke drawn later.
                    canvas.FillRoundedRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, Math.Max(0, topLeft - (strokeThickness / 2)), Math.Max(0, topRight - (strokeThickness / 2)), Math.Max(0, bottomLeft - (strokeThickness / 2)), Math.Max(0, bottomRight - (strokeThickness / 2)));
                    double xValue = DrawAppointmentIcon(canvas, textStyle, app, rectangle);
                    var text = app.Subject;

                    if (app.IsAllDay)
                    {
                        // All-day rows show only the subject, inset one padding on each side and
                        // centred vertically.
                        rectangle = new RectF(x + this.padding, rectangle.Top, width - (2 * this.padding), rectangle.Height);
                        string originalText = SchedulerViewHelper.TrimText(text, rectangle.Width - xValue, (float)textStyle.FontSize, textStyle);
                        Rect textRect = new Rect(rectangle.X, rectangle.Y, rectangle.Width - xValue, rectangle.Height);
                        if (this.agendaViewInfo.IsRTLLayout)
                        {
                            textRect = new Rect(rectangle.X + xValue, textRect.Y, textRect.Width, textRect.Height);
                        }
                        SchedulerViewHelper.DrawText(canvas, originalText, textStyle, textRect, textAlignment, Microsoft.Maui.Graphics.VerticalAlignment.Center);
                    }
                    else
                    {
                        CultureInfo cultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType);
                        string timeString = app.ActualStartTime.ToString(this.agendaViewInfo.AgendaView.AppointmentTimeFormat, cultureInfo) + " - " + app.ActualEndTime.ToString(this.agendaViewInfo.AgendaView.AppointmentTimeFormat, cultureInfo);

                        float textHeight = (float)(Syncfusion.Maui.Graphics.Internals.StringExtensions.Measure(text, textStyle).Height);
                        float itemSpace = 6;
                        // Timed rows split their height into two lines with a 6-unit gap; for
                        // example a 50-high row gives (50 − 6) / 2 = 22 per line.
                        float itemHeight = (rectangle.Height - itemSpace) / 2;
                        // The subject line is shifted by itemHeight − textHeight so its text sits
                        // at the bottom of the upper half.
                        rectangle = new RectF(x + this.padding, y + (itemHeight - textHeight), width - (2 * this.padding), itemHeight);
                        string originalText = SchedulerViewHelper.TrimText(text, rectangle.Width - xValue, (float)textStyle.FontSize, textStyle);
                        var newRect = new Microsoft.Maui.Graphics.Rect(rectangle.X, rectangle.Y, rectangle.Width - xValue, rectangle.Height);
                        if (this.agendaViewInfo.IsRTLLayout)
                        {
                            newRect = new Rect(rectangle.X + xValue, newRect.Y, newRect.Width, newRect.Height);
                        }

                        // Both text lines are shifted by the stroke thickness, down and toward the
                        // leading side, so they do not overlap the border.
                        newRect.Y += strokeThickness;
                        if (this.agendaViewInfo.IsRTLLayout)
                        {
                            newRect.X -= strokeThickness;
                        }
                        else
                        {
                            newRect.X += strokeThickness;
                        }

                        SchedulerViewHelper.DrawText(canvas, originalText, textStyle, newRect, textAlignment, Microsoft.Maui.Graphics.VerticalAlignment.Top);
                        // The time line starts after the first line and the gap, at y + 22 + 6 = y
                        // + 28 in the example above.
                        rectangle = new RectF(x + this.padding, y + itemHeight + itemSpace, width - (2 * this.padding), itemHeight);
                        string drawText = SchedulerViewHelper.TrimText(timeString, rectangle.Width - xValue, (float)textStyle.FontSize, textStyle);

                        rectangle.Y += strokeThickness;
                        if (this.agendaViewInfo.IsRTLLayout)
                        {
                            rectangle.X -= strokeThickness;
                        }
                        else
                        {
                            rectangle.X += strokeThickness;
                        }

                        SchedulerViewHelper.DrawText(canvas, drawText, textStyle, (Rect)rectangle, textAlignment, Microsoft.Maui.Graphics.VerticalAlignment.Top);
                    }

                    // y advances before the border is drawn; the border uses originalRect, which
                    // was captured before the text rects changed rectangle.
                    y += height + this.padding;

                    // The border is stroked last with the full radii, so it lies over the fill and
                    // the text edges.
                    if (strokeThickness > 0)
                    {
                        canvas.StrokeColor = stroke;
                        canvas.StrokeSize = strokeThickness;
                        canvas.DrawRoundedRectangle(originalRect.X, originalRect.Y, originalRect.Width, originalRect.Height, topLeft, topRight, bottomLeft, bottomRight);
                    }
                }
            }
        }

        /// <summary>
        /// Method to run semantics click action.
        /// </summary>
        /// <param name="node">Semantics node which needs to be acted upon.</param>
        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            // The node is passed on together with this view so the owner knows which row the
            // activated node belongs to.
            this.onSemanticsNodeClick(node, this);
        }

        /// <summary>
        /// Method to draw the span and recurrence icons of the appointment.
        /// </summary>
        /// <param name="canvas">Canvas to be drawn.</param>
        /// <param name="appointmentTextStyle">Appointment text style.</param>
        /// <param name="appointment">Appointment whose icons are drawn.</param>
        /// <param name="rect">Appointment rect.</param>
        /// <returns>Width occupied by the icons.</returns>
        private double DrawAppointmentIcon(ICanvas canvas, SchedulerTextStyle appointmentTextStyle, SchedulerAppointment appointment, RectF rect)
        {
            bool isSpanIconDrawn = false;
            double iconWidth = 0;
            // The span icon shows when the appointment ends on a later date than this row, and it
            // is either flagged as spanned or lasts under 24 hours.
            if ((appointment.IsSpanned || appointment.ActualEndTime - appointment.ActualStartTime < new TimeSpan(24, 00, 00)) && this.date.Date < appointment.ActualEndTime.Date)
            {
                isSpanIconDrawn = true;
                iconWidth = SchedulerViewHelper.GetSpanIconWidth(appointmentTextStyle.FontSize);
                // The flags give the icon's direction: one setting for left-to-right, the opposite
                // for right-to-left.
                if (this.agendaViewInfo.IsRTLLayout)
                {
                    AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, (Rect)rect, appointmentTextStyle, false, true, false, false);
                }
                else
                {
                    AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, (Rect)rect, appointmentTextStyle, true, false, false, false);
                }
            }

            // A recurrence rule or a RecurrenceId marks a series member; the recurrence icon is
            // placed using whether a span icon is already drawn.
            if (!string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.RecurrenceId != null)
            {
                iconWidth += SchedulerViewHelper.DrawCenterRecurrenceIcon(canvas, (Rect)rect, appointment, appointmentTextStyle, this.agendaViewInfo.IsRTLLayout, isSpanIconDrawn);
            }

            // The sum of both icon widths, or zero if neither is drawn, is what callers subtract
            // from the text width.
            return iconWidth;
        }
    }
}
