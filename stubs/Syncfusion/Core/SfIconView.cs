// Stand-in for Syncfusion.Maui.Core.Internals' SfIconView (the maker's icon view): it draws a built-in icon as a glyph in
// its colour and gives the semantics node it was made with.
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Draws a built-in icon.</summary>
    public class SfIconView : SfView
    {
        private readonly ITextElement textElement;
        private readonly SemanticsNode? semanticsNode;

        public SfIconView(SfIcon icon, ITextElement textElement, string text, Color iconColor, Color hoverIconColor, bool isSelected, bool showSelection, Brush? selectionBackground, bool isCircle, SemanticsNode? semanticsNode, Action? clicked)
        {
            this.Icon = icon;
            this.textElement = textElement;
            this.Text = text;
            this.IconColor = iconColor;
            this.semanticsNode = semanticsNode;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        /// <summary>Gets the icon.</summary>
        public SfIcon Icon { get; }

        /// <summary>Gets the text shown beside the icon.</summary>
        public string Text { get; }

        /// <summary>Gets or sets the colour of the icon.</summary>
        public Color IconColor { get; set; }

        /// <summary>Gets or sets the corner radius of the selection.</summary>
        public double SelectionCornerRadius { get; set; }

        /// <summary>Gets the glyph the icon is drawn with.</summary>
        public string Glyph => this.Icon switch
        {
            SfIcon.ArrowLeft => "\u2190",
            SfIcon.ArrowUp => "\u2191",
            SfIcon.ArrowRight => "\u2192",
            SfIcon.ArrowDown => "\u2193",
            _ => "\u22EF",
        };

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            return new Size(Math.Min(this.textElement.FontSize, widthConstraint), Math.Min(this.textElement.FontSize, heightConstraint));
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.FontColor = this.IconColor;
            canvas.FontSize = (float)this.textElement.FontSize;
            canvas.DrawString(this.Glyph, dirtyRect.X, dirtyRect.Y, dirtyRect.Width, dirtyRect.Height, HorizontalAlignment.Center, VerticalAlignment.Center);
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            if (this.semanticsNode == null)
            {
                return null;
            }

            this.semanticsNode.Bounds = new Rect(0, 0, width, height);
            return new List<SemanticsNode> { this.semanticsNode };
        }
    }
}
