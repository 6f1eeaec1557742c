/*
 * Draws a radio-button widget as a filled, outlined circle, with an inner dot when this widget's
 * Value equals the field's SelectedItem. A tap sets the field's SelectedItem to this widget's
 * Value. Any field property change triggers a dispatched redraw, so the dot follows selection
 * changes made anywhere.
 */
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A class which is responsible for rendering radio button form field.
    /// </summary>
    internal class RadioButtonWidgetView : FormWidgetView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonWidgetView"/> class.
        /// </summary>
        /// <param name="widget"></param>
        internal RadioButtonWidgetView(RadioButtonWidget widget) : base(widget)
        {
            // Transparent, so only the circle drawn in OnDraw is visible.
            BackgroundColor = Colors.Transparent;
        }

        #region Methods

        /// <inheritdoc/>
        internal void Dispose()
        {
            // Child views are cleared before the base disposal runs.
            Children.Clear();
            Clear();
            base.Dispose();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);

            // Required fields are outlined in red instead of the widget's border color.
            canvas.StrokeColor = Widget.Field.IsRequired ? Colors.Red : Widget.BorderColor;

            // Read-only fields use their background as is. Editable fields whose background is
            // white or transparent are filled with FormConstants.DefaultBackgroundColor instead.
            if (Widget.Field.ReadOnly)
                canvas.FillColor = Widget.BackgroundColor;
            else
                canvas.FillColor = IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : Widget.BackgroundColor;

            float borderWidth = (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
            canvas.StrokeSize = borderWidth;

            PointF center = new PointF((float)Bounds.Width / 2, (float)Bounds.Height / 2);
            // The diameter is the shorter side; subtracting the border width and halving keeps the
            // centered stroke inside the bounds. For example, 20x30 bounds with a 2-unit border
            // give a radius of 9 around (10, 15).
            double radius = Math.Min(Bounds.Width, Bounds.Height);

            canvas.FillCircle(center, (float)(radius - borderWidth) / 2);
            canvas.DrawCircle(center, (float)(radius - borderWidth) / 2);

            // Write the content based on the option checked.
            if ((Widget as RadioButtonWidget) is RadioButtonWidget radioButtonWidget && radioButtonWidget.Field is RadioButtonFormField formField)
            {
                // Selection is decided only by comparing this widget's Value with the field's
                // SelectedItem.
                bool isSelected = radioButtonWidget.Value == formField.SelectedItem;
                if (isSelected)
                {
                    canvas.FillColor = Widget.ForegroundColor;
                    // The dot's radius is a fifth of the diameter, e.g. 4 for a 20-unit circle.
                    canvas.FillCircle(center, (float)radius / 5);
                }
            }
        }

        /// <inheritdoc/>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            // Every field property name leads to a full redraw, queued on the view's dispatcher.
            DispatcherUtils.Dispatch(this, () =>
            {
                InvalidateDrawable();
            });
        }

        /// <inheritdoc/>
        internal override void OnTap(Point tapPoint)
        {
            base.OnTap(tapPoint);
            if ((Widget as RadioButtonWidget) is RadioButtonWidget radioButtonWidget && radioButtonWidget.Field is RadioButtonFormField formField)
                formField.SelectedItem = radioButtonWidget.Value;
        }
        #endregion
    }
}
