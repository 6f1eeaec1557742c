namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A button in the Material look: its colours, border and text follow its state (normal, hovered, pressed or disabled).</summary>
    internal class MaterialButton : Button
    {
        #region Fields

        private Color normalBackgroundColor = Colors.Transparent;

        private Color hoverBackgroundColor = Color.FromRgba(73, 69, 79, 20);

        private Color pressedBackgroundColor = Color.FromRgba(73, 69, 79, 31);

        private Color disabledBackgroundColor = Colors.Transparent;

        private Color normalBorderColor = Colors.Transparent;

        private Color hoverBorderColor = Colors.Transparent;

        private Color pressedBorderColor = Colors.Transparent;

        private Color disabledBorderColor = Colors.Transparent;

        private Color normalTextColor = Color.FromArgb("#49454F");

        private Color hoverTextColor = Color.FromArgb("#49454F");

        private Color pressedTextColor = Color.FromArgb("#49454F");

        private Color disabledTextColor = Color.FromRgba(28, 27, 31, 97);

        private double normalBorderThickness = 0;

        private double hoverBorderThickness = 0;

        private double pressedBorderThickness = 0;

        private double disabledBorderThickness = 0;

        private double normalFontSize = 14;

        private int normalCornerRadius = 20;

        private bool isHovered;

        private bool isPressed;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="MaterialButton"/> class.</summary>
        internal MaterialButton()
        {
            this.BorderWidth = 0;
            // Pressing keeps the current hover flag, so releasing over the button falls back to
            // the hover look rather than the normal one.
            this.Pressed += (sender, e) => this.SetState(this.isHovered, true);
            this.Released += (sender, e) => this.SetState(this.isHovered, false);
            var pointer = new PointerGestureRecognizer();
            pointer.PointerEntered += (sender, e) => this.SetState(true, this.isPressed);
            // Leaving the pointer clears the pressed flag too, so dragging off a held button drops
            // the pressed look before any Released arrives.
            pointer.PointerExited += (sender, e) => this.SetState(false, false);
            this.GestureRecognizers.Add(pointer);
            this.PropertyChanged += (sender, e) =>
            {
                // The disabled look outranks every other state, so toggling IsEnabled must
                // re-apply the look even when hover and pressed are unchanged.
                if (e.PropertyName == nameof(this.IsEnabled))
                {
                    this.ApplyState();
                }
            };
            // Shows the default look at once, before any pointer or enabled change has happened.
            this.ApplyState();
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the background colour when normal.</summary>
        internal Color NormalBackgroundColor
        {
            get => this.normalBackgroundColor;
            set => this.Set(ref this.normalBackgroundColor, value);
        }

        /// <summary>Gets or sets the background colour when hover.</summary>
        internal Color HoverBackgroundColor
        {
            get => this.hoverBackgroundColor;
            set => this.Set(ref this.hoverBackgroundColor, value);
        }

        /// <summary>Gets or sets the background colour when pressed.</summary>
        internal Color PressedBackgroundColor
        {
            get => this.pressedBackgroundColor;
            set => this.Set(ref this.pressedBackgroundColor, value);
        }

        /// <summary>Gets or sets the background colour when disabled.</summary>
        internal Color DisabledBackgroundColor
        {
            get => this.disabledBackgroundColor;
            set => this.Set(ref this.disabledBackgroundColor, value);
        }

        /// <summary>Gets or sets the border colour when normal.</summary>
        internal Color NormalBorderColor
        {
            get => this.normalBorderColor;
            set => this.Set(ref this.normalBorderColor, value);
        }

        /// <summary>Gets or sets the border colour when hover.</summary>
        internal Color HoverBorderColor
        {
            get => this.hoverBorderColor;
            set => this.Set(ref this.hoverBorderColor, value);
        }

        /// <summary>Gets or sets the border colour when pressed.</summary>
        internal Color PressedBorderColor
        {
            get => this.pressedBorderColor;
            set => this.Set(ref this.pressedBorderColor, value);
        }

        /// <summary>Gets or sets the border colour when disabled.</summary>
        internal Color DisabledBorderColor
        {
            get => this.disabledBorderColor;
            set => this.Set(ref this.disabledBorderColor, value);
        }

        /// <summary>Gets or sets the text colour when normal.</summary>
        internal Color NormalTextColor
        {
            get => this.normalTextColor;
            set => this.Set(ref this.normalTextColor, value);
        }

        /// <summary>Gets or sets the text colour when hover.</summary>
        internal Color HoverTextColor
        {
            get => this.hoverTextColor;
            set => this.Set(ref this.hoverTextColor, value);
        }

        /// <summary>Gets or sets the text colour when pressed.</summary>
        internal Color PressedTextColor
        {
            get => this.pressedTextColor;
            set => this.Set(ref this.pressedTextColor, value);
        }

        /// <summary>Gets or sets the text colour when disabled.</summary>
        internal Color DisabledTextColor
        {
            get => this.disabledTextColor;
            set => this.Set(ref this.disabledTextColor, value);
        }

        /// <summary>Gets or sets the border thickness when normal.</summary>
        internal double NormalBorderThickness
        {
            get => this.normalBorderThickness;
            set => this.Set(ref this.normalBorderThickness, value);
        }

        /// <summary>Gets or sets the border thickness when hover.</summary>
        internal double HoverBorderThickness
        {
            get => this.hoverBorderThickness;
            set => this.Set(ref this.hoverBorderThickness, value);
        }

        /// <summary>Gets or sets the border thickness when pressed.</summary>
        internal double PressedBorderThickness
        {
            get => this.pressedBorderThickness;
            set => this.Set(ref this.pressedBorderThickness, value);
        }

        /// <summary>Gets or sets the border thickness when disabled.</summary>
        internal double DisabledBorderThickness
        {
            get => this.disabledBorderThickness;
            set => this.Set(ref this.disabledBorderThickness, value);
        }

        /// <summary>Gets or sets the font size.</summary>
        internal double NormalFontSize
        {
            get => this.normalFontSize;
            set => this.Set(ref this.normalFontSize, value);
        }

        /// <summary>Gets or sets the corner radius.</summary>
        internal int NormalCornerRadius
        {
            get => this.normalCornerRadius;
            set => this.Set(ref this.normalCornerRadius, value);
        }

        #endregion

        #region Methods

        /// <summary>Puts the button back in its normal look, as it leaves the screen.</summary>
        internal void ResetStyleOnDisappearing()
        {
            // Clears both flags, so the next look shown is the normal one, or the disabled one
            // while IsEnabled is false.
            this.SetState(false, false);
        }

        /// <summary>Takes a new state and shows it.</summary>
        private void SetState(bool hovered, bool pressed)
        {
            // Both flags must be stored before ApplyState, which reads them to pick the look.
            this.isHovered = hovered;
            this.isPressed = pressed;
            this.ApplyState();
        }

        /// <summary>Shows the look of the current state.</summary>
        private void ApplyState()
        {
            // Order sets the priority: disabled, then pressed, then hovered, then normal. A
            // pressed button under the pointer shows the pressed look.
            if (!this.IsEnabled)
            {
                this.Show(this.disabledBackgroundColor, this.disabledBorderColor, this.disabledTextColor, this.disabledBorderThickness);
            }
            else if (this.isPressed)
            {
                this.Show(this.pressedBackgroundColor, this.pressedBorderColor, this.pressedTextColor, this.pressedBorderThickness);
            }
            else if (this.isHovered)
            {
                this.Show(this.hoverBackgroundColor, this.hoverBorderColor, this.hoverTextColor, this.hoverBorderThickness);
            }
            else
            {
                this.Show(this.normalBackgroundColor, this.normalBorderColor, this.normalTextColor, this.normalBorderThickness);
            }

            // Font size and corner radius are the same in every state and are written on each
            // apply. A FontSize or CornerRadius set straight on the button is therefore replaced
            // at the next state change.
            this.FontSize = this.normalFontSize;
            this.CornerRadius = this.normalCornerRadius;
        }

        /// <summary>Sets the look.</summary>
        private void Show(Color background, Color border, Color text, double borderThickness)
        {
            this.BackgroundColor = background;
            this.BorderColor = border;
            this.TextColor = text;
            this.BorderWidth = borderThickness;
        }

        /// <summary>Changes a look setting and shows it.</summary>
        private void Set<T>(ref T field, T value)
        {
            // No equality check, so assigning the same value still re-applies the look. A change
            // to any state's setting shows at once if that state is current.
            field = value;
            this.ApplyState();
        }

        #endregion
    }
}
