/*
 * Shows a combo box widget as a label holding the field's selected item, plus a black drop-down
 * triangle near the right edge. A tap flips IsInEditMode. Changes to IsInEditMode and LabelText
 * raise PropertyChanged under those names, which ComboBoxListView listens to so it can toggle its
 * list and highlight the selection. SelectedItem changes on the field reach LabelText through the
 * dispatcher.
 */
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ComboBoxWidgetView : FormWidgetView
    {
        private Label? label;
        private PathF? trianglePath;
        private bool isInEditMode;
        private string labelText = string.Empty;

        internal string LabelText
        {
            get => labelText;
            set
            {
                if (labelText != value)
                {
                    // Assignments made before Initialize creates the label are dropped, so the
                    // label must exist first.
                    if(label != null)
                    {
                        labelText = value;
                        this.label.Text = labelText;
                        this.OnPropertyChanged("LabelText");
                    }
                }
            }
        }

        /// <summary>
        /// ComboBoxListView flips its own state on each IsInEditMode notification, so this only
        /// notifies when the value really changes.
        /// </summary>
        internal bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                if(isInEditMode != value)
                {
                    isInEditMode = value;
                    this.OnPropertyChanged("IsInEditMode");
                }
            }
        }

        /// <summary>
        /// Initialize must run before the subscription so the label exists when the selected item
        /// is first copied.
        /// </summary>
        internal ComboBoxWidgetView(Widget widget) : base(widget)
        {
            Initialize();
            this.Widget.PropertyChanged += Widget_PropertyChanged;
        }

        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            base.BackgroundColor = this.Widget.BackgroundColor;
        }

        private void Initialize()
        {
            label = new Label();
            label.LineBreakMode = LineBreakMode.NoWrap;
            // The right margin of 13 units is wider than the triangle, which ends 5 units from the
            // edge and is 6 wide, so text does not run under it.
            label.Margin = new Thickness(2 * AnnotationConstants.PageSizeMultiplier, 0, 13 * AnnotationConstants.PageSizeMultiplier, 0);
            label.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            
            // Set through LabelText, after the label is created above, so the label text and the
            // backing field agree from the start.
            if (Widget.Field is ComboBoxFormField comboBoxField)
                LabelText = comboBoxField.SelectedItem;
            label.BindingContext = this.Widget;
            // No source is given here, so the binding resolves against the BindingContext assigned
            // on the previous line.
            label.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, BindingHelper.CreateBinding<Widget, Color>(nameof(Widget.ForegroundColor), (widget) => widget.ForegroundColor));
            this.Children.Add(label);

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (this.label != null)
            {
                // The font size follows half the allocated height; 30 high gives 15.
                this.label.FontSize = height * 0.5;
            }
        }

        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            // Only SelectedItem updates the label, and the update goes through the dispatcher.
            if (propertyName == "SelectedItem" && this.Widget.Field is ComboBoxFormField comboBoxField)
            {
                DispatcherUtils.Dispatch(this, () => LabelText = comboBoxField.SelectedItem);
            }
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);
            // The path is built on the first draw from the size at that moment and reused on later
            // draws.
            if (trianglePath == null)
            {
                // Calculate points for the triangle
                var padding = 4 * AnnotationConstants.PageSizeMultiplier;
                var triangleSize = 6 * AnnotationConstants.PageSizeMultiplier;
                var startX = 5 * AnnotationConstants.PageSizeMultiplier;
                // With a multiplier of 1 and a height of 20, padding is 4, so the top edge sits at
                // y 8 and the tip at y 12. The resulting triangle is 6 wide and 4 tall, spanning x
                // from Width−11 to Width−5 with its tip at Width−8.
                var startY = (this.Height - padding) / 2;
                var leftPoint = new PointF((float)(this.Width - startX - triangleSize), (float)startY);
                var rightPoint = new PointF((float)(this.Width - startX), (float)startY);
                var bottomPoint = new PointF((float)(this.Width - startX - (triangleSize / 2)), (float)(this.Height - ((this.Height - padding) / 2)));

                // Create a PathF to represent the triangle
                trianglePath = new PathF();
                trianglePath.MoveTo(leftPoint.X, leftPoint.Y);
                trianglePath.LineTo(rightPoint.X, rightPoint.Y);
                trianglePath.LineTo(bottomPoint.X, bottomPoint.Y);
                trianglePath.LineTo(leftPoint.X, leftPoint.Y);
            }
             
            // Draw the triangle
            trianglePath.Close();
            // The triangle is always filled black, whatever the widget's ForegroundColor.
            canvas.FillColor = Colors.Black;            
            canvas.StrokeLineCap = LineCap.Round;
            canvas.FillPath(trianglePath);
        }

        internal override void OnTap(Microsoft.Maui.Graphics.Point tapPoint)
        {
            base.OnTap(tapPoint);
            // Each tap opens or closes the list; ComboBoxListView also clears edit mode after an
            // item is picked.
            IsInEditMode = !IsInEditMode;
        }

        internal void Dispose()
        {
            // To clear the content of this drawablecontainer.
            this.Children.Clear();
            // To clear the drawing commands of this drawablecontrol.
            this.Clear();
            // Runs after children and drawing commands are cleared, detaching the field handler.
            base.Dispose();
        }
    }
}
