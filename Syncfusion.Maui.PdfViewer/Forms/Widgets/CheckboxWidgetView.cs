/*
 * Draws a checkbox form field widget as a bordered box and, when checked, a glyph chosen by the
 * field's Style, filled or stroked in the widget's ForegroundColor. For mutually exclusive fields,
 * a widget counts as checked only if it is the one at the field's CheckedIndex. A tap toggles
 * IsChecked or moves CheckedIndex to this widget. The resulting field property change repaints the
 * view through the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.PdfViewer
{
    internal class CheckboxWidgetView : FormWidgetView
    {
        public CheckboxWidgetView(Widget widget) : base(widget)
        {
            // Runs alongside the base class's own widget handler; it copies the background on any
            // widget property change, whatever the property name.
            this.Widget.PropertyChanged += Widget_PropertyChanged;
        }

        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            this.BackgroundColor = this.Widget.BackgroundColor;
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);
            // The view's center, used only by the circle style.
            var pointF = new PointF((float)this.Bounds.Width / 2, (float)this.Bounds.Height / 2);            
            if (this.Widget is CheckBoxWidget checkBoxWidget && checkBoxWidget.Field is CheckboxFormField checkboxFormField)
            {
                //To calculate the line width based on the zoomed viewport
                var lineWidth = this.Widget.BorderWidth == 0 ? 1 : (float)(this.Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
                // A zero border width forces a black stroke even for a required field; otherwise
                // required fields are outlined in red and the rest in the widget's BorderColor.
                canvas.StrokeColor = this.Widget.BorderWidth == 0 ? Colors.Black : this.Widget.Field.IsRequired ? Colors.Red :  this.Widget.BorderColor;
                canvas.StrokeSize = lineWidth;
                // The half-unit offset and the width and height reduced by 1 keep a 1-unit stroke,
                // which straddles the path, inside the view. For a view 20 wide the box spans x
                // 0.5 to 19.5.
                var checkBoxX = 0.5f;
                var checkBoxY = 0.5f;
                var checkBoxWidth = (float)this.Bounds.Width - 1;
                var checkBoxHeight = (float)this.Bounds.Height - 1;
                canvas.DrawRectangle(checkBoxX, checkBoxY, checkBoxWidth, checkBoxHeight);
                // Glyphs are fitted to the shorter side so they stay square in a non-square box.
                var checkBoxSize = Math.Min(checkBoxWidth, checkBoxHeight);
                var isChecked = checkboxFormField.IsChecked;
                // A CheckedIndex of -1 leaves the field's own IsChecked in effect; otherwise this
                // widget is checked only if it is the same instance as the selected one.
                if (checkboxFormField.IsMutuallyExclusive && checkboxFormField.CheckedIndex != -1)
                    isChecked = checkBoxWidget == checkboxFormField.Widgets[checkboxFormField.CheckedIndex];
                if (isChecked)
                {
                    //To make relative check size based on zoom level 
                    canvas.StrokeSize = (float)(this.Bounds.Width * 0.1);
                    // The 10%-of-width stroke set above only affects stroked glyphs (check, cross,
                    // and the square's outline); a Style not matched here draws nothing.
                    if (checkboxFormField.Style == CheckBoxStyle.Check)
                    {
                        DrawCheck(canvas, checkBoxX, checkBoxY, checkBoxSize, this.Widget.ForegroundColor);
                    }
                    else if (checkboxFormField.Style == CheckBoxStyle.Circle)
                    {
                        // The radius is a quarter of the width, so a 20-wide view gets a dot 10
                        // across at its center.
                        DrawCircle(canvas, pointF, ((float)this.Bounds.Width) / 4, this.Widget.ForegroundColor);
                    }
                    else if (checkboxFormField.Style == CheckBoxStyle.Cross)
                    {
                        DrawCross(canvas, checkBoxX, checkBoxY, checkBoxSize, this.Widget.ForegroundColor);
                    }
                    else if (checkboxFormField.Style == CheckBoxStyle.Star)
                    {
                        DrawStar(canvas, checkBoxX, checkBoxY, checkBoxSize, this.Widget.ForegroundColor);
                    }
                    else if (checkboxFormField.Style == CheckBoxStyle.Diamond)
                    {
                        DrawDiamond(canvas, checkBoxX, checkBoxY, checkBoxSize, this.Widget.ForegroundColor);
                    }
                    else if (checkboxFormField.Style == CheckBoxStyle.Square)
                    {
                        DrawSquare(canvas, checkBoxX, checkBoxY, checkBoxSize, this.Widget.ForegroundColor);
                    }
                }
            }
        }

        private void DrawCircle(ICanvas canvas, PointF center, float radius, Color color)
        {
            canvas.FillColor = color;
            canvas.FillCircle(center, radius);
        }

        /// <summary>
        /// Ignores the box parameters and places the three points as fractions of the view bounds.
        /// A 24×24 view gives (3.98, 12) → (7.99, 18) → (18, 3.98), stroked with the width set in
        /// OnDraw.
        /// </summary>
        private void DrawCheck(ICanvas canvas, float checkboxX, float checkboxY, float checkboxSize, Color color)
        {
            var startX = (float)(this.Bounds.Width * 0.166);
            var startY = (float)(this.Bounds.Height * 0.5); 
            var middleX = (float)(this.Bounds.Width * 0.333);
            var middleY = (float)(this.Bounds.Height * 0.75);
            var endX = (float)(this.Bounds.Width * 0.75);
            var endY = (float)(this.Bounds.Height * 0.166);
            canvas.StrokeColor = color;
            PathF path = new PathF();
            path.MoveTo(startX, startY);
            path.LineTo(middleX, middleY);
            path.LineTo(endX, endY);
            canvas.DrawPath(path);
        }

        /// <summary>
        /// Each arm spans size/1.5 and starts a quarter of that in from the box origin, which
        /// centers the cross. With size 18, padding is 12 and the lines run between 3.5 and 15.5 on
        /// both axes.
        /// </summary>
        private void DrawCross(ICanvas canvas, float checkboxX, float checkboxY, float checkboxSize, Color color)
        {
            var padding = checkboxSize/1.5f;
            var startX = checkboxX + padding / 4;
            var startY = checkboxY + padding / 4;
            canvas.StrokeColor = color;
            canvas.DrawLine(startX, startY, startX + padding, startY + padding);
            canvas.DrawLine(startX, startY + padding, startX + padding, startY);
        }

        /// <summary>
        /// A half-size square offset by a quarter size, so it is centered. It is filled, then
        /// outlined with the stroke color and size still set on the canvas. With size 20 it is
        /// 10×10 at (5.5, 5.5).
        /// </summary>
        private void DrawSquare(ICanvas canvas, float squareX, float squareY, float squareSize, Color color)
        {
            canvas.FillColor = color;
            var startX = squareX + squareSize / 4;
            var startY = squareY + squareSize / 4;
            canvas.FillRectangle(startX, startY, squareSize / 2, squareSize / 2);
            canvas.DrawRectangle(startX, startY, squareSize / 2, squareSize / 2);
        }

        /// <summary>
        /// Builds a closed ten-vertex path that alternates outer and inner radii every 36°. With
        /// size 18 the outer radius is 6 and the inner 2.4, around the box center.
        /// </summary>
        private void DrawStar(ICanvas canvas, float checkboxX, float checkboxY, float checkboxSize, Color color)
        {
            var padding = checkboxSize / 1.5f;
            var numPoints = 5;
            var centerX = checkboxX + checkboxSize / 2;
            var centerY = checkboxY + checkboxSize / 2;
            var starAngle = 90f; // rotating the drawing counter-clock wise to specified angle.
            var outerRadius = padding/2;
            var innerRadius = outerRadius * 0.4f;
            PathF path = new PathF();
            for (int i = 0; i < numPoints * 2; i++)
            {
                float radius = i % 2 == 0 ? outerRadius : innerRadius;
                // Subtracting 90° starts the path straight up on the y-down canvas: i = 0 gives
                // −90°, so the first point is at (centerX, centerY − outerRadius).
                float angle = (float)(i * 360f / (2 * numPoints) - starAngle) * (float)(Math.PI / 180);
                var x = centerX + radius * (float)Math.Cos(angle);
                var y = centerY + radius * (float)Math.Sin(angle);
                if (i == 0)
                {
                    path.MoveTo(x, y);
                }
                else
                {
                    path.LineTo(x, y);
                }
            }
            path.Close();
            canvas.FillColor = color;
            canvas.FillPath(path);
        }

        /// <summary>
        /// A rhombus centered in the box with both diagonals size/1.5, filled; size 15 gives
        /// diagonals of 10.
        /// </summary>
        private void DrawDiamond(ICanvas canvas, float checkboxX, float checkboxY, float checkboxSize, Color color)
        {
            var centerX = checkboxX + checkboxSize / 2;
            var centerY = checkboxY + checkboxSize / 2;
            var width = checkboxSize / 1.5f;
            var height = checkboxSize / 1.5f;
            PathF path = new PathF();
            var halfWidth = width / 2;
            var halfHeight = height / 2;
            path.MoveTo(centerX, centerY - halfHeight);
            path.LineTo(centerX + halfWidth, centerY);
            path.LineTo(centerX, centerY + halfHeight);
            path.LineTo(centerX - halfWidth, centerY);
            path.Close();
            canvas.FillColor = color;
            canvas.FillPath(path);
        }

        /// <summary>
        /// Only IsChecked and CheckedIndex changes trigger a repaint, and the invalidation is
        /// routed through the dispatcher.
        /// </summary>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            if (propertyName == "IsChecked" || propertyName == "CheckedIndex")
            {  
                DispatcherUtils.Dispatch(this, () =>
                {
                    this.InvalidateDrawable();
                });
            }
        }

        internal override void OnTap(Microsoft.Maui.Graphics.Point tapPoint)
        {
            base.OnTap(tapPoint);
            if (this.Widget.Field is CheckboxFormField checkboxFormField)
            {
                if (checkboxFormField.IsMutuallyExclusive)
                {
                    // Tapping the already selected widget sets the same index again, so it stays
                    // selected instead of toggling off.
                    checkboxFormField.CheckedIndex = checkboxFormField.Widgets.IndexOf(this.Widget);
                }
                else
                    checkboxFormField.IsChecked = !checkboxFormField.IsChecked;
            }
        }

        /// <summary>
        /// Clears children and the recorded drawing before the base class detaches its field
        /// handler.
        /// </summary>
        internal void Dispose()
        {
            this.Children.Clear();
            this.Clear(); // To clear the Drawable control.
            base.Dispose();         
        }
    }
}
