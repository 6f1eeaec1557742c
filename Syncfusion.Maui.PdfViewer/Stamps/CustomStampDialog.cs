/*
 * Builds and drives a modal dialog where the user types stamp text, picks one of fourteen colors
 * and sees a live preview before applying it. InitializeComponent builds the whole view tree once,
 * reading theme colors from this class's bindable properties. The event handlers then edit the
 * shared preview label and its border in place. Text changes resize the preview, color taps
 * restyle it and move a single highlight ring, and Apply hands the preview controls to
 * CustomStampCreated subscribers. Hiding the dialog runs InitializeDialog to reset the preview and
 * palette, and showing it focuses the entry after a short delay.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System.Threading.Tasks;
using System.ComponentModel;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The class is derived from the <see cref="SemiTransparentBackgroundView"/> and represents the custom stamp creation dialog box to creat custom stamps.
    /// </summary>
    internal class CustomStampDialog : SemiTransparentBackgroundView, IThemeElement
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// Viewer that owns this dialog; closing sets its AnnotationMode to None and calls its
        /// custom stamp disappearing notification.
        /// </summary>
        private SfPdfViewer pdfViewer;
        /// <summary>
        /// One ring ellipse shared by all swatches. It is created on the first color tap and moved
        /// into the tapped swatch's cell. InitializeDialog takes it out of the grid, and the next
        /// tap adds it back.
        /// </summary>
        private Ellipse selectedColorButtonHighlight;
        /// <summary>
        /// Swatch tapped most recently. It is shrunk to 32 while selected, and the next tap or
        /// InitializeDialog restores it to 40 by 40.
        /// </summary>
        private Ellipse preButton;
        /// <summary>
        /// Prefix that CreateAutomationId puts before every automation id made in this class.
        /// </summary>
        private string name = "CustomStampDialog";
        /// <summary>
        /// Shared by the close and apply buttons: transparent, borderless, 4 units of padding and
        /// 0.6 opacity. Values set directly on a button, such as the apply button's own Opacity and
        /// Padding, take precedence over these setters.
        /// </summary>
        private Style buttonIconStyle = new Style(typeof(Button))
        {
            Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = OpacityProperty, Value = 0.6 },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(4) },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                },
            Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        // While a button is held down, this trigger replaces its transparent
                        // background with a faint translucent tint, and it reverts when IsPressed
                        // goes false.
                        Property = Button.IsPressedProperty,
                        Value = true,
                        Setters = { new Setter { Property = BackgroundColorProperty, Value = Color.FromArgb("#14000000") } },
                        
                    }
                }
        };

        /// <summary>
        /// Root container that the constructor assigns to Content, so InitializeComponent must run
        /// before that assignment.
        /// </summary>
        private Border border;
        private Grid grid;
        private Grid createStampGrid;
        private Label createStampLabel;
        private MaterialIconButton closeButton;
        private Border stackLayoutBorder;
        /// <summary>
        /// Holds the preview border. OnEntryTextChanged gives it the same width request as the
        /// preview border, so both follow the measured text.
        /// </summary>
        private StackLayout stackLayout;
        /// <summary>
        /// Preview frame whose stroke and background follow the chosen color. Its width follows the
        /// text, and it is passed to CustomStampCreated on Apply.
        /// </summary>
        private Border labelBorder;
        /// <summary>
        /// Preview text. It shows the entered text, or "Error" when the entry is empty or
        /// whitespace. MeasureTextWidth also writes to it.
        /// </summary>
        private Label label;
        private Core.SfTextInputLayout inputLayout;
        /// <summary>
        /// Text entry limited to 24 characters. Its TextChanged drives the preview, and clearing it
        /// in InitializeDialog raises that event again.
        /// </summary>
        private CustomizedEntry customEntry;
        /// <summary>
        /// Two rows by seven star columns of swatches. The highlight ring becomes an extra child
        /// while a color is selected.
        /// </summary>
        private Grid stampColorGrid;
        private Grid createButtonGrid;
        private MaterialIconButton createButton;
        /// <summary>
        /// Backing store for IsAddedInView. Nothing else in this class reads or writes it.
        /// </summary>
        private bool isAddedInView;
        #endregion

        #endregion
        
        #region Internal Properties
        
        /// <summary>
        /// Set and read by callers outside this class. The dialog's own logic does not depend on
        /// it.
        /// </summary>
        internal bool IsAddedInView { get => isAddedInView; set => isAddedInView = value; }
        #endregion

        #region Internal Events
        /// <summary>
        /// Raised by OnApplyClicked with the live preview border and label. The dialog neither
        /// hides nor resets itself when raising it, so subscribers decide what happens next.
        /// </summary>
        internal event EventHandler<CustomStampEventArgs>? CustomStampCreated;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStampDialog"/> class.
        /// </summary>
        /// <param name="pdfviewer">The PdfViewer.</param>
        internal CustomStampDialog(SfPdfViewer pdfviewer)
        {
            // Theme resources are wired before the tree is built. InitializeComponent copies the
            // color property values into the controls at build time, so they must be current by
            // then.
            ApplyDynamicStyles();
            // Stored before InitializeComponent, although the build itself does not use the
            // viewer. Only the close handler reads it.
            pdfViewer = pdfviewer;
            InitializeComponent();
            // border is only assigned inside InitializeComponent, so this must follow that call.
            this.Content = border;
            // Visibility and parent changes from here on drive both the entry focus and the reset
            // in InitializeDialog.
            this.PropertyChanged += StampDialogPropertyChanged;

        }

        #endregion
        
        #region InternalACTION
        /// <summary>
        /// Creates every control and stacks them in five auto-height rows: header, preview, entry,
        /// palette, apply button, inside a 376 by 462 rounded border. Palette swatches fill left to
        /// right, and the column counter wraps to the next row at 7. The eighth color (index 7)
        /// therefore lands at row 1, column 0, and the fourteen colors fill both rows exactly. Each
        /// swatch gets its own tap recognizer wired to ColorHighlightButton_Clicked. Theme colors
        /// are read once here as plain values, and nothing in this class pushes later property
        /// changes into the controls.
        /// </summary>
        internal void InitializeComponent()
        {
            border = new Border()
            {
                BackgroundColor = CustomStampDialogBackgroundColor,
                Stroke = Color.FromArgb("#33000000"),
                StrokeThickness = 1,
                StrokeShape= new RoundRectangle()
                {
                    CornerRadius=20
                },
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center,
                HeightRequest=462,
                WidthRequest=376,
            };

            grid = new Grid()
            {
                BackgroundColor = CustomStampDialogBackgroundColor,
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            createStampGrid = new Grid()
            {
                BackgroundColor = CustomStampDialogCreateStampGridBackgroundColor,
                Margin=new Thickness(20,20,20,15),
            };

            createStampGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            createStampGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            createStampLabel = new Label()
            {
                Text = SfPdfViewerResources.GetLocalizedString("CreateStamps"),
                HeightRequest=32,
                FontAutoScalingEnabled = false,
                TextColor = CustomStampDialogCreateStampLabelTextColor,
                HorizontalOptions =LayoutOptions.Start,
                FontSize=24,
                WidthRequest=294,
                LineBreakMode=LineBreakMode.TailTruncation,
            };
            
            closeButton = new MaterialIconButton
            {
                Text = "\ue70b",
                NormalTextColor = CustomStampDialogCloseButtonTextColor,
                NormalBackgroundColor = CustomStampDialogCloseButtonNormalBackgroundColor,
                NormalBorderColor = CustomStampDialogCloseButtonNormalBorderColor,
                HoverTextColor = CustomStampDialogCloseButtonHoverTextColor,
                HoverBackgroundColor = CustomStampDialogCloseButtonHoverBackgroundColor,
                HoverBorderColor = CustomStampDialogCloseButtonHoverBorderColor,
                PressedBackgroundColor = CustomStampDialogCloseButtonPressedBackgroundColor,
                PressedBorderColor = CustomStampDialogCloseButtonPressedBorderColor,
                PressedTextColor = CustomStampDialogCloseButtonPressedTextColor,
                DisabledBackgroundColor = CustomStampDialogCloseButtonDisabledBackgroundColor,
                DisabledTextColor = CustomStampDialogCloseButtonDisabledTextColor,
                DisabledBorderColor = CustomStampDialogCloseButtonDisabledBorderColor,
                FontSize = 24,
                FontAutoScalingEnabled = false,
                FontFamily = "MauiMaterialAssets",
                Style = buttonIconStyle,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(4),
                AutomationId = CreateAutomationId("CloseButtonIcon"),
            };
            closeButton.Clicked += OnCloseClicked;

            Grid.SetColumn(createStampLabel, 0);
            Grid.SetColumn(closeButton, 1);

            createStampGrid.Children.Add(createStampLabel);
            createStampGrid.Children.Add(closeButton);

            stackLayoutBorder = new Border()
            {
                WidthRequest=328,
                HeightRequest=134,
                Stroke=CustomStampStackLayoutBorderColor,
                StrokeShape=new RoundRectangle
                {
                    CornerRadius = 8
                },
                StrokeThickness=1,
            };

            stackLayout = new StackLayout()
            {
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center,
            };


            labelBorder = new Border()
            {
                Stroke = Color.FromArgb("#A007A3"),
                BackgroundColor = Color.FromArgb("#FADFFB"),
                HeightRequest = 50,
                WidthRequest = 80,
                StrokeShape = new RoundRectangle()
                {
                    CornerRadius = 4
                },
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                StrokeThickness = 1,
            };

             label = new Label()
            {
                Text = "Error",
                CharacterSpacing = 0.1,
                FontSize = 28,
                FontAutoScalingEnabled = false,
                TextColor = Color.FromArgb("#A007A3"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
            };
            labelBorder.Content = label;
            stackLayout.Children.Add(labelBorder);
            stackLayoutBorder.Content = stackLayout;

            inputLayout = new Core.SfTextInputLayout()
            {
                ContainerBackground = Colors.Transparent,
                Margin = new Thickness(0, 16, 0, 0),
                HeightRequest = 40,
                WidthRequest = 328,
                ShowHint = false,
                InputViewPadding = new Thickness(0, 0, 0, 0),
                ReserveSpaceForAssistiveLabels = false,
            };
            var commonStatesGroup = new VisualStateGroup
            {
                Name = "CommonStates",
                States =
                {
                    new VisualState
                    {
                        Name = "Normal",
                        Setters = { new Setter { Property = Border.StrokeProperty, Value = CustomStampInputLayoutBorderNormalStateColor }, },
                    },
                    new VisualState
                    {
                        Name = "Focused",
                        Setters = { new Setter { Property = Border.StrokeProperty, Value = CustomStampInputLayoutBorderFocusedStateColor } },
                    }
                }
            };

            VisualStateManager.SetVisualStateGroups(inputLayout, new VisualStateGroupList { commonStatesGroup });

            customEntry = new CustomizedEntry
            {
                Background = Colors.Transparent,
                TextColor = CustomStampDialogTextColor,
                Placeholder = SfPdfViewerResources.GetLocalizedString("Enter"),
                FontAutoScalingEnabled = false,
                PlaceholderColor = CustomStampDialogPlaceholderColor,
                VerticalTextAlignment = TextAlignment.Center,
                ClearButtonVisibility=ClearButtonVisibility.Never,
                AutomationId = CreateAutomationId("Entry"),
                MaxLength = 24,
            };
            customEntry.TextChanged += OnEntryTextChanged;
            customEntry.Focused += CustomEntry_Focused;

            inputLayout.Content = customEntry;

            stampColorGrid = new Grid()
            {
                Margin = new Thickness(16, 12, 15, 0),
            };

            for (int i = 0; i < 2; i++)
            {
                stampColorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            for (int i = 0; i < 7; i++)
            {
                stampColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            int rowIndex = 0;
            int colIndex = 0;

            string[] colors = new string[]
                    {
                "#C10000", "#089405", "#A29C06", "#A007A3", "#07549A","#2E01B0",
                "#986504", "#15686A", "#3D3D3D", "#6C0B6E", "#800404", "#546B08",
                "#613E09", "#33076C",
                    };

            foreach (string color in colors)
            {
                Ellipse colorButton = new Ellipse
                {
                    Fill = Color.FromArgb(color),
                    Margin = new Thickness(4),
                    HeightRequest = 40,
                    WidthRequest = 40,
                    AutomationId = CreateAutomationId("Color" + color),
                };

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                colorButton.GestureRecognizers.Add(tapGestureRecognizer);
                tapGestureRecognizer.Tapped += ColorHighlightButton_Clicked;
                Grid.SetRow(colorButton, rowIndex);
                Grid.SetColumn(colorButton, colIndex);

                stampColorGrid.Children.Add(colorButton);

                colIndex++;
                if (colIndex == 7)
                {
                    colIndex = 0;
                    rowIndex++;
                }
            }
            createButtonGrid = new Grid()
            {
                Margin = new Thickness(0, 20, 24, 0),
            };

            createButton = new MaterialIconButton
            {
                Text = SfPdfViewerResources.GetLocalizedString("Apply"),
                TextColor = CustomStampApplyButtonTextColor,
                NormalTextColor = CustomStampApplyButtonTextColor,
                NormalBackgroundColor = CustomStampDialogApplyButtonNormalBackgroundColor,
                NormalBorderColor = CustomStampDialogApplyButtonNormalBorderColor,
                HoverBackgroundColor = CustomStampDialogApplyButtonHoverBackgroundColor,
                HoverBorderColor = CustomStampDialogApplyButtonHoverBorderColor,
                HoverTextColor = CustomStampDialogApplyButtonHoverTextColor,
                PressedTextColor = CustomStampDialogApplyButtonPressedTextColor,
                PressedBackgroundColor = CustomStampDialogApplyButtonPressedBackgroundColor,
                PressedBorderColor = CustomStampDialogApplyButtonPressedBorderColor,
                DisabledBackgroundColor = CustomStampDialogApplyButtonDisabledBackgroundColor,
                DisabledBorderColor = CustomStampDialogApplyButtonDisabledBorderColor,
                DisabledTextColor = CustomStampDialogApplyButtonDisabledTextColor,
                FontSize = 14,
                FontAutoScalingEnabled = false,
                FontFamily = "Roboto",
                Style = buttonIconStyle,
                Opacity = 4,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = 20,
                WidthRequest = 84,
                HeightRequest = 40,
                IsEnabled = true,
                AutomationId = CreateAutomationId("ApplyButton"),
                LineBreakMode=LineBreakMode.TailTruncation
            };

            createButton.Clicked += OnApplyClicked;

            createButtonGrid.Children.Add(createButton);

            grid.Add(createStampGrid, 0, 0);
            grid.Add(stackLayoutBorder, 0, 1);
            grid.Add(inputLayout, 0, 2);
            grid.Add(stampColorGrid, 0, 3);
            grid.Add(createButtonGrid, 0, 4);

            border.Content = grid;
        }
        
        #endregion

        #region Private void
        /// <summary>
        /// Fires for any property change on the dialog but acts only on IsVisible and Parent. async
        /// void lets it await the delay without blocking the change notification.
        /// </summary>
        private async void StampDialogPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Parent is included so that a dialog already visible when it is attached to a parent
            // still gets focus. A Parent change while hidden falls through both branches and does
            // nothing.
            if ((e.PropertyName == nameof(IsVisible) || e.PropertyName == nameof(Parent)) && this.IsVisible)
            {
                // Focus is requested 250 ms after the change rather than inside it. The dialog may
                // have been hidden again by then, and the entry is still focused.
                await Task.Delay(250);
                customEntry?.Focus();
            }
            else if (e.PropertyName == nameof(IsVisible) && !this.IsVisible)
            {
                // Each hide, including the one in OnCloseClicked, returns the dialog to its
                // starting state for the next time it opens.
                InitializeDialog();
            }
        }
        /// <summary>
        /// Restores the preview, entry and palette to their initial look. It runs from the hide
        /// branch above, and outside callers can also run it because it is internal.
        /// </summary>
        internal void InitializeDialog()
        {
            // Detaching the ring sets its Parent to null, which lets ColorHighlightButton_Clicked
            // add it back on the next tap. Before the first tap the field is null, and removing
            // null simply finds nothing.
            stampColorGrid?.Children?.Remove(selectedColorButtonHighlight);
            // The restyle runs only when the label text does not contain "Error" anywhere. If the
            // text is "Error" or includes it, for example "No Errors", this whole block, including
            // clearing the entry, is skipped.
            if (labelBorder != null && label != null && customEntry != null && !label.Text.Contains("Error"))
            {
                // These assignments repeat the initial values from InitializeComponent. They undo
                // the color styling that ColorHighlightButton_Clicked applied to the label and
                // border.
                label.Text = "Error";
                label.FontSize = 28;
                label.FontAutoScalingEnabled = false;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.Fill;
                label.VerticalOptions = LayoutOptions.Fill;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.FontAttributes = FontAttributes.Bold;
                label.TextColor = Color.FromArgb("#A007A3");
                label.CharacterSpacing = 0.1;
                labelBorder.Stroke = Color.FromArgb("#A007A3");
                labelBorder.BackgroundColor = Color.FromArgb("#FADFFB");
                // The 80 set here can be overwritten right away. Clearing a non-empty entry below
                // raises TextChanged, and OnEntryTextChanged then sets the width to the measured
                // "Error" width plus 30.
                labelBorder.WidthRequest = 80;
                labelBorder.HeightRequest = 50;
                // A fresh shape is assigned, so the reset does not depend on the state of the
                // shape object the border held before.
                labelBorder.StrokeShape = new RoundRectangle { CornerRadius = 4 };
                labelBorder.HorizontalOptions = LayoutOptions.Fill;
                labelBorder.VerticalOptions = LayoutOptions.Fill;
                labelBorder.StrokeThickness = 1;
                // When the entry held text, this raises OnEntryTextChanged with an empty value,
                // which rewrites the label as "Error" and re-measures the preview width.
                customEntry.Text = "";
            }
            // Only the size of the previous swatch is restored here. The field keeps pointing at
            // it, so the next tap resizes that swatch again, which has no visible effect.
            if (preButton != null)
            {
                preButton.HeightRequest = 40;
                preButton.WidthRequest = 40;
            }
        }
        /// <summary>
        /// Joins the prefix and the view name and strips every space. For example, "Color" +
        /// "#C10000" gives "CustomStampDialogColor#C10000", and a view name of "Apply Button" gives
        /// "CustomStampDialogApplyButton".
        /// </summary>
        private string CreateAutomationId(string viewName)
        {
            return (name +viewName).Replace(" ", "");
        }
        /// <summary>
        /// Passes the entry's focus gain to ShowKeyboard and its focus loss to HideKeyboard, based
        /// on FocusEventArgs.IsFocused.
        /// </summary>
        private void CustomEntry_Focused(object? sender, FocusEventArgs e)
        {
            if (e.IsFocused)
                ShowKeyboard();
            else
                HideKeyboard();
        }
        public void ShowKeyboard()
        {
        }
        public void HideKeyboard()
        {
        }
        /// <summary>
        /// Mirrors the entry into the preview and resizes the frame to fit. If the label, border or
        /// stack layout is null, the event is ignored.
        /// </summary>
        private void OnEntryTextChanged(object? sender, TextChangedEventArgs? e)
        {
            if (label != null && labelBorder != null &&stackLayout != null)
            {
                // Covers a null args object, null text, an empty string and whitespace-only text.
                // A value like "   " therefore previews as "Error" rather than as blank space.
                if (string.IsNullOrWhiteSpace(e?.NewTextValue))
                {
                    label.Text = "Error";
                }
                else
                {
                    // Only reached when e is non-null, because e being null makes the condition
                    // above true.
                    label.Text = e.NewTextValue;
                }
                // Measures using the label's current font size, so the 28 set in
                // InitializeComponent or InitializeDialog determines the width.
                double newWidth = MeasureTextWidth(label.Text, label.FontSize);
                // Adds a fixed 30 units to the measured text width, so text measuring 120 wide
                // gives a 150 wide preview frame and stack layout.
                var width = newWidth + 30;
                labelBorder.WidthRequest=width;
                stackLayout.WidthRequest=width;
            }
        }
        /// <summary>
        /// Returns the unconstrained natural width of the text by measuring the real preview label.
        /// This overwrites the label's Text and FontSize with the arguments, and it returns 0 when
        /// the label is null.
        /// </summary>
        private double MeasureTextWidth(string text, double fontSize)
        {
            if (label != null)
            {
                label.Text = text;
                label.FontSize = fontSize;

                // Infinite width and height constraints stop the label from wrapping or
                // truncating, so the width reported is that of the whole string on one line.
                var size = label.Measure(double.PositiveInfinity, double.PositiveInfinity);

                return size.Width;
            }

            return 0;
        }
        /// <summary>
        /// Closes without creating a stamp. The steps run in order: clear the annotation mode, drop
        /// entry focus, notify the viewer, then hide.
        /// </summary>
        private void OnCloseClicked(object? sender, EventArgs e)
        {
            pdfViewer.AnnotationMode = AnnotationMode.None;
            customEntry?.Unfocus();
            pdfViewer?.OnCustomStampModalViewDisappearing(EventArgs.Empty);
            // Hiding is last. The resulting IsVisible change triggers InitializeDialog through
            // StampDialogPropertyChanged, so the preview resets after the viewer has been
            // notified.
            IsVisible = false;
        }
        /// <summary>
        /// Drops entry focus, then raises CustomStampCreated with the preview border and label as
        /// they currently look. Nothing is raised when there are no subscribers.
        /// </summary>
        private void OnApplyClicked(object? sender, EventArgs e)
        {
            customEntry?.Unfocus();
            // The arguments wrap the live preview controls, so later edits to the dialog also act
            // on these same objects.
            var StampEvents = new CustomStampEventArgs(labelBorder,label);
            CustomStampCreated?.Invoke(this, StampEvents);
        }
        /// <summary>
        /// Selects a swatch. It restores the previous swatch, shrinks the tapped one to 32 inside a
        /// 40 by 40 ring placed in the same grid cell, and recolors the preview. Tapping the same
        /// swatch twice restores it and then shrinks it again, so it stays selected.
        /// </summary>
        private void ColorHighlightButton_Clicked(object? sender, EventArgs e)
        {
            //initial stage for selected color
            if (preButton != null)
            {
                preButton.HeightRequest = 40;
                preButton.WidthRequest = 40;
            }
            // sender is the Ellipse that owns the tap recognizer. It is remembered so the next tap
            // or InitializeDialog can restore its size.
            preButton = sender as Ellipse;
            // The ring is built only once. Its stroke therefore uses the highlight color value
            // current at the first tap, and later theme changes do not reach it.
            if (selectedColorButtonHighlight == null)
            {
                selectedColorButtonHighlight = new Ellipse
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Stroke = CustomStampSelectedColorButtonHighlightColor,
                    StrokeThickness = 2
                };
            }

            var colorButton = sender as Ellipse;
            if (colorButton != null && labelBorder != null &&label != null)
            {
                colorButton.HeightRequest = 32;
                colorButton.WidthRequest = 32;
                // Centering keeps the 32 unit swatch in the middle of its cell, so the 40 unit
                // ring in the same cell surrounds it evenly.
                colorButton.HorizontalOptions = LayoutOptions.Center;
                colorButton.VerticalOptions = LayoutOptions.Center;

                // Reads the swatch's cell so the ring can be placed in the same row and column,
                // for example row 1, column 0 for the eighth color.
                int columnIndex = Grid.GetColumn(colorButton);
                int rowIndex = Grid.GetRow(colorButton);
                Grid.SetColumn(selectedColorButtonHighlight, columnIndex);
                Grid.SetRow(selectedColorButtonHighlight, rowIndex);
                // The border stroke takes the swatch's brush as it is, with no extraction needed.
                labelBorder.Stroke = colorButton?.Fill;
                // Swatch fills were assigned a Color, which MAUI stores as a SolidColorBrush, so
                // this extraction succeeds for palette swatches. The text color and background are
                // only set when it does.
                var color = (colorButton?.Fill as SolidColorBrush)?.Color;
                if (color != null)
                {
                    // A factor of 0.85 moves each channel 85% of the way toward white. For
                    // example, a channel of 0.4 becomes (1 - 0.4) * 0.85 + 0.4 = 0.91, giving a
                    // pale tint of the stamp color.
                    labelBorder.BackgroundColor = GetLightenColor(color,0.85f);
                    label.TextColor = color;
                }
            }
            // A null Parent means the ring is either new or was removed by InitializeDialog. The
            // check stops it being added twice, and adding it after the swatches draws it above
            // them.
            if (selectedColorButtonHighlight.Parent == null && stampColorGrid!=null)
            {
                stampColorGrid.Children.Add(selectedColorButtonHighlight);
            }
        }
        /// <summary>
        /// Clamps the factor to the range -1 to 1. A negative factor darkens by scaling each
        /// channel by 1 + factor, so -0.25 multiplies each by 0.75. A positive factor blends toward
        /// white with c + (1 - c) * factor, so 1 gives white, 0 leaves the color unchanged and -1
        /// gives black. Alpha is kept as it was.
        /// </summary>
        internal Color GetLightenColor(Color color, float lighteningFactor)
        {
            float red = (float)color.Red;
            float green = (float)color.Green;
            float blue = (float)color.Blue;

            // Clamping keeps every result channel within 0 to 1. Without it, a factor of 2 on a
            // channel of 0.5 would give 1.5.
            if (lighteningFactor < -1)
                lighteningFactor = -1;
            else if (lighteningFactor > 1)
                lighteningFactor = 1;

            if (lighteningFactor < 0)
            {
                // Converts the darkening amount into a multiplier: -0.3 becomes 0.7, so a channel
                // of 0.5 becomes 0.35.
                lighteningFactor = 1 + lighteningFactor;
                red *= lighteningFactor;
                green *= lighteningFactor;
                blue *= lighteningFactor;
            }
            else
            {
                // Linear blend toward 1. The gap to white shrinks by the factor, so a factor of
                // 0.5 on a channel of 0.2 gives 0.6.
                red = (1 - red) * lighteningFactor + red;
                green = (1 - green) * lighteningFactor + green;
                blue = (1 - blue) * lighteningFactor + blue;
            }

            return Color.FromRgba((float)red, (float)green, (float)blue, color.Alpha);
        }
        #endregion

        #region Dependency properties

        /// <summary>
        /// Each color property below wraps a bindable property through GetValue and SetValue.
        /// InitializeComponent reads them once to style the controls it creates.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogBackgroundColorProperty); }
            set { SetValue(CustomStampDialogBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Applied to the header grid. It shares a theme resource key with the dialog background,
        /// so by default the header matches the dialog body.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogCreateStampGridBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCreateStampGridBackgroundColorProperty); }
            set { SetValue(CustomStampDialogCreateStampGridBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Used as the entry's text color when the entry is created.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogTextColorProperty); }
            set { SetValue(CustomStampDialogTextColorProperty, value); }
        }

        /// <summary>
        /// Used as the entry's placeholder color when the entry is created.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogPlaceholderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogPlaceholderColorProperty); }
            set { SetValue(CustomStampDialogPlaceholderColorProperty, value); }
        }

        /// <summary>
        /// Stroke of the fixed 328 by 134 frame around the preview area.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampStackLayoutBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampStackLayoutBorderColorProperty); }
            set { SetValue(CustomStampStackLayoutBorderColorProperty, value); }
        }

        /// <summary>
        /// Text color of the localized title label in the header row.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogCreateStampLabelTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCreateStampLabelTextColorProperty); }
            set { SetValue(CustomStampDialogCreateStampLabelTextColorProperty, value); }
        }

        /// <summary>
        /// Normal glyph color of the close button. The hover, pressed and disabled states have
        /// their own properties further down.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonTextColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Assigned to both TextColor and NormalTextColor of the apply button.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampApplyButtonTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampApplyButtonTextColorProperty); }
            set { SetValue(CustomStampApplyButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Only the first color tap reads it, when the shared ring is created.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampSelectedColorButtonHighlightColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampSelectedColorButtonHighlightColorProperty); }
            set { SetValue(CustomStampSelectedColorButtonHighlightColorProperty, value); }
        }

        /// <summary>
        /// Stroke that the input layout's "Normal" visual state applies.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampInputLayoutBorderNormalStateColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampInputLayoutBorderNormalStateColorProperty); }
            set { SetValue(CustomStampInputLayoutBorderNormalStateColorProperty, value); }
        }

        /// <summary>
        /// Stroke that the input layout's "Focused" visual state applies while the entry has focus.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampInputLayoutBorderFocusedStateColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampInputLayoutBorderFocusedStateColorProperty); }
            set { SetValue(CustomStampInputLayoutBorderFocusedStateColorProperty, value); }
        }
        /// <summary>
        /// The properties from here to the close button group set the apply button's colors for the
        /// normal, hover, pressed and disabled states.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonNormalBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonNormalBackgroundColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonNormalBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonNormalBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonNormalBorderColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonNormalBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonHoverBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonHoverBackgroundColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonHoverBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonHoverTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonHoverTextColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonHoverTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonHoverBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonHoverBorderColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonHoverBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonPressedBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonPressedBackgroundColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonPressedBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonPressedTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonPressedTextColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonPressedTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonPressedBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonPressedBorderColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonPressedBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonDisabledBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonDisabledBackgroundColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonDisabledBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonDisabledTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonDisabledTextColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonDisabledTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogApplyButtonDisabledBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogApplyButtonDisabledBorderColorProperty); }
            set { SetValue(CustomStampDialogApplyButtonDisabledBorderColorProperty, value); }
        }

        /// <summary>
        /// The properties from here to the end of the group set the close button's colors for each
        /// state, matching the apply button group above.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonNormalBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonNormalBackgroundColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonNormalBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonNormalBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonNormalBorderColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonNormalBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonHoverBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonHoverBackgroundColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonHoverBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonHoverTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonHoverTextColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonHoverTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonHoverBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonHoverBorderColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonHoverBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonPressedBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonPressedBackgroundColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonPressedBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonPressedTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonPressedTextColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonPressedTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonPressedBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonPressedBorderColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonPressedBorderColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonDisabledBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonDisabledBackgroundColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonDisabledBackgroundColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonDisabledTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonDisabledTextColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonDisabledTextColorProperty, value); }
        }

        internal Microsoft.Maui.Graphics.Color CustomStampDialogCloseButtonDisabledBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CustomStampDialogCloseButtonDisabledBorderColorProperty); }
            set { SetValue(CustomStampDialogCloseButtonDisabledBorderColorProperty, value); }
        }

        // BindableProperty
        private readonly static BindableProperty CustomStampDialogBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#EEE8F4"),
                BindingMode.OneWay);

        /// <summary>
        /// Its default equals the dialog background default, and OnControlThemeChanged binds it to
        /// the same resource key.
        /// </summary>
        private readonly static BindableProperty CustomStampDialogCreateStampGridBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCreateStampGridBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#EEE8F4"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#49454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCreateStampLabelTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCreateStampLabelTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#49454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampApplyButtonTextColorProperty =
            BindableProperty.Create(
                "CustomStampDialogApplyButtonTextColor",
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampStackLayoutBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampStackLayoutBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#CAC4D0"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogPlaceholderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogPlaceholderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#49454F"),
                BindingMode.OneWay);

        /// <summary>
        /// Black until a theme resource replaces it.
        /// </summary>
        private readonly static BindableProperty CustomStampSelectedColorButtonHighlightColorProperty =
            BindableProperty.Create(
                nameof(CustomStampSelectedColorButtonHighlightColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Colors.Black,
                BindingMode.OneWay);

        /// <summary>
        /// Both visual state colors are read into their setters at build time, so later theme
        /// changes do not reach the setters already created.
        /// </summary>
        private readonly static BindableProperty CustomStampInputLayoutBorderNormalStateColorProperty =
            BindableProperty.Create(
                nameof(CustomStampInputLayoutBorderNormalStateColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#79747E"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampInputLayoutBorderFocusedStateColorProperty =
            BindableProperty.Create(
                nameof(CustomStampInputLayoutBorderFocusedStateColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"),
                BindingMode.OneWay);

        /// <summary>
        /// The normal and disabled fills and borders of the apply button default to fully
        /// transparent, so only its text shows in those states.
        /// </summary>
        private readonly static BindableProperty CustomStampDialogApplyButtonNormalBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonNormalBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonNormalBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonNormalBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonHoverBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonHoverBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1449454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonHoverTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonHoverTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonHoverBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonHoverBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1449454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonPressedBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonPressedBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#261C1B1E"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonPressedTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonPressedTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonPressedBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonPressedBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#001C1B1E"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonDisabledBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonDisabledBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonDisabledTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonDisabledTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#611C1B1F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogApplyButtonDisabledBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogApplyButtonDisabledBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonNormalBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonNormalBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonNormalBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonNormalBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonHoverBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonHoverBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1449454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonHoverTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonHoverTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonHoverBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonHoverBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#1449454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonPressedBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonPressedBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#261C1B1E"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonPressedTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonPressedTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#49454F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonPressedBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonPressedBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#001C1B1E"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonDisabledBackgroundColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonDisabledBackgroundColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonDisabledTextColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonDisabledTextColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#611C1B1F"),
                BindingMode.OneWay);

        private readonly static BindableProperty CustomStampDialogCloseButtonDisabledBorderColorProperty =
            BindableProperty.Create(
                nameof(CustomStampDialogCloseButtonDisabledBorderColor),
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(CustomStampDialog),
                Microsoft.Maui.Graphics.Color.FromArgb("#00000000"),
                BindingMode.OneWay);
        #endregion

        #region ApplyDynamicStyles

        /// <summary>
        /// Registers this dialog with the theme system under the "SfPdfViewerTheme" key. The
        /// constructor calls it before InitializeComponent.
        /// </summary>
        void ApplyDynamicStyles()
        {
            // Wires this element to the "SfPdfViewerTheme" resources through the shared theme
            // helper.
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        //Dynamic resource binding
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Each SetDynamicResource call ties a bindable property to a resource key, so the
            // property follows that resource's current value instead of its default. The dialog
            // background and the header grid background share one key.
            SetDynamicResource(CustomStampDialogBackgroundColorProperty, "SfPdfViewerCustomStampDialogBackgroundColor");
            SetDynamicResource(CustomStampDialogCreateStampGridBackgroundColorProperty, "SfPdfViewerCustomStampDialogBackgroundColor");
            SetDynamicResource(CustomStampDialogTextColorProperty, "SfPdfViewerCustomStampDialogTextColor");
            SetDynamicResource(CustomStampApplyButtonTextColorProperty, "SfPdfViewerCustomStampDialogApplyButtonTextColor");
            SetDynamicResource(CustomStampDialogCreateStampLabelTextColorProperty, "SfPdfViewerCustomStampDialogCreateStampLabelTextColor");
            SetDynamicResource(CustomStampDialogCloseButtonTextColorProperty, "SfPdfViewerCustomStampDialogCloseButtonTextColor");
            SetDynamicResource(CustomStampStackLayoutBorderColorProperty, "SfPdfViewerCustomStampStackLayoutBorderColor");
            SetDynamicResource(CustomStampSelectedColorButtonHighlightColorProperty, "SfPdfViewerCustomStampSelectedColorButtonHighlightColor");
            SetDynamicResource(CustomStampInputLayoutBorderNormalStateColorProperty, "SfPdfViewerCustomStampInputLayoutBorderNormalStateColor");
            SetDynamicResource(CustomStampInputLayoutBorderFocusedStateColorProperty, "SfPdfViewerCustomStampInputLayoutBorderFocusedStateColor");
            SetDynamicResource(CustomStampDialogPlaceholderColorProperty, "SfPdfViewerCustomStampDialogPlaceholderColor");
            // The apply button's state colors are mapped one to one onto keys that follow the
            // property names.
            SetDynamicResource(CustomStampDialogApplyButtonNormalBackgroundColorProperty, 
                "SfPdfViewerCustomStampDialogApplyButtonNormalBackgroundColor");
            SetDynamicResource(CustomStampDialogApplyButtonNormalBorderColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonNormalBorderColor");
            SetDynamicResource(CustomStampDialogApplyButtonHoverBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonHoverBackgroundColor");
            SetDynamicResource(CustomStampDialogApplyButtonHoverTextColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonHoverTextColor");
            SetDynamicResource(CustomStampDialogApplyButtonHoverBorderColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonHoverBorderColor");
            SetDynamicResource(CustomStampDialogApplyButtonPressedBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonPressedBackgroundColor");
            SetDynamicResource(CustomStampDialogApplyButtonPressedTextColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonPressedTextColor");
            SetDynamicResource(CustomStampDialogApplyButtonPressedBorderColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonPressedBorderColor");
            SetDynamicResource(CustomStampDialogApplyButtonDisabledBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonDisabledBackgroundColor");
            SetDynamicResource(CustomStampDialogApplyButtonDisabledTextColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonDisabledTextColor");
            SetDynamicResource(CustomStampDialogApplyButtonDisabledBorderColorProperty,
                "SfPdfViewerCustomStampDialogApplyButtonDisabledBorderColor");
            // The close button's state colors are mapped the same way as the apply button's above.
            SetDynamicResource(CustomStampDialogCloseButtonNormalBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonNormalBackgroundColor");
            SetDynamicResource(CustomStampDialogCloseButtonNormalBorderColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonNormalBorderColor");
            SetDynamicResource(CustomStampDialogCloseButtonHoverBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonHoverBackgroundColor");
            SetDynamicResource(CustomStampDialogCloseButtonHoverTextColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonHoverTextColor");
            SetDynamicResource(CustomStampDialogCloseButtonHoverBorderColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonHoverBorderColor");
            SetDynamicResource(CustomStampDialogCloseButtonPressedBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonPressedBackgroundColor");
            SetDynamicResource(CustomStampDialogCloseButtonPressedTextColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonPressedTextColor");
            SetDynamicResource(CustomStampDialogCloseButtonPressedBorderColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonPressedBorderColor");
            SetDynamicResource(CustomStampDialogCloseButtonDisabledBackgroundColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonDisabledBackgroundColor");
            SetDynamicResource(CustomStampDialogCloseButtonDisabledTextColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonDisabledTextColor");
            SetDynamicResource(CustomStampDialogCloseButtonDisabledBorderColorProperty,
                "SfPdfViewerCustomStampDialogCloseButtonDisabledBorderColor");

        }

        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
