using System.Globalization;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The header bar above the view: the navigation arrows, the title of the visible dates, the date picker button that opens the calendar drop-down,
    /// the today button and the allowed views button, drawn in the header view's text style over its background, mirrored right to left. Its buttons take the keyboard focus by Tab and are pressed by Enter or Space.
    /// </summary>
    internal class SchedulerHeaderLayout : SfView, ITapGestureListener, IKeyboardListener
    {
        #region Fields

        /// <summary>
        /// The height of the header bar.
        /// </summary>
        internal const double HeaderHeight = 50;

        /// <summary>
        /// The space around the buttons.
        /// </summary>
        private const double Padding = 8;

        /// <summary>
        /// The scheduler's header information.
        /// </summary>
        private readonly IHeader headerInfo;

        /// <summary>
        /// The date that the title shows.
        /// </summary>
        private DateTime displayDate;

        /// <summary>
        /// The index of the button that has the keyboard focus, or -1.
        /// </summary>
        private int focusedIndex = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerHeaderLayout"/> class.
        /// </summary>
        /// <param name="headerInfo">The scheduler's header information.</param>
        /// <param name="displayDate">The date that the title shows.</param>
        internal SchedulerHeaderLayout(IHeader headerInfo, DateTime displayDate)
        {
            this.headerInfo = headerInfo;
            this.displayDate = displayDate;
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.AddGestureListener(this);
            this.AddKeyboardListener(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the title: the month and year of the date it shows.
        /// </summary>
        internal string Title => this.displayDate.ToString("MMMM yyyy", SchedulerViewHelper.GetCurrentUICultureInfo(this.headerInfo.CalendarType));

        /// <summary>
        /// Gets the name of the button that has the keyboard focus, or null.
        /// </summary>
        internal string? FocusedButton => this.GetButtons().ElementAtOrDefault(this.focusedIndex).Name;

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            (string Name, Rect Rect) button = this.GetButtons().FirstOrDefault(item => GetShownRect(this, item.Rect).Contains(e.TapPoint));
            // With no button under the tap, FirstOrDefault gives the default tuple, whose Name is
            // null.
            if (button.Name != null)
            {
                this.Press(button.Name);
            }
        }

        /// <summary>
        /// Moves the focus across the buttons on Tab (back on Shift+Tab; past the last or first it leaves the bar), and presses the focused button on Enter or Space.
        /// </summary>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            List<(string Name, Rect Rect)> buttons = this.GetButtons();
            if (args.Key == KeyboardKey.Tab)
            {
                // With no focus, Tab goes from -1 to 0 and Shift+Tab starts at the last button.
                // With five buttons, Tab on index 4 gives 5, which becomes -1.
                int index = this.focusedIndex < 0 && args.IsShiftKeyPressed ? buttons.Count - 1 : this.focusedIndex + (args.IsShiftKeyPressed ? -1 : 1);
                this.focusedIndex = index >= 0 && index < buttons.Count ? index : -1;
                // Left unhandled when the focus leaves the bar, so Tab can move on past it.
                args.Handled = this.focusedIndex >= 0;
                // Redrawn so the focus ring follows.
                this.InvalidateDrawable();
            }
            else if ((args.Key == KeyboardKey.Enter || args.Key == KeyboardKey.Space) && this.FocusedButton != null)
            {
                this.Press(this.FocusedButton);
                args.Handled = true;
            }
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows a date in the title.
        /// </summary>
        internal void UpdateDisplayDate(DateTime date)
        {
            this.displayDate = date;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Takes the keyboard focus from the buttons.
        /// </summary>
        internal void RemoveButtonFocus()
        {
            this.focusedIndex = -1;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Gets the buttons that show, in the order of the keyboard focus, with their rectangles left to right (<see cref="GetShownRect"/> mirrors them right to left):
        /// Backward and Forward at the start, the date picker, Today and the allowed views at the end.
        /// </summary>
        internal List<(string Name, Rect Rect)> GetButtons()
        {
            var buttons = new List<(string Name, Rect Rect)>();
            // The buttons are 50 - 16 = 34 high; Backward sits at x 8 and Forward at 42.
            double size = HeaderHeight - (2 * Padding);
            if (this.headerInfo.ShowNavigationArrows)
            {
                buttons.Add(("Backward", new Rect(Padding, Padding, size, size)));
                buttons.Add(("Forward", new Rect(Padding + size, Padding, size, size)));
            }

            // The other buttons are laid in from the right edge with Padding between them. At
            // width 400, Views (102 wide) sits at x 290, Today (68 wide) at 214 and the date
            // picker at 172.
            double right = this.Width - Padding;
            if (this.headerInfo.ShowAllowedViews)
            {
                right -= 3 * size;
                buttons.Add(("Views", new Rect(right, Padding, 3 * size, size)));
                right -= Padding;
            }

            if (this.headerInfo.ShowTodayButton)
            {
                right -= 2 * size;
                buttons.Add(("Today", new Rect(right, Padding, 2 * size, size)));
                right -= Padding;
            }

            if (this.headerInfo.ShowDatePickerButton)
            {
                buttons.Add(("DatePicker", new Rect(right - size, Padding, size, size)));
            }

            // Sorting by x gives the focus order and the index that focusedIndex counts in,
            // whatever the order of adding. Right to left it runs from the right, since the
            // rectangles are only mirrored when shown.
            return buttons.OrderBy(button => button.Rect.X).ToList();
        }

        /// <summary>
        /// Gets a rectangle of a view of the header bar as it shows: mirrored right to left.
        /// </summary>
        internal static Rect GetShownRect(View view, Rect rect)
        {
            // Mirroring keeps the width: at width 400 a button at x 8, 34 wide, shows at x 358.
            return (((IVisualElementController)view).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) != 0 ? new Rect(view.Width - rect.Right, rect.Y, rect.Width, rect.Height) : rect;
        }

        /// <summary>
        /// Gets the rectangle of a drop-down of a size below its button (left to right; the scheduler mirrors it right to left), within the header's width.
        /// </summary>
        internal Rect GetDropDownRect(string buttonName, Size size)
        {
            (string Name, Rect Rect) button = this.GetButtons().FirstOrDefault(item => item.Name == buttonName);
            // The drop-down starts under its button but stays within the header: at width 400 a
            // 150-wide drop-down for Views at x 290 moves to 250. Wider than the header, or for a
            // name not found, it starts at 0.
            double x = Math.Max(0, Math.Min(button.Rect.X, this.Width - size.Width));
            return new Rect(x, HeaderHeight, size.Width, size.Height);
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerHeaderView headerView = this.headerInfo.HeaderView;
            SchedulerTextStyle textStyle = headerView.TextStyle;
            bool isRTL = this.headerInfo.IsRTLLayout;
            HorizontalAlignment alignment = isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            canvas.SaveState();
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(headerView.Background);
            canvas.FillRectangle(dirtyRect);
            canvas.StrokeColor = textStyle.TextColor;
            canvas.StrokeSize = 1;
            List<(string Name, Rect Rect)> buttons = this.GetButtons();

            // The title takes the space between the arrows and the other buttons.
            double titleX = this.headerInfo.ShowNavigationArrows ? buttons[1].Rect.Right + Padding : Padding;
            // buttons[1] is Forward only while the two arrows sort first. The title ends Padding
            // before the nearest button to its right, since the list is sorted; with none it ends
            // Padding before the edge.
            double titleRight = buttons.Where(button => button.Rect.X > titleX).Select(button => button.Rect.X - Padding).DefaultIfEmpty(this.Width - Padding).First();
            SchedulerViewHelper.DrawText(canvas, this.Title, textStyle, GetShownRect(this, new Rect(titleX, 0, Math.Max(0, titleRight - titleX), HeaderHeight)), alignment, VerticalAlignment.Center);
            for (int index = 0; index < buttons.Count; index++)
            {
                Rect rect = GetShownRect(this, buttons[index].Rect);
                // A 16 by 16 square centered on the button holds the icons.
                Rect arrowRect = new Rect(rect.Center.X - Padding, rect.Center.Y - Padding, 2 * Padding, 2 * Padding);
                switch (buttons[index].Name)
                {
                    case "Backward":
                    case "Forward":
                        // The previous dates lie to the left left to right, to the right right to left.
                        bool isLeft = (buttons[index].Name == "Backward") != isRTL;
                        AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, arrowRect, textStyle, !isLeft, isLeft, false, false);
                        break;
                    case "DatePicker":
                        // A calendar page: its frame and the bar of its month.
                        canvas.DrawRoundedRectangle(arrowRect, 2d);
                        canvas.DrawLine((float)arrowRect.Left, (float)arrowRect.Top + 5, (float)arrowRect.Right, (float)arrowRect.Top + 5);
                        break;
                    case "Today":
                        canvas.DrawRoundedRectangle(rect, 4d);
                        SchedulerViewHelper.DrawText(canvas, SfSchedulerResources.GetLocalizedString("Today"), textStyle, rect, HorizontalAlignment.Center, VerticalAlignment.Center);
                        break;
                    case "Views":
                        // The view's name, and the drop-down's arrow at the end.
                        canvas.DrawRoundedRectangle(rect, 4d);
                        // A square of the button's height at the end is kept for the arrow; right
                        // to left the text starts after it.
                        SchedulerViewHelper.DrawText(canvas, this.headerInfo.View.ToString(), textStyle, new Rect(rect.X + (isRTL ? rect.Height : Padding), rect.Y, Math.Max(0, rect.Width - rect.Height - Padding), rect.Height), alignment, VerticalAlignment.Center);
                        double arrowX = isRTL ? rect.Left + (rect.Height / 2) : rect.Right - (rect.Height / 2);
                        AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, new Rect(arrowX - Padding, arrowRect.Y, 2 * Padding, 2 * Padding), textStyle, false, false, false, true);
                        break;
                }

                if (index == this.focusedIndex)
                {
                    canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush);
                    canvas.StrokeSize = 2;
                    // The focus ring is 2 larger on each side; the stroke is put back so later
                    // buttons draw in the text color at width 1.
                    canvas.DrawRoundedRectangle(new Rect(rect.X - 2, rect.Y - 2, rect.Width + 4, rect.Height + 4), 6d);
                    canvas.StrokeColor = textStyle.TextColor;
                    canvas.StrokeSize = 1;
                }
            }

            canvas.RestoreState();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Presses a button: the arrows move the dates, the date picker opens the calendar drop-down, Today shows today, the views button opens the allowed views drop-down.
        /// </summary>
        private void Press(string buttonName)
        {
            // An unknown name does nothing.
            switch (buttonName)
            {
                case "Backward":
                    this.headerInfo.Backward();
                    break;
                case "Forward":
                    this.headerInfo.Forward();
                    break;
                case "DatePicker":
                    this.headerInfo.OpenCalendarView();
                    break;
                case "Today":
                    this.headerInfo.MoveToToday();
                    break;
                case "Views":
                    this.headerInfo.OpenAllowedViews();
                    break;
            }
        }

        #endregion
    }
}
