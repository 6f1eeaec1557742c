using System.Globalization;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Text, looks and borders of the appointments that the views draw.
    /// </summary>
    internal static class AppointmentsViewHelper
    {
        /// <summary>
        /// Gets a value indicating whether an appointment is being dragged.
        /// </summary>
        internal static bool IsAppointmentDragging(DragAndDropController? dragAndDropController)
        {
            // A null controller counts as not dragging.
            return dragAndDropController?.DraggingAppointment != null;
        }

        /// <summary>
        /// Gets a value indicating whether an appointment shown is a given appointment, or the same occurrence of one recurring appointment.
        /// </summary>
        internal static bool IsSameAppointment(SchedulerAppointment shown, SchedulerAppointment appointment)
        {
            // Occurrences of one recurring appointment can be separate objects. When the shown one
            // is an occurrence, it also matches by id and actual start time; otherwise only the
            // same reference matches.
            return shown == appointment || (shown.AppointmentType == SchedulerAppointmentType.Occurrence && Equals(shown.Id, appointment.Id) && shown.ActualStartTime == appointment.ActualStartTime);
        }

        /// <summary>
        /// Gets the colour of an appointment's selection border: the selected appointment background, or a darker shade of the appointment's own.
        /// </summary>
        internal static Color GetSelectionColor(ISchedulerViewInfo schedulerViewInfo, SchedulerAppointment appointment)
        {
            Brush? background = schedulerViewInfo.SelectedAppointmentBackground;
            return background == null ? SelectionHelper.GetAppointmentSelectionColor(appointment.Background) : SchedulerViewHelper.BrushToColorConverter(background);
        }

        /// <summary>
        /// Gets the last date an appointment shows on: an end at midnight ends on the day before.
        /// </summary>
        internal static DateTime GetLastDate(SchedulerAppointment appointment)
        {
            // An appointment from 22:00 to 00:00 the next day ends on its start day. A zero-length
            // appointment at midnight keeps its own date, because the end must be after the start
            // to step back.
            return (appointment.ActualEndTime.TimeOfDay == TimeSpan.Zero && appointment.ActualEndTime > appointment.ActualStartTime ? appointment.ActualEndTime.AddDays(-1) : appointment.ActualEndTime).Date;
        }

        /// <summary>
        /// Places a segment in the first row that is free for it (or in a new row below the others), notes its end as that row's end, and gives the row.
        /// </summary>
        internal static int PlaceInRow<T>(List<T> rowEnds, T end, Predicate<T> isFree)
        {
            // The first free row wins, so lower rows fill first. rowEnds grows only when no row is
            // free, so rows already given out keep their numbers.
            int row = rowEnds.FindIndex(isFree);
            if (row < 0)
            {
                row = rowEnds.Count;
                rowEnds.Add(end);
            }
            else
            {
                // The row keeps only the end of the segment placed in it last.
                rowEnds[row] = end;
            }

            return row;
        }

        /// <summary>
        /// Gets the text that a screen reader reads for an appointment: its subject and times.
        /// </summary>
        internal static string GetAppointmentText(SchedulerAppointment appointment, CalendarType calendarType)
        {
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(calendarType);
            // A null subject becomes empty text before the comma. "g" is the culture's short date
            // and short time.
            return appointment.Subject + ", " + appointment.ActualStartTime.ToString("g", culture) + " - " + appointment.ActualEndTime.ToString("g", culture);
        }

        /// <summary>
        /// Gets a copy of the appointment text style at a font size; a size of -1 stays when it is kept, else becomes the default size.
        /// </summary>
        internal static SchedulerTextStyle GetAppointmentTextStyle(SchedulerTextStyle textStyle, double fontSize, bool keepDefaultSize)
        {
            // A size of 0 or less becomes the default unless keepDefaultSize is set, in which case
            // it stays as given (for example -1). A new style is built, so the caller's style is
            // never changed.
            return new SchedulerTextStyle
            {
                TextColor = textStyle.TextColor,
                FontSize = fontSize > 0 || keepDefaultSize ? fontSize : SchedulerViewHelper.DefaultFontSize,
                FontAttributes = textStyle.FontAttributes,
                FontFamily = textStyle.FontFamily,
                FontAutoScalingEnabled = textStyle.FontAutoScalingEnabled,
            };
        }

        /// <summary>
        /// Works out an appointment's border: the rectangle to fill (inside the stroke), the rectangle of the stroke, the corner radii, the stroke width and colour.
        /// </summary>
        internal static void CalculateBorderRectAndRadius(ref RectF rect, float padding, Brush stroke, SchedulerAppointmentBorderStyle appointmentBorderStyle, out RectF originalRect, out float topLeft, out float topRight, out float bottomLeft, out float bottomRight, out float strokeThickness, out Color strokeColor)
        {
            // A negative thickness counts as 0.
            strokeThickness = (float)Math.Max(0, appointmentBorderStyle.StrokeThickness);
            // The appointment's own stroke wins unless it is null or transparent; then the border
            // style's stroke is used.
            strokeColor = stroke != null && !stroke.Equals(Brush.Transparent) ? SchedulerViewHelper.BrushToColorConverter(stroke) : SchedulerViewHelper.BrushToColorConverter(appointmentBorderStyle.Stroke);
            // Radii are capped at half the shorter side of the outer rectangle, before it shrinks.
            // For 100 by 40 the cap is 20.
            float maximum = Math.Min(rect.Width, rect.Height) / 2;
            CornerRadius cornerRadius = appointmentBorderStyle.CornerRadius;
            topLeft = Math.Min(maximum, (float)cornerRadius.TopLeft);
            topRight = Math.Min(maximum, (float)cornerRadius.TopRight);
            bottomLeft = Math.Min(maximum, (float)cornerRadius.BottomLeft);
            bottomRight = Math.Min(maximum, (float)cornerRadius.BottomRight);
            float half = strokeThickness / 2;
            // The stroke rectangle sits half a stroke inside, so the centred stroke's outer edge
            // meets the original edge. For 100 by 40 at (0,0) with thickness 2, the stroke
            // rectangle is (1,1), 98 by 38.
            originalRect = new RectF(rect.X + half, rect.Y + half, Math.Max(0, rect.Width - strokeThickness), Math.Max(0, rect.Height - strokeThickness));
            // The fill rectangle sits a whole stroke inside: (2,2), 96 by 36. Sizes never go below
            // 0 when the stroke is thicker than the rectangle.
            rect = new RectF(rect.X + strokeThickness, rect.Y + strokeThickness, Math.Max(0, rect.Width - (2 * strokeThickness)), Math.Max(0, rect.Height - (2 * strokeThickness)));
        }

        /// <summary>
        /// Draws an appointment's box: its background inside its border, and the border when it has a width; gives the rectangle inside the border.
        /// </summary>
        internal static RectF DrawAppointmentBox(ICanvas canvas, RectF rect, float padding, SchedulerAppointment appointment, SchedulerAppointmentBorderStyle appointmentBorderStyle)
        {
            CalculateBorderRectAndRadius(ref rect, padding, appointment.Stroke, appointmentBorderStyle, out RectF strokeRect, out float topLeft, out float topRight, out float bottomLeft, out float bottomRight, out float strokeThickness, out Color strokeColor);
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(appointment.Background);
            // The background is filled first and the border drawn on top, so the fill never covers
            // the stroke.
            canvas.FillRoundedRectangle(rect.X, rect.Y, rect.Width, rect.Height, topLeft, topRight, bottomLeft, bottomRight);
            // A zero-width border draws nothing.
            if (strokeThickness > 0)
            {
                canvas.StrokeColor = strokeColor;
                canvas.StrokeSize = strokeThickness;
                canvas.DrawRoundedRectangle(strokeRect.X, strokeRect.Y, strokeRect.Width, strokeRect.Height, topLeft, topRight, bottomLeft, bottomRight);
            }

            return rect;
        }

        /// <summary>
        /// Draws the arrows of an appointment that runs on past its rectangle: at the right, left, top or bottom edge.
        /// </summary>
        internal static void DrawSpanAppointmentIcon(ICanvas canvas, Rect rect, SchedulerTextStyle textStyle, bool drawRightArrow, bool drawLeftArrow, bool drawTopArrow, bool drawBottomArrow)
        {
            // Each arrow is size deep and twice size wide. Its tip is 2 units inside the edge and
            // its base faces the centre.
            float size = (float)(SchedulerViewHelper.GetSpanIconWidth(textStyle.FontSize) / 2);
            float centerX = (float)rect.Center.X;
            float centerY = (float)rect.Center.Y;
            // Saving and restoring the state keeps the changed fill colour from reaching the
            // caller's later drawing.
            canvas.SaveState();
            canvas.FillColor = textStyle.TextColor;
            if (drawRightArrow)
            {
                FillTriangle(canvas, (float)rect.Right - 2, centerY, (float)rect.Right - 2 - size, centerY - size, (float)rect.Right - 2 - size, centerY + size);
            }

            if (drawLeftArrow)
            {
                FillTriangle(canvas, (float)rect.Left + 2, centerY, (float)rect.Left + 2 + size, centerY - size, (float)rect.Left + 2 + size, centerY + size);
            }

            if (drawTopArrow)
            {
                FillTriangle(canvas, centerX, (float)rect.Top + 2, centerX - size, (float)rect.Top + 2 + size, centerX + size, (float)rect.Top + 2 + size);
            }

            if (drawBottomArrow)
            {
                FillTriangle(canvas, centerX, (float)rect.Bottom - 2, centerX - size, (float)rect.Bottom - 2 - size, centerX + size, (float)rect.Bottom - 2 - size);
            }

            canvas.RestoreState();
        }

        /// <summary>
        /// Fills a triangle.
        /// </summary>
        private static void FillTriangle(ICanvas canvas, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            var path = new PathF();
            path.MoveTo(x1, y1);
            path.LineTo(x2, y2);
            path.LineTo(x3, y3);
            path.Close();
            canvas.FillPath(path);
        }
    }
}
