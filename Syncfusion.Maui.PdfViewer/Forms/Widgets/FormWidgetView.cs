/*
 * Base view for form field widgets. It listens to both the widget and its field, keeps background,
 * visibility and border in step with them, and draws a rectangular border for every widget except
 * radio buttons. Derived views hook in through OnFieldPropertyChanged and OnTap and call the base
 * OnDraw first. It also supplies one accessibility node whose text is the field name, or a radio
 * button's value, followed by a shortened type name.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the base view for form fields in a PDF document.
    /// </summary>
    internal class FormWidgetView : SfView
    {        
        /// <summary>
        /// Initializes a new instance of the <see cref="FormWidgetView"/> class.
        /// </summary>
        /// <param name="widget">The widget associated with this view.</param>
        internal FormWidgetView(Widget widget)
        {
            previousZoomFactor = 0;
            semanticsNodes = new List<SemanticsNode>();
            semanticsSize = Size.Zero;
            this.Widget = widget;
            this.Widget.Field.PropertyChanged += Field_PropertyChanged;
            this.Widget.PropertyChanged += Widget_PropertyChanged;
            // A fully transparent widget background is replaced by the default form background.
            // The exception is a button with no text and no solid back brush, which stays
            // transparent.
            this.BackgroundColor = IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : this.Widget.BackgroundColor;
            // Read-only fields other than buttons show the widget's own background instead of the
            // default fill.
            if (!(this.Widget.Field is ButtonFormField) && this.Widget.Field.ReadOnly)
                this.BackgroundColor = widget.BackgroundColor;
            // Places what OnDraw paints above child content, so the border stays visible over
            // labels.
            this.DrawingOrder = DrawingOrder.AboveContent;
            this.IsVisible = !Widget.Field.IsHidden;
            this.AutomationId = Widget.Field.Name;
        }

        private double previousZoomFactor = 0;

        protected override List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            var viewSize = new Size(width, height);
            var zoomValue = AnnotationConstants.ZoomFactor;
            if (semanticsNodes.Count != 0 && semanticsSize == viewSize && previousZoomFactor == zoomValue)
            {
                return semanticsNodes;
            }
            semanticsSize = viewSize;
            semanticsNodes = new List<SemanticsNode>();
            // Bounds are scaled by the current zoom factor; a 100×20 view at zoom 2 gets a 200×40
            // node.
            var node = new SemanticsNode()
            {
                Bounds = new Rect(0, 0, width * zoomValue, height * zoomValue)
            };
            // The full type name loses the namespace prefix and the FormField suffix. A checkbox
            // field named Agree gives "Agree Checkbox"; a radio widget with value Yes gives "Yes
            // RadioButton".
            if(this.Widget is RadioButtonWidget)
                node.Text = ((this.Widget as RadioButtonWidget)?.Value) + " " + this.Widget.Field.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", "").Replace("FormField", "");
            else
                node.Text = this.Widget.Field.Name + " " + this.Widget.Field.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", "").Replace("FormField", "");
            semanticsNodes.Add(node);
            return semanticsNodes;
        }

        private List<SemanticsNode> semanticsNodes;
        private Size semanticsSize;

        /// <summary>
        /// Gets the widget associated with this field view.
        /// </summary>
        internal Widget Widget
        {
            get;

        }

        /// <summary>
        /// Returns true when the widget background's alpha is 0, and always false for a button with
        /// no text and no solid back brush.
        /// </summary>
        internal bool IsBackColorWhiteOrTransparent()
        {
            // If button field doesn't have text and back color, then it will be shown as transparent one so that fields below will be visible.
            if (this.Widget.Field is ButtonFormField formField && String.IsNullOrEmpty(formField.Text) && formField.BackBrush as PdfSolidBrush == null)
            {
                return false;
            }
            return this.Widget.BackgroundColor.Alpha == 0;
        }

        /// <summary>
        /// Every non-empty property name goes to the virtual hook first. ReadOnly is then handled
        /// as in the constructor, but radio buttons are skipped here as well as buttons.
        /// </summary>
        private void Field_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.PropertyName))
                OnFieldPropertyChanged(e.PropertyName);
            if (e.PropertyName == "ReadOnly" && !(this.Widget.Field is RadioButtonFormField) && !(this.Widget.Field is ButtonFormField))
            {
                if (this.Widget.Field.ReadOnly)
                    this.BackgroundColor = this.Widget.BackgroundColor;
                else
                    this.BackgroundColor = IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : this.Widget.BackgroundColor;
            }
         }

        /// <summary>
        /// Any widget property change repaints. For fields other than radio buttons and buttons, it
        /// copies the widget's background directly, replacing any default fill set earlier.
        /// </summary>
        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            this.InvalidateDrawable();
            if (!(this.Widget.Field is RadioButtonFormField) && !(this.Widget.Field is ButtonFormField))
            {
                this.BackgroundColor = this.Widget.BackgroundColor;
            }

            if (e.PropertyName == "IsHidden")
            {
                if (this.Widget.Field.IsHidden)
                    this.IsVisible = false;
                else
                    this.IsVisible = true;
            }
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);
            if (!(this.Widget is RadioButtonWidget))
            {
                // Border width is scaled by the page size multiplier, and a required field with no
                // border still gets a 1-unit red outline.
                var lineWidth = (float)(this.Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
                lineWidth = ((lineWidth == 0 && this.Widget.Field.IsRequired)) ? 1 : lineWidth;
                //Used to calculate the relative border size based on the zoom level of viewport
                canvas.StrokeSize = lineWidth;
                canvas.StrokeColor = this.Widget.Field.IsRequired ? Colors.Red : this.Widget.BorderColor;
                //Used to provide the relative location for border when we zoom the viewport
                canvas.DrawRectangle(lineWidth / 2, lineWidth / 2, ((float)this.Width - lineWidth), ((float)this.Height - lineWidth));
            }           
        }

        /// <summary>
        /// Overrides must call this base method to keep visibility tied to the field's IsHidden.
        /// </summary>
        internal virtual void OnFieldPropertyChanged(string propertyName)
        {
            if (propertyName == "IsHidden")
            {
                if (this.Widget.Field.IsHidden)
                    this.IsVisible = false;
                else
                    this.IsVisible = true;
            }
        }

        /// <summary>
        /// No-op by default; derived views react to taps here.
        /// </summary>
        internal virtual void OnTap(Point tapPoint)
        {            
        }

        /// <summary>
        /// Derived Dispose methods hide this one rather than override it, so callers using a base
        /// reference run only this part.
        /// </summary>
        internal void Dispose()
        {
            semanticsNodes.Clear();
            this.Widget.Field.PropertyChanged -= Field_PropertyChanged;
        }
    }
}
