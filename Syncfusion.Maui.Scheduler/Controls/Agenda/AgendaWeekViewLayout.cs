using System.Globalization;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// One week of the agenda view: the month header (drawn, or its template) when the week opens the month, the week header, and a row of each day shown.
    /// </summary>
    internal class AgendaWeekViewLayout : SfView
    {
        #region Fields

        /// <summary>
        /// The height of the month header.
        /// </summary>
        private const double MonthHeaderHeight = 50;

        /// <summary>
        /// The height of the week header.
        /// </summary>
        private const double WeekHeaderHeight = 30;

        /// <summary>
        /// The agenda view information.
        /// </summary>
        private readonly IAgendaViewInfo agendaViewInfo;

        /// <summary>
        /// The first and last date of the week within the visible dates.
        /// </summary>
        private readonly (DateTime Start, DateTime End) week;

        /// <summary>
        /// The month whose header the week shows, or null.
        /// </summary>
        private readonly DateTime? month;

        /// <summary>
        /// The view of the month header template, or null.
        /// </summary>
        private readonly View? monthHeaderView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AgendaWeekViewLayout"/> class.
        /// </summary>
        /// <param name="agendaViewInfo">The agenda view information.</param>
        /// <param name="week">The first and last date of the week within the visible dates.</param>
        /// <param name="month">The month whose header the week shows, or null.</param>
        /// <param name="days">The days shown with their appointments.</param>
        /// <param name="isDesktopUI">Whether the rows take the desktop look.</param>
        /// <param name="scrollTo">Brings a row's semantics node into view.</param>
        /// <param name="onSemanticsNodeClick">Acts on a click of a row's semantics node.</param>
        internal AgendaWeekViewLayout(IAgendaViewInfo agendaViewInfo, (DateTime Start, DateTime End) week, DateTime? month, List<(DateTime Date, List<SchedulerAppointment> Appointments)> days, bool isDesktopUI, Action<View, SemanticsNode> scrollTo, Action<SemanticsNode, View> onSemanticsNodeClick)
        {
            this.agendaViewInfo = agendaViewInfo;
            this.week = week;
            this.month = month;
            // The headers are painted on the canvas, so they must lie below the child views
            // (template and rows) that share this layout.
            this.DrawingOrder = DrawingOrder.BelowContent;
            DataTemplate? template = agendaViewInfo.AgendaView.MonthHeaderTemplate;
            // A template view exists only when this week opens a month and a template is set;
            // every other case falls to the drawn header in OnDraw.
            if (month != null && template != null)
            {
                this.monthHeaderView = SchedulerViewHelper.CreateTemplateView(template, month.Value, agendaViewInfo.IsRTLLayout);
                this.Add(this.monthHeaderView);
            }

            foreach ((DateTime date, List<SchedulerAppointment> appointments) in days)
            {
                var dayView = new AgendaAppointmentView(date, appointments, agendaViewInfo, isDesktopUI, scrollTo, onSemanticsNodeClick);
                this.DayViews.Add(dayView);
                this.Add(dayView);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rows of the days.
        /// </summary>
        internal List<AgendaAppointmentView> DayViews { get; } = new List<AgendaAppointmentView>();

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The template view gets exactly the 50-unit month band whatever height is offered, so
            // its own size never shifts the rows below it.
            this.monthHeaderView?.Measure(widthConstraint, MonthHeaderHeight);
            double height = this.GetHeaderHeight();
            foreach (AgendaAppointmentView dayView in this.DayViews)
            {
                // Rows are measured with unbounded height so each takes its natural height; the
                // week's height is the sum, e.g. 50 + 30 headers plus rows of 40 and 60 gives 180.
                height += dayView.Measure(widthConstraint, double.PositiveInfinity).Height;
            }

            return new Size(widthConstraint, height);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            this.monthHeaderView?.Arrange(new Rect(0, 0, bounds.Width, MonthHeaderHeight));
            // Rows start below the headers: at 80 when the week shows a month header, at 30 when
            // it does not.
            double y = this.GetHeaderHeight();
            foreach (AgendaAppointmentView dayView in this.DayViews)
            {
                dayView.Arrange(new Rect(0, y, bounds.Width, dayView.DesiredSize.Height));
                y += dayView.DesiredSize.Height;
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerAgendaView agendaView = this.agendaViewInfo.AgendaView;
            HorizontalAlignment alignment = this.agendaViewInfo.IsRTLLayout ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            // Saving and restoring keeps the fill colors set here from leaking into later drawing
            // on the canvas.
            canvas.SaveState();
            // The header is drawn only when no template view exists; a template view fills the
            // same 50-unit band as a child instead.
            if (this.month != null && this.monthHeaderView == null)
            {
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(agendaView.MonthHeaderSettings.Background);
                canvas.FillRectangle(0, 0, (float)this.Width, (float)MonthHeaderHeight);
                SchedulerViewHelper.DrawText(canvas, this.GetMonthText(), agendaView.MonthHeaderSettings.TextStyle, new Rect(10, 0, this.Width - 20, MonthHeaderHeight), alignment, VerticalAlignment.Center);
            }

            // The week header always sits below the month band, whether that band is drawn or
            // templated.
            double top = this.month != null ? MonthHeaderHeight : 0;
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(agendaView.WeekHeaderSettings.Background);
            canvas.FillRectangle(0, (float)top, (float)this.Width, (float)WeekHeaderHeight);
            SchedulerViewHelper.DrawText(canvas, this.GetWeekText(), agendaView.WeekHeaderSettings.TextStyle, new Rect(10, top, this.Width - 20, WeekHeaderHeight), alignment, VerticalAlignment.Center);
            canvas.RestoreState();
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            var nodes = new List<SemanticsNode>();
            if (this.month != null)
            {
                nodes.Add(new SemanticsNode { Id = 0, Bounds = new Rect(0, 0, width, MonthHeaderHeight), Text = this.GetMonthText() });
            }

            // Id = nodes.Count gives 0 or 1, so ids stay consecutive with or without the month
            // node; the top works out to 50 with a month and 0 without.
            nodes.Add(new SemanticsNode { Id = nodes.Count, Bounds = new Rect(0, this.GetHeaderHeight() - WeekHeaderHeight, width, WeekHeaderHeight), Text = this.GetWeekText() });
            return nodes;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the height of the month and week headers.
        /// </summary>
        private double GetHeaderHeight()
        {
            return (this.month != null ? MonthHeaderHeight : 0) + WeekHeaderHeight;
        }

        /// <summary>
        /// Gets the text of the month header.
        /// </summary>
        private string GetMonthText()
        {
            // Gives an empty string only when there is no month; the culture follows the calendar
            // type.
            return this.month?.ToString("MMMM yyyy", SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType)) ?? string.Empty;
        }

        /// <summary>
        /// Gets the text of the week header: its first and last date.
        /// </summary>
        private string GetWeekText()
        {
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.agendaViewInfo.CalendarType);
            return this.week.Start.ToString("MMM d", culture) + " - " + this.week.End.ToString("MMM d", culture);
        }

        #endregion
    }
}
