using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the drawn view of a toolbar item: its icon (or text, colour or separator line), its selection,
    /// hover, keyboard focus and press feedback.
    /// </summary>
    internal class IconToolBarItem : SfView
    {
        #region Fields

        /// <summary>The colour behind a selected item.</summary>
        private static readonly Color SelectionColor = Color.FromRgba(103, 80, 164, 46);

        /// <summary>The colour behind a hovered item.</summary>
        private static readonly Color HoverColor = Color.FromRgba(73, 69, 79, 20);

        /// <summary>The colour behind a pressed item.</summary>
        private static readonly Color PressedColor = Color.FromRgba(73, 69, 79, 31);

        /// <summary>The icon on a 24 by 24 grid.</summary>
        private readonly PathF? path;

        /// <summary>The text shown instead of the icon.</summary>
        private readonly string text;

        /// <summary>The colour shown under the icon of a colour item's toolbar (text colour, text background).</summary>
        private Color? selectedColor;

        /// <summary>Whether the item is selected.</summary>
        private bool isSelected;

        /// <summary>Whether the item is hovered.</summary>
        private bool isHovered;

        /// <summary>Whether the item has the keyboard focus.</summary>
        private bool isKeyboardPressed;

        /// <summary>Whether the item shows the press feedback.</summary>
        private bool isPressed;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IconToolBarItem"/> class.
        /// </summary>
        /// <param name="path">The icon.</param>
        /// <param name="iconColor">The colour of the icon.</param>
        /// <param name="textColor">The colour of the text.</param>
        /// <param name="name">The item name.</param>
        /// <param name="textStyle">The look of the text, copied.</param>
        /// <param name="text">The text shown instead of the icon.</param>
        internal IconToolBarItem(PathF? path, Color iconColor, Color textColor, string name, ImageEditorTextStyle textStyle, string text)
        {
            this.path = path;
            this.IconColor = iconColor;
            this.Name = name;
            this.text = text;
            // The style is copied with the toolbar font size. The colour is set on the copy
            // afterwards, so it replaces whatever colour the copy carried.
            this.TextStyle = ImageHelper.GetTextStyle(textStyle, (float)ImageHelper.GetTextFontSize(textStyle.FontSize, true));
            this.TextStyle.TextColor = textColor;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Properties

        /// <summary>Gets the item name.</summary>
        internal string Name { get; }

        /// <summary>Gets or sets a value indicating whether the item is a separator line.</summary>
        internal bool IsSeparator { get; set; }

        /// <summary>Gets or sets the colour of the icon, or of a colour item.</summary>
        internal Color IconColor { get; set; }

        /// <summary>Gets or sets a value indicating whether the item shows a colour rather than an icon.</summary>
        internal bool IsColorIcon { get; set; }

        /// <summary>Gets or sets a value indicating whether the item is the stroke item, a square outline of its colour.</summary>
        internal bool IsShapeStroke { get; set; }

        /// <summary>Gets the look of the text.</summary>
        internal ImageEditorTextStyle TextStyle { get; }

        /// <summary>Sets the colour of the text.</summary>
        internal Color TextColor
        {
            set => this.TextStyle.TextColor = value;
        }

        /// <summary>Gets or sets a value indicating whether the item is selected.</summary>
        internal bool IsSelected
        {
            get => this.isSelected;
            set
            {
                this.isSelected = value;
                // Each state change redraws the item at once.
                this.InvalidateDrawable();
            }
        }

        /// <summary>Sets a value indicating whether the item is hovered.</summary>
        internal bool IsHovered
        {
            set
            {
                this.isHovered = value;
                this.InvalidateDrawable();
            }
        }

        /// <summary>Sets a value indicating whether the item has the keyboard focus.</summary>
        internal bool IsKeyboardPressed
        {
            set
            {
                this.isKeyboardPressed = value;
                this.InvalidateDrawable();
            }
        }

        /// <summary>Gets a value indicating whether the item shows the press feedback.</summary>
        internal bool IsPressed => this.isPressed;

        /// <summary>Gets a value indicating whether the item is hovered.</summary>
        internal bool IsHover => this.isHovered;

        /// <summary>Gets a value indicating whether the item has the keyboard focus.</summary>
        internal bool HasKeyboardFocus => this.isKeyboardPressed;

        #endregion

        #region Internal methods

        /// <summary>
        /// Shows a colour under the icon.
        /// </summary>
        /// <param name="color">The colour; transparent shows none.</param>
        internal void SetSelectedColor(Color color)
        {
            this.selectedColor = color;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Shows the press feedback while the pointer is pressed on the item.
        /// </summary>
        /// <param name="e">The pointer event.</param>
        /// <returns>The item.</returns>
        internal IconToolBarItem ApplyEffect(ToolbarItemTouchInteractionEventArgs e)
        {
            // Pressed starts the feedback and Moved keeps it only if it is already on, so a move
            // that begins elsewhere never lights the item. Any other action clears it.
            this.isPressed = e.PointerActions == ToolbarItemPointerActions.Pressed || (this.isPressed && e.PointerActions == ToolbarItemPointerActions.Moved);
            this.InvalidateDrawable();
            return this;
        }

        /// <summary>
        /// Takes the press feedback away.
        /// </summary>
        internal void RemoveEffect()
        {
            this.isPressed = false;
            this.InvalidateDrawable();
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.IsSeparator)
            {
                canvas.StrokeColor = this.IconColor;
                canvas.StrokeSize = 1;
                // A separator is only a 1-unit line down the centre. It draws no selection, hover
                // or focus shapes.
                canvas.DrawLine(dirtyRect.Center.X, dirtyRect.Top, dirtyRect.Center.X, dirtyRect.Bottom);
                return;
            }

            // Colour items get round selection, focus and hover shapes. All other items get square
            // ones.
            bool isSquare = !this.IsColorIcon;
            if (this.isSelected)
            {
                ToolbarHelper.DrawSelection(canvas, dirtyRect, isSquare, SelectionColor);
            }

            // Keyboard focus hides the press and hover shapes. Between those two, pressed wins and
            // uses the darker colour.
            if (this.isKeyboardPressed)
            {
                ToolbarHelper.DrawKeyboardFocus(canvas, dirtyRect, isSquare, HoverColor, SelectionColor);
            }
            else if (this.isPressed || this.isHovered)
            {
                ToolbarHelper.DrawHover(canvas, dirtyRect, isSquare, this.isPressed ? PressedColor : HoverColor);
            }

            // Save the state so the translate, scale and stroke settings of the path branch end at
            // RestoreState.
            canvas.SaveState();
            // The icon box is 60% of the shorter side. A 40 by 50 item gives a 24 by 24 box,
            // centred on the item.
            float side = Math.Min(dirtyRect.Width, dirtyRect.Height) * 0.6f;
            RectF icon = new RectF(dirtyRect.Center.X - (side / 2), dirtyRect.Center.Y - (side / 2), side, side);
            if (this.IsColorIcon)
            {
                canvas.FillColor = this.IconColor;
                canvas.FillEllipse(icon);
                // A fully transparent colour fills nothing, so a gray outline keeps the circle
                // visible.
                canvas.StrokeColor = this.IconColor.Alpha == 0 ? Colors.Gray : this.IconColor;
                canvas.DrawEllipse(icon);
            }
            else if (!string.IsNullOrEmpty(this.text))
            {
                // The text is a resource key, looked up in the current language each time the item
                // is drawn.
                canvas.DrawText(SfImageEditorResources.GetLocalizedString(this.text), dirtyRect, HorizontalAlignment.Center, VerticalAlignment.Center, this.TextStyle);
            }
            else if (this.Name is "ShapeFill" or "ShapeStroke")
            {
                canvas.FillColor = this.IconColor;
                canvas.StrokeColor = this.IconColor;
                canvas.StrokeSize = 2;
                if (this.IsShapeStroke)
                {
                    canvas.DrawRectangle(icon);
                }
                else
                {
                    canvas.FillRectangle(icon);
                }
            }
            else if (this.path != null)
            {
                // Translate comes before Scale, so the offset is in view units and only the path's
                // own coordinates are scaled.
                canvas.Translate(icon.X, icon.Y);
                // This maps the 24-unit grid onto the box. A side of 30 gives a scale of 1.25, so
                // the 1.5 stroke below also grows, to 1.875.
                canvas.Scale(side / 24, side / 24);
                canvas.StrokeColor = this.IconColor;
                canvas.StrokeSize = 1.5f;
                canvas.StrokeLineCap = LineCap.Round;
                canvas.StrokeLineJoin = LineJoin.Round;
                canvas.DrawPath(this.path);
            }

            // The underline below is drawn after the restore, so it uses view coordinates rather
            // than the icon grid.
            canvas.RestoreState();
            // A null or fully transparent colour draws no bar. Otherwise a 3-unit bar sits 1 unit
            // under the icon, as wide as the icon.
            if (this.selectedColor is { Alpha: > 0 } color)
            {
                canvas.FillColor = color;
                canvas.FillRectangle(icon.X, icon.Bottom + 1, icon.Width, 3);
            }
        }

        #endregion
    }
}
