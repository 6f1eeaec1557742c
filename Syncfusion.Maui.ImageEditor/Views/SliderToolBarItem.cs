using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Sliders;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a toolbar item that holds a slider with its label drawn before it.
    /// </summary>
    internal class SliderToolBarItem : SfView
    {
        #region Fields

        /// <summary>The room of the label along the item.</summary>
        private const double LabelLength = 80;

        /// <summary>Whether the item lays the label and slider out in a row.</summary>
        private readonly bool isHorizontal;

        /// <summary>Whether the item lays out from right to left.</summary>
        private readonly bool isRTL;

        /// <summary>The look of the label.</summary>
        private readonly ImageEditorTextStyle textStyle = new ImageEditorTextStyle();

        /// <summary>The label.</summary>
        private string text = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SliderToolBarItem"/> class.
        /// </summary>
        /// <param name="isHorizontal">Whether the toolbar is horizontal.</param>
        /// <param name="position">The position of the toolbar.</param>
        /// <param name="textColor">The colour of the label.</param>
        /// <param name="isRTL">Whether the editor lays out from right to left.</param>
        internal SliderToolBarItem(bool isHorizontal, ToolbarPosition position, Color textColor, bool isRTL)
        {
            this.isHorizontal = isHorizontal;
            this.isRTL = isRTL;
            this.textStyle.TextColor = textColor;
            this.Slider = new SfSlider();
            this.Children.Add(this.Slider);
            // The label is drawn in `OnDraw` rather than as a child; drawing below the content
            // keeps it under the slider.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Properties

        /// <summary>Gets the slider.</summary>
        internal SfSlider Slider { get; }

        /// <summary>Gets or sets the label.</summary>
        internal string Text
        {
            get => this.text;
            set
            {
                this.text = value;
                // The label is painted, not a child view, so the drawable must be invalidated for
                // a change to show.
                this.InvalidateDrawable();
            }
        }

        /// <summary>Sets the colour of the label.</summary>
        internal Color TextColor
        {
            set
            {
                this.textStyle.TextColor = value;
                this.InvalidateDrawable();
            }
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            // The label takes `LabelLength` at the start (at the right when RTL, or at the top
            // when vertical), and the slider gets the rest, clamped at zero. A horizontal item 300
            // wide puts a 220-wide slider at x = 80, or at x = 0 for RTL.
            Rect slider = this.isHorizontal ? new Rect(this.isRTL ? 0 : LabelLength, 0, Math.Max(0, bounds.Width - LabelLength), bounds.Height) : new Rect(0, LabelLength, bounds.Width, Math.Max(0, bounds.Height - LabelLength));
            this.Slider.Arrange(slider);
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // This must mirror the slider rectangle in `ArrangeContent`. The dirty rectangle's
            // size is taken as the item's size.
            Rect label = this.isHorizontal ? new Rect(this.isRTL ? dirtyRect.Width - LabelLength : 0, 0, LabelLength, dirtyRect.Height) : new Rect(0, 0, dirtyRect.Width, LabelLength);
            canvas.DrawText(this.text, label, HorizontalAlignment.Center, VerticalAlignment.Center, this.textStyle);
        }

        #endregion
    }
}
