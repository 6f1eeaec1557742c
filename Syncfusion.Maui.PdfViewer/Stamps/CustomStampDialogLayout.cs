using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The body of the mobile custom stamp dialog: an entry for the text, a preview of the stamp and the stamp colours.</summary>
    internal class CustomStampDialogLayout
    {
        #region Fields

        /// <summary>The stamp colours offered.</summary>
        private static readonly string[] StampColors = { "#A007A3", "#0A41BE", "#177E1D", "#D11F1F", "#000000" };

        /// <summary>The dialog the layout belongs to.</summary>
        private readonly CustomStampDialogMobile dialog;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="CustomStampDialogLayout"/> class.</summary>
        internal CustomStampDialogLayout(CustomStampDialogMobile dialog)
        {
            this.dialog = dialog;
        }

        #endregion

        #region Properties

        /// <summary>Gets the entry of the stamp text.</summary>
        internal Entry? CustomEntry { get; private set; }

        /// <summary>Gets the border of the stamp preview.</summary>
        internal Border? CustomStampBorder { get; private set; }

        /// <summary>Gets the label of the stamp preview.</summary>
        internal Label? CustomStampLabel { get; private set; }

        #endregion

        #region Methods

        /// <summary>Builds the entry, the preview and the colour row.</summary>
        internal Grid BuildStampLayout()
        {
            this.CustomStampLabel = new Label { FontSize = 28, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            this.CustomStampBorder = new Border { Content = this.CustomStampLabel, StrokeThickness = 1, StrokeShape = new RoundRectangle { CornerRadius = 4 }, HorizontalOptions = LayoutOptions.Center, HeightRequest = 50 };
            this.CustomEntry = new Entry { Placeholder = SfPdfViewerResources.GetLocalizedString("TypeHere"), TextColor = this.dialog.CustomStampDialogLayoutCustomEntryTextColor };
            this.CustomEntry.TextChanged += this.CustomEntry_TextChanged;
            Grid colors = new Grid { ColumnSpacing = 8, HorizontalOptions = LayoutOptions.Center };
            for (int i = 0; i < StampColors.Length; i++)
            {
                Color color = Color.FromArgb(StampColors[i]);
                Button button = new Button { BackgroundColor = color, WidthRequest = 32, HeightRequest = 32, CornerRadius = 16 };
                // color is declared inside the loop body, so each handler keeps the colour of its
                // own button.
                button.Clicked += (sender, e) => this.SetStampColor(color);
                // There is one Auto column per colour, and button i goes into column i.
                colors.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                colors.Add(button, i, 0);
            }

            Grid layout = new Grid { Padding = 16, RowSpacing = 16, RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) } };
            layout.Add(this.CustomEntry, 0, 0);
            layout.Add(this.CustomStampBorder, 0, 1);
            layout.Add(colors, 0, 2);
            // This must run after the label, border and entry exist. InitializeDialog and
            // SetStampColor do nothing while any of them is null.
            this.InitializeDialog();
            return layout;
        }

        /// <summary>Sets the preview back to its first look: the "Error" text in the first colour, the entry empty.</summary>
        internal void InitializeDialog()
        {
            // Before BuildStampLayout has run, this call does nothing.
            if (this.CustomStampLabel != null && this.CustomEntry != null)
            {
                // The entry is cleared before the label is set, so the label ends as "Error"
                // whatever the TextChanged handler writes.
                this.CustomEntry.Text = string.Empty;
                this.CustomStampLabel.Text = "Error";
                this.SetStampColor(Color.FromArgb(StampColors[0]));
            }
        }

        /// <summary>Shows the colour on the preview: the text and border in it, the background a lighter shade.</summary>
        private void SetStampColor(Color color)
        {
            if (this.CustomStampLabel != null && this.CustomStampBorder != null)
            {
                this.CustomStampLabel.TextColor = color;
                this.CustomStampBorder.Stroke = color;
                // Each channel moves 85% of the way toward 1, and alpha is dropped. For #D11F1F,
                // red 0.82 becomes about 0.97 and green 0.12 becomes about 0.87, a pale pink.
                // Black becomes a 0.85 grey.
                this.CustomStampBorder.BackgroundColor = new Color(color.Red + ((1 - color.Red) * 0.85f), color.Green + ((1 - color.Green) * 0.85f), color.Blue + ((1 - color.Blue) * 0.85f));
            }
        }

        /// <summary>Shows the typed text on the preview, "Error" when empty.</summary>
        private void CustomEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (this.CustomStampLabel != null)
            {
                // Whitespace-only text also shows "Error", so the preview is never blank.
                this.CustomStampLabel.Text = string.IsNullOrWhiteSpace(e.NewTextValue) ? "Error" : e.NewTextValue;
            }
        }

        #endregion
    }
}
