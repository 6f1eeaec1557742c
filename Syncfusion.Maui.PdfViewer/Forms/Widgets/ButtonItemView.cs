/*
 * Renders a button form field widget as a view whose background is bound to the widget's
 * BackgroundColor. When the field is a ButtonFormField, it also shows the field's text in a
 * centered label whose color is bound to the widget's ForegroundColor. The label's font size is
 * reset on every size allocation, so the caption scales with the view.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ButtonItemView : FormWidgetView
    {
        public ButtonItemView(Widget fieldItem) : base(fieldItem)
        {
            this.BindingContext = this.Widget;
            // The binding is given both a getter and a setter on the widget, with the widget as
            // its explicit source.
            this.SetBinding(Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, BindingHelper.CreateBinding<Widget, Color>
                (nameof(Widget.BackgroundColor), (widget) => widget.BackgroundColor, (widget, value) => widget.BackgroundColor = value, source: this.Widget));
            // For any other field type no label is added, so the view shows only its background
            // and the border drawn by the base class.
            ButtonFormField? buttonFormField = this.Widget.Field as ButtonFormField;
            if (buttonFormField != null)
            {
                // Text is copied once here rather than bound, so the label keeps the value the
                // field had at construction.
                Label label = new Label() 
                { 
                    Text = buttonFormField.Text,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding<Widget, Color>(nameof(Widget.ForegroundColor), (widget) => widget.ForegroundColor, source: this.Widget));
                this.Children.Add(label);
            }
        }

        /// <summary>
        /// Clears the label and any drawing commands before the base class detaches its field
        /// handler.
        /// </summary>
        internal void Dispose()
        {
            this.Children.Clear();
            this.Clear();
            base.Dispose();
           
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (this.Children != null && this.Children.Count > 0)
            {
                // Child 0 is taken to be the label added in the constructor; a view 40 high gets a
                // 20-point font.
                Label? label = this.Children[0] as Label;
                if (label != null)
                {
                    label.FontSize = height * 0.5;
                }
            }
        }
    }
}
