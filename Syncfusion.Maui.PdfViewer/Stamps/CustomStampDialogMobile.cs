/*
 * Implements the mobile dialog for making a custom stamp: a ContentView whose scrollable grid
 * holds a top bar with back and apply icon buttons above the stamp editing grid supplied by
 * CustomStampDialogLayout. Its colors live in bindable properties that OnControlThemeChanged ties
 * to theme resource keys, but the top bar copies them only once, when it is built in the
 * constructor. Apply raises CustomStampCreated with the layout's border and label. Back hides this
 * dialog and shows the viewer's stamp view dialog again. Watching its own IsVisible, the dialog
 * focuses the text entry when shown and resets the layout when hidden.
 */
using System;
using System.ComponentModel;
using System.IO;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Implements IThemeElement so the theme system can call OnControlThemeChanged and
    /// OnCommonThemeChanged on it.
    /// </summary>
    internal class CustomStampDialogMobile : ContentView, IThemeElement
    {
        #region Fields

        /// <summary>
        /// Identifies the <see cref="CustomStampDialogBackgroundColor"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampDialogBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampDialogBackgroundColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#FFFFFF"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampApplyButtonTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampApplyButtonTextColorProperty =
            BindableProperty.Create(nameof(CustomStampApplyButtonTextColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampBackButtonTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampBackButtonTextColorProperty =
            BindableProperty.Create(nameof(CustomStampBackButtonTextColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampDialogLayoutCustomEntryTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampDialogLayoutCustomEntryTextColorProperty =
            BindableProperty.Create(nameof(CustomStampDialogLayoutCustomEntryTextColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);


        /// <summary>
        /// Identifies the <see cref="CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty =
            BindableProperty.Create(nameof(CustomStampDialogLayoutSelectedColorButtonHighlightColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampApplyButtonNormalBackgroundColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampApplyButtonNormalBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampApplyButtonNormalBackgroundColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#00000000"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampApplyButtonPressedBackgroundColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampApplyButtonPressedBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampApplyButtonPressedBackgroundColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#1FCAC4D0"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampApplyPressedTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampApplyPressedTextColorProperty =
            BindableProperty.Create(nameof(CustomStampApplyPressedTextColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampBackButtonNormalBackgroundColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampBackButtonNormalBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampBackButtonNormalBackgroundColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#00000000"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampBackButtonPressedBackgroundColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampBackButtonPressedBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampBackButtonPressedBackgroundColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#1FCAC4D0"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomStampBackButtonPressedTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty CustomStampBackButtonPressedTextColorProperty =
            BindableProperty.Create(nameof(CustomStampBackButtonPressedTextColor), typeof(Color), typeof(CustomStampDialogMobile), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Pdfviewer control
        /// </summary>
        private SfPdfViewer? pdfViewer;

        /// <summary>
        /// Prefix for every automation id built by CreateAutomationId; the constructor sets it
        /// before BuildGrid creates the buttons that use it.
        /// </summary>
        private string name;
        #endregion
        #region Constructor

        /// <summary>
        /// The order matters: the layout must exist before BuildGrid, because BuildGrid calls
        /// BuildStampLayout on it. The PropertyChanged handler is attached last, so property
        /// changes made during construction do not start focusing or resetting.
        /// </summary>
        internal CustomStampDialogMobile(SfPdfViewer pdfviewer)
        {
            this.ApplyDynamicStyles();
            this.name = "CustomStampDialog";
            this.customStampDialogLayout = new CustomStampDialogLayout(this);
            // Sets the whole view's background directly; CustomStampDialogBackgroundColor is used
            // only for the top bar.
            this.Background = Microsoft.Maui.Graphics.Colors.White;
            this.pdfViewer = pdfviewer;
            this.BuildGrid();
            // From here on, every IsVisible change runs StampDialogPropertyChanged.
            this.PropertyChanged += this.StampDialogPropertyChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event arg containing information about the custom stamp created
        /// </summary>
        internal event EventHandler<CustomStampEventArgs>? CustomStampCreated;

        #endregion

        #region Properties
        /// <summary>
        /// Nothing in this class reads or changes this flag; its value comes entirely from callers.
        /// </summary>
        internal bool IsAddedInView { get; set; }

        /// <summary>
        /// Created once in the constructor and never replaced; it supplies the stamp grid, the text
        /// entry, and the border and label passed out in CustomStampEventArgs.
        /// </summary>
        internal CustomStampDialogLayout customStampDialogLayout { get; set; }

        /// <summary>
        /// Gets or sets the value for CustomStampDialogBackgroundColorProperty
        /// </summary>
        internal Color CustomStampDialogBackgroundColor
        {
            get { return (Color)GetValue(CustomStampDialogBackgroundColorProperty); }
            set { SetValue(CustomStampDialogBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampBackButtonTextColor
        /// </summary>
        internal Color CustomStampBackButtonTextColor
        {
            get { return (Color)GetValue(CustomStampBackButtonTextColorProperty); }
            set { SetValue(CustomStampBackButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampApplyButtonTextColor
        /// </summary>
        internal Color CustomStampApplyButtonTextColor
        {
            get { return (Color)GetValue(CustomStampApplyButtonTextColorProperty); }
            set { SetValue(CustomStampApplyButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampDialogLayoutCustomEntryTextColorProperty
        /// </summary>
        internal Color CustomStampDialogLayoutCustomEntryTextColor
        {
            get { return (Color)GetValue(CustomStampDialogLayoutCustomEntryTextColorProperty); }
            set { SetValue(CustomStampDialogLayoutCustomEntryTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty
        /// </summary>
        internal Color CustomStampDialogLayoutSelectedColorButtonHighlightColor
        {
            get { return (Color)GetValue(CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty); }
            set { SetValue(CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampApplyButtonNormalBackgroundColor
        /// </summary>
        internal Color CustomStampApplyButtonNormalBackgroundColor
        {
            get { return (Color)GetValue(CustomStampApplyButtonNormalBackgroundColorProperty); }
            set { SetValue(CustomStampApplyButtonNormalBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampApplyButtonPressedBackgroundColor
        /// </summary>
        internal Color CustomStampApplyButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(CustomStampApplyButtonPressedBackgroundColorProperty); }
            set { SetValue(CustomStampApplyButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampApplyPressedTextColor
        /// </summary>
        internal Color CustomStampApplyPressedTextColor
        {
            get { return (Color)GetValue(CustomStampApplyPressedTextColorProperty); }
            set { SetValue(CustomStampApplyPressedTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampBackButtonNormalBackgroundColor
        /// </summary>
        internal Color CustomStampBackButtonNormalBackgroundColor
        {
            get { return (Color)GetValue(CustomStampBackButtonNormalBackgroundColorProperty); }
            set { SetValue(CustomStampBackButtonNormalBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampBackButtonPressedBackgroundColor
        /// </summary>
        internal Color CustomStampBackButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(CustomStampBackButtonPressedBackgroundColorProperty); }
            set { SetValue(CustomStampBackButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for CustomStampBackButtonPressedTextColor
        /// </summary>
        internal Color CustomStampBackButtonPressedTextColor
        {
            get { return (Color)GetValue(CustomStampBackButtonPressedTextColorProperty); }
            set { SetValue(CustomStampBackButtonPressedTextColorProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles this view's own property changes. It acts only on IsVisible and ignores every
        /// other property name.
        /// </summary>
        async void StampDialogPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // When the dialog becomes visible, it waits 250 ms and then focuses the layout's text
            // entry. The handler is async void, so the wait does not block whoever set IsVisible.
            if (e!.PropertyName == "IsVisible" && this.IsVisible)
            {
                await Task.Delay(250);
                this.customStampDialogLayout?.CustomEntry?.Focus();
            }
            else if(e!.PropertyName == "IsVisible" && !this.IsVisible)
            {
                // Runs every time the dialog is hidden, including when BackButton_Clicked sets
                // IsVisible to false, so the layout's InitializeDialog is called on each close.
                this.customStampDialogLayout?.InitializeDialog();
            }
        }

        /// <summary>
        /// Stacks the top bar in row 0 and the stamp layout in row 1, both sized by content, then
        /// wraps them in a ScrollView that becomes the view's only content.
        /// </summary>
        void BuildGrid()
        {
            Grid contentView = new()
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto}
                }
            };
            Grid topBar = this.BuildTopBar();
            Grid.SetRow(topBar, 0);
            // Despite the variable name, this holds the grid returned by the layout's
            // BuildStampLayout.
            Grid signatureFieldHolder = customStampDialogLayout.BuildStampLayout();
            Grid.SetRow(signatureFieldHolder, 1);

            contentView.Children.Add(topBar);
            contentView.Children.Add(signatureFieldHolder);
            
            // Scrolls in both directions with no scroll bars shown, so the content can still be
            // reached when it is larger than the screen. The scroll view is centered horizontally.
            ScrollView scrollView = new()
            {
                Orientation = Microsoft.Maui.ScrollOrientation.Both,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never,
                Content = contentView,
            };

            this.Content = scrollView;
        }

        /// <summary>
        /// Builds a top bar 64 units high with five star-sized columns in the ratio 0.5 : 1 : 7 : 1
        /// : 0.5, which adds up to 10 stars. At a width of 400 the columns are 20, 40, 280, 40 and
        /// 20, so the back button sits in a 40-wide column at the left and the apply button in one
        /// at the right. The color properties are read as values at this moment, so changing them
        /// later does not recolor these buttons.
        /// </summary>
        Grid BuildTopBar()
        {
            Grid topBar = new()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 64 }
                },
                BackgroundColor = CustomStampDialogBackgroundColor
            };
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            topBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var backButton = new MaterialIconButton
            {
                FontSize = 20,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                NormalTextColor = CustomStampBackButtonTextColor,
                NormalBackgroundColor = CustomStampBackButtonNormalBackgroundColor,
                PressedBackgroundColor = CustomStampBackButtonPressedBackgroundColor,
                PressedTextColor = CustomStampBackButtonPressedTextColor,
                BorderColor = Colors.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Colors.Transparent,
                Text = "\ue72d",
                AutomationId = this.CreateAutomationId("BackButton"),
            };
            // The back button goes in column 1, the narrow column second from the left.
            backButton.Clicked += this.BackButton_Clicked;
            Grid.SetColumn(backButton, 1);

            var applyButton = new MaterialIconButton
            {
                FontSize = 20,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                NormalTextColor = CustomStampApplyButtonTextColor,
                NormalBackgroundColor = CustomStampApplyButtonNormalBackgroundColor,
                PressedBackgroundColor = CustomStampApplyButtonPressedBackgroundColor,
                PressedTextColor = CustomStampApplyPressedTextColor,
                BorderColor = Colors.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Colors.Transparent,
                Text = "\ue70c",
                AutomationId = this.CreateAutomationId("ApplyButton"),
            };
            // The apply button goes in column 3, the mirror of the back button's column.
            applyButton.Clicked += this.ApplyButton_Clicked;
            Grid.SetColumn(applyButton, 3);

            topBar.Children.Add(backButton);
            topBar.Children.Add(applyButton);

            return topBar;
        }

        /// <summary>
        /// Apply handler. It clears the viewer's annotation mode, unfocuses the entry, and raises
        /// CustomStampCreated with the layout's current border and label. The null-forgiving
        /// operators mean the layout and both of those views are expected to exist by the time the
        /// user taps. This handler does not hide the dialog or show the stamp view dialog.
        /// </summary>
        void ApplyButton_Clicked(object? sender, EventArgs e)
        {
            if (this.pdfViewer != null)
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
            this.customStampDialogLayout?.CustomEntry?.Unfocus();
            // Passes the layout's own Border and Label instances, not copies of their contents, so
            // subscribers receive the live views shown in the dialog.
            CustomStampEventArgs args = new (customStampDialogLayout!.CustomStampBorder!, customStampDialogLayout.CustomStampLabel!);
            this.CustomStampCreated?.Invoke(this, args);
        }

        /// <summary>
        /// Back handler. It clears the annotation mode, unfocuses the entry, and notifies the
        /// viewer through OnCustomStampModalViewDisappearing before hiding. Setting IsVisible to
        /// false then triggers StampDialogPropertyChanged, which resets the layout. Finally the
        /// viewer's StampViewDialogMobile is made visible again, if the viewer has one.
        /// </summary>
        void BackButton_Clicked(object? sender, EventArgs e)
        {
            if (this.pdfViewer != null)
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
            this.customStampDialogLayout?.CustomEntry?.Unfocus();
            this.pdfViewer?.OnCustomStampModalViewDisappearing(EventArgs.Empty);
            this.IsVisible = false;
            // Both checks are needed: pdfViewer is nullable, and the viewer may have no stamp view
            // dialog.
            if (this.pdfViewer != null && this.pdfViewer.StampViewDialogMobile != null)
                this.pdfViewer.StampViewDialogMobile.IsVisible = true;
        }

        /// <summary>
        /// Applies dynamic styles to the element using the specified theme key.
        /// </summary>
        void ApplyDynamicStyles()
        {
            // Registers this element with the theme system under the key "SfPdfViewerTheme". It is
            // called first in the constructor.
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Called when the control theme changes.
        /// </summary>
        /// <param name="oldTheme"></param>
        /// <param name="newTheme"></param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(CustomStampDialogBackgroundColorProperty, "SfPdfViewerCustomStampDialogBackgroundColor");
            this.SetDynamicResource(CustomStampBackButtonTextColorProperty, "SfPdfViewerCustomStampBackButtonTextColor");
            this.SetDynamicResource(CustomStampApplyButtonTextColorProperty, "SfPdfViewerCustomStampApplyButtonTextColor");
            this.SetDynamicResource(CustomStampDialogLayoutCustomEntryTextColorProperty, "SfPdfViewerCustomStampDialogTextColor");
            this.SetDynamicResource(CustomStampDialogLayoutSelectedColorButtonHighlightColorProperty, "SfPdfViewerCustomStampSelectedColorButtonHighlightColor");
            this.SetDynamicResource(CustomStampApplyButtonNormalBackgroundColorProperty, "SfPdfViewerCustomStampApplyButtonNormalBackgroundColor");
            this.SetDynamicResource(CustomStampApplyButtonPressedBackgroundColorProperty, "SfPdfViewerCustomStampApplyButtonPressedBackgroundColor");
            this.SetDynamicResource(CustomStampApplyPressedTextColorProperty, "SfPdfViewerCustomStampApplyPressedTextColor");
            this.SetDynamicResource(CustomStampBackButtonNormalBackgroundColorProperty, "SfPdfViewerCustomStampBackButtonNormalBackgroundColor");
            this.SetDynamicResource(CustomStampBackButtonPressedBackgroundColorProperty, "SfPdfViewerCustomStampBackButtonPressedBackgroundColor");
            this.SetDynamicResource(CustomStampBackButtonPressedTextColorProperty, "SfPdfViewerCustomStampBackButtonPressedTextColor");
        }

        /// <summary>
        /// Joins the name prefix and the view name, then removes all spaces. For example,
        /// "BackButton" gives "CustomStampDialogBackButton", and "Apply Button" would also give
        /// "CustomStampDialogApplyButton".
        /// </summary>
        string CreateAutomationId(string viewName)
        {
            return (this.name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// Handle Common theme changes during runtime
        /// </summary>
        /// <param name="oldTheme"></param>
        /// <param name="newTheme"></param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }

    /// <summary>
    /// A class representing the stamp image.
    /// </summary>
    internal class StampImage : Image
    {
        #region Properties
        /// <summary>
        /// Nothing in this class sets or reads this stream; its value comes entirely from code that
        /// uses StampImage.
        /// </summary>
        public Stream? ImageStream { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// The only setup is centering the image horizontally; all other layout options stay at the
        /// Image defaults.
        /// </summary>
        internal StampImage()
        {
            this.HorizontalOptions = LayoutOptions.Center;
        }

        #endregion
    }

    /// <summary>
    /// Carries the stamp's Border and, when given, its Label to handlers of CustomStampCreated.
    /// This dialog always uses the two-argument constructor.
    /// </summary>
    internal class CustomStampEventArgs : EventArgs
    {
        internal Microsoft.Maui.Controls.Border? StampView { get; set; }
        internal Microsoft.Maui.Controls.Label? CustomStampLabel { get; set; }
        /// <summary>
        /// Sets both views, which is the form ApplyButton_Clicked uses.
        /// </summary>
        internal CustomStampEventArgs(Microsoft.Maui.Controls.Border stampView, Microsoft.Maui.Controls.Label customStampLabel)
        {
            this.StampView = stampView;
            this.CustomStampLabel = customStampLabel;
        }
        /// <summary>
        /// Leaves CustomStampLabel null, so handlers that read the label must allow for its
        /// absence.
        /// </summary>
        internal CustomStampEventArgs(Microsoft.Maui.Controls.Border stampView)
        {
            this.StampView = stampView;
        }
    }
}
