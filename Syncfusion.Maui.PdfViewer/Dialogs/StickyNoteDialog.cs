#nullable disable

namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.Core;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents the dialog for the sticky note where text can be entered or edited.
    /// </summary>
    internal class StickyNoteDialog : ContentView
    {
        /// <summary>
        /// This is the prefix for every AutomationId the dialog creates; see CreateAutomationId.
        /// </summary>
        private string name;

        /// <summary>
        /// The background color of the dialog's top panel.
        /// </summary>
        private static readonly BindableProperty DialogAnnotationTextEditTopPanelBackgroundColorProperty = BindableProperty.Create("DialogTopPanelBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#FEFFCC"), BindingMode.TwoWay);

        /// <summary>
        /// The background color of the dialog's text edit area.
        /// </summary>
        private static readonly BindableProperty DialogAnnotationTextEditBackgroundColorProperty = BindableProperty.Create("DialogAnnotationTextEditBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#FEFFCC"), BindingMode.TwoWay);

        /// <summary>
        /// The dialog annotation text edit text color.
        /// </summary>
        private static readonly BindableProperty DialogAnnotationTextEditTextColorProperty = BindableProperty.Create("DialogAnnotationTextEditTextColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#000000"), BindingMode.TwoWay);

        /// <summary>
        /// The dialog annotation text edit place holder color.
        /// </summary>
        private static readonly BindableProperty DialogAnnotationTextEditPlaceHolderColorProperty = BindableProperty.Create("DialogAnnotationTextEditPlaceHolderColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The save button text color.
        /// </summary>
        private static readonly BindableProperty SaveButtonTextColorProperty = BindableProperty.Create("SaveButtonTextColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#000000"), BindingMode.TwoWay);

        /// <summary>
        /// The hover state text color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonHoverTextColorProperty = BindableProperty.Create("SaveButtonHoverTextColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgb(103, 80, 164), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state text color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonPressedTextColorProperty = BindableProperty.Create("SaveButtonPressedTextColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgb(103, 80, 164), BindingMode.TwoWay);

        /// <summary>
        /// The disabled state text color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonDisabledTextColorProperty = BindableProperty.Create("SaveButtonDisabledTextColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgb(103, 80, 164), BindingMode.TwoWay);

        /// <summary>
        /// The border color of the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonBorderColorProperty = BindableProperty.Create("SaveButtonBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonHoverBorderColorProperty = BindableProperty.Create("SaveButtonHoverBorder", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonPressedBorderColorProperty = BindableProperty.Create("SaveButtonPressedBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The disabled state border color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonDisabledBorderColorProperty = BindableProperty.Create("SaveButtonDisabledBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The border thickness of the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonBorderThicknessProperty = BindableProperty.Create("SaveButtonBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border thickness for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonHoverBorderThicknessProperty = BindableProperty.Create("SaveButtonHoverBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border thickness for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonPressedBorderThicknessProperty = BindableProperty.Create("SaveButtonPressedBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The disabled state border thickness for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonDisabledBorderThicknessProperty = BindableProperty.Create("SaveButtonDisabledBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The background color of the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonBackgroundColorProperty = BindableProperty.Create("SaveButtonBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state background color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonHoverBackgroundColorProperty = BindableProperty.Create("SaveButtonHoverBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 20), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state background color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonPressedBackgroundColorProperty = BindableProperty.Create("SaveButtonPressedBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 31), BindingMode.TwoWay);

        /// <summary>
        /// The disabled state background color for the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonDisabledBackgroundColorProperty = BindableProperty.Create("SaveButtonDisabledBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The font size of the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonFontSizeProperty = BindableProperty.Create("SaveButtonFontSize", typeof(double), typeof(StickyNoteDialog), 18.0, BindingMode.TwoWay);

        /// <summary>
        /// The corner radius of the save button.
        /// </summary>
        private static readonly BindableProperty SaveButtonCornerRadiusProperty = BindableProperty.Create("SaveButtonCornerRadius", typeof(double), typeof(StickyNoteDialog), 20.0, BindingMode.TwoWay);

        /// <summary>
        /// The normal state border color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonIconBorderColorProperty = BindableProperty.Create("CloseButtonIconBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonHoverIconBorderColorProperty = BindableProperty.Create("CloseButtonHoverIconBorder", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonPressedIconBorderColorProperty = BindableProperty.Create("CloseButtonPressedIconBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The normal state border thickness for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonIconBorderThicknessProperty = BindableProperty.Create("CloseButtonIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border thickness for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonHoverIconBorderThicknessProperty = BindableProperty.Create("CloseButtonHoverIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border thickness for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonPressedIconBorderThicknessProperty = BindableProperty.Create("CloseButtonPressedIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The normal state background color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonBackgroundColorProperty = BindableProperty.Create("CloseButtonBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state background color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonHoverBackgroundColorProperty = BindableProperty.Create("CloseButtonHoverBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 20), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state background color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonPressedBackgroundColorProperty = BindableProperty.Create("CloseButtonPressedBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 31), BindingMode.TwoWay);

        /// <summary>
        /// The font size of the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonFontSizeProperty = BindableProperty.Create("CloseButtonFontSize", typeof(double), typeof(StickyNoteDialog), 18.0, BindingMode.TwoWay);

        /// <summary>
        /// The normal state foreground color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonIconForegroundColorProperty = BindableProperty.Create("CloseButtonIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The hover state foreground color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonHoverIconForegroundColorProperty = BindableProperty.Create("CloseButtonHoverIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state foreground color for the close button.
        /// </summary>
        private static readonly BindableProperty CloseButtonPressedIconForegroundColorProperty = BindableProperty.Create("CloseButtonPressedIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The normal state border color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonIconBorderColorProperty = BindableProperty.Create("EditButtonIconBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonHoverIconBorderColorProperty = BindableProperty.Create("EditButtonHoverIconBorder", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonPressedIconBorderColorProperty = BindableProperty.Create("EditButtonPressedIconBorderColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The normal state border thickness for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonIconBorderThicknessProperty = BindableProperty.Create("EditButtonIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The hover state border thickness for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonHoverIconBorderThicknessProperty = BindableProperty.Create("EditButtonHoverIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The pressed state border thickness for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonPressedIconBorderThicknessProperty = BindableProperty.Create("EditButtonPressedIconBorderThickness", typeof(double), typeof(StickyNoteDialog), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The normal state background color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonBackgroundColorProperty = BindableProperty.Create("EditButtonBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Colors.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// The hover state background color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonHoverBackgroundColorProperty = BindableProperty.Create("EditButtonHoverBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 20), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state background color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonPressedBackgroundColorProperty = BindableProperty.Create("EditButtonPressedBackgroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromRgba(73, 69, 79, 31), BindingMode.TwoWay);

        /// <summary>
        /// The font size of the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonFontSizeProperty = BindableProperty.Create("EditButtonFontSize", typeof(double), typeof(StickyNoteDialog), 18.0, BindingMode.TwoWay);

        /// <summary>
        /// The normal state foreground color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonIconForegroundColorProperty = BindableProperty.Create("EditButtonIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The hover state foreground color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonHoverIconForegroundColorProperty = BindableProperty.Create("EditButtonHoverIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// The pressed state foreground color for the edit button.
        /// </summary>
        private static readonly BindableProperty EditButtonPressedIconForegroundColorProperty = BindableProperty.Create("EditButtonPressedIconForegroundColor", typeof(Color), typeof(StickyNoteDialog), Color.FromArgb("#49454F"), BindingMode.TwoWay);
        
        /// <summary>
        /// The sticky note text
        /// </summary>
        private string m_stickyNoteText = string.Empty;

        /// <summary>
        /// Backing store for StickNoteDateTime. The setter also copies the value to
        /// DateAndTimeLabel.
        /// </summary>
        private string stickNoteDateTime = string.Empty;

        /// <summary>
        /// Backing store for StickNoteAuthorName. The setter also copies the value to
        /// AuthorNameLabel.
        /// </summary>
        private string stickNoteAuthorName = string.Empty;

        /// <summary>
        /// Dialog background color
        /// </summary>
        private Color m_normalBackgroundColor = Color.FromArgb("#FEFFCC");

        /// <summary>
        /// Indicates the corner radius for the UI.
        /// </summary>
        private CornerRadius cornerRadius = new(8);

        /// <summary>
        /// Gets or sets the color of the top panel in the dialog.
        /// </summary>
        internal Color DialogAnnotationTextEditTopPanelBackgroundColor
        {
            get => (Color)GetValue(DialogAnnotationTextEditTopPanelBackgroundColorProperty);
            set => SetValue(DialogAnnotationTextEditTopPanelBackgroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the background color of the text edit area.
        /// </summary>
        internal Color DialogAnnotationTextEditBackgroundColor
        {
            get { return (Color)GetValue(DialogAnnotationTextEditBackgroundColorProperty); }
            set { SetValue(DialogAnnotationTextEditBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the main text of the dialog.
        /// </summary>
        internal Color DialogAnnotationTextEditTextColor
        {
            get => (Color)GetValue(DialogAnnotationTextEditTextColorProperty);
            set => SetValue(DialogAnnotationTextEditTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the placeholder text in the text box.
        /// </summary>
        internal Color DialogAnnotationTextEditPlaceHolderColor
        {
            get => (Color)GetValue(DialogAnnotationTextEditPlaceHolderColorProperty);
            set => SetValue(DialogAnnotationTextEditPlaceHolderColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of text for the save button.
        /// </summary>
        internal Color SaveButtonTextColor
        {
            get => (Color)GetValue(SaveButtonTextColorProperty);
            set => SetValue(SaveButtonTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the hover state text for the save button.
        /// </summary>
        internal Color SaveButtonHoverTextColor
        {
            get => (Color)GetValue(SaveButtonHoverTextColorProperty);
            set => SetValue(SaveButtonHoverTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the pressed state text for the save button.
        /// </summary>
        internal Color SaveButtonPressedTextColor
        {
            get => (Color)GetValue(SaveButtonPressedTextColorProperty);
            set => SetValue(SaveButtonPressedTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the disbaled state text for the save button.
        /// </summary>
        internal Color SaveButtonDisabledTextColor
        {
            get => (Color)GetValue(SaveButtonDisabledTextColorProperty);
            set => SetValue(SaveButtonDisabledTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the border color for the save button.
        /// </summary>
        internal Color SaveButtonBorderColor
        {
            get { return (Color)GetValue(SaveButtonBorderColorProperty); }
            set { SetValue(SaveButtonBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border color for the save button in its hover state.
        /// </summary>
        internal Color SaveButtonHoverBorderColor
        {
            get { return (Color)GetValue(SaveButtonHoverBorderColorProperty); }
            set { SetValue(SaveButtonHoverBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border color for the save button in its pressed state.
        /// </summary>
        internal Color SaveButtonPressedBorderColor
        {
            get { return (Color)GetValue(SaveButtonPressedBorderColorProperty); }
            set { SetValue(SaveButtonPressedBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border color for the save button in its disabled state.
        /// </summary>
        internal Color SaveButtonDisabledBorderColor
        {
            get { return (Color)GetValue(SaveButtonDisabledBorderColorProperty); }
            set { SetValue(SaveButtonDisabledBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border thickness for the save button.
        /// </summary>
        internal double SaveButtonBorderThickness
        {
            get { return (double)GetValue(SaveButtonBorderThicknessProperty); }
            set { SetValue(SaveButtonBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border thickness for the save button in its hover state.
        /// </summary>
        internal double SaveButtonHoverBorderThickness
        {
            get { return (double)GetValue(SaveButtonHoverBorderThicknessProperty); }
            set { SetValue(SaveButtonHoverBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border thickness for the save button in its pressed state.
        /// </summary>
        internal double SaveButtonPressedBorderThickness
        {
            get { return (double)GetValue(SaveButtonPressedBorderThicknessProperty); }
            set { SetValue(SaveButtonPressedBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border thickness for the save button in its disabled state.
        /// </summary>
        internal double SaveButtonDisabledBorderThickness
        {
            get { return (double)GetValue(SaveButtonDisabledBorderThicknessProperty); }
            set { SetValue(SaveButtonDisabledBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the save button.
        /// </summary>
        internal Color SaveButtonBackgroundColor
        {
            get { return (Color)GetValue(SaveButtonBackgroundColorProperty); }
            set { SetValue(SaveButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the save button in its hover state.
        /// </summary>
        internal Color SaveButtonHoverBackgroundColor
        {
            get { return (Color)GetValue(SaveButtonHoverBackgroundColorProperty); }
            set { SetValue(SaveButtonHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the save button in its pressed state.
        /// </summary>
        internal Color SaveButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(SaveButtonPressedBackgroundColorProperty); }
            set { SetValue(SaveButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the save button in its disabled state.
        /// </summary>
        internal Color SaveButtonDisabledBackgroundColor
        {
            get { return (Color)GetValue(SaveButtonDisabledBackgroundColorProperty); }
            set { SetValue(SaveButtonDisabledBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size for the save button.
        /// </summary>
        internal double SaveButtonFontSize
        {
            get { return (double)GetValue(SaveButtonFontSizeProperty); }
            set { SetValue(SaveButtonFontSizeProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the corner radius for the save button.
        /// </summary>
        internal double SaveButtonCornerRadius
        {
            get { return (double)GetValue(SaveButtonCornerRadiusProperty); }
            set { SetValue(SaveButtonCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the normal border color for the close button.
        /// </summary>
        internal Color CloseButtonIconBorderColor
        {
            get { return (Color)GetValue(CloseButtonIconBorderColorProperty); }
            set { SetValue(CloseButtonIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover border color for the close button.
        /// </summary>
        internal Color CloseButtonHoverIconBorderColor
        {
            get { return (Color)GetValue(CloseButtonHoverIconBorderColorProperty); }
            set { SetValue(CloseButtonHoverIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed border color for the close button.
        /// </summary>
        internal Color CloseButtonPressedIconBorderColor
        {
            get { return (Color)GetValue(CloseButtonPressedIconBorderColorProperty); }
            set { SetValue(CloseButtonPressedIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the normal border thickness for the close button.
        /// </summary>
        internal double CloseButtonIconBorderThickness
        {
            get { return (double)GetValue(CloseButtonIconBorderThicknessProperty); }
            set { SetValue(CloseButtonIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover border thickness for the close button.
        /// </summary>
        internal double CloseButtonHoverIconBorderThickness
        {
            get { return (double)GetValue(CloseButtonHoverIconBorderThicknessProperty); }
            set { SetValue(CloseButtonHoverIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed border thickness for the close button.
        /// </summary>
        internal double CloseButtonPressedIconBorderThickness
        {
            get { return (double)GetValue(CloseButtonPressedIconBorderThicknessProperty); }
            set { SetValue(CloseButtonPressedIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the close button.
        /// </summary>
        internal Color CloseButtonBackgroundColor
        {
            get { return (Color)GetValue(CloseButtonBackgroundColorProperty); }
            set { SetValue(CloseButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color for the close button.
        /// </summary>
        internal Color CloseButtonHoverBackgroundColor
        {
            get { return (Color)GetValue(CloseButtonHoverBackgroundColorProperty); }
            set { SetValue(CloseButtonHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color for the close button.
        /// </summary>
        internal Color CloseButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(CloseButtonPressedBackgroundColorProperty); }
            set { SetValue(CloseButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size for the close button icon.
        /// </summary>
        internal double CloseButtonFontSize
        {
            get { return (double)GetValue(CloseButtonFontSizeProperty); }
            set { SetValue(CloseButtonFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the normal foreground color for the close button.
        /// </summary>
        internal Color CloseButtonIconForegroundColor
        {
            get => (Color)GetValue(CloseButtonIconForegroundColorProperty);
            set => SetValue(CloseButtonIconForegroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the hover foreground color for the close button.
        /// </summary>
        internal Color CloseButtonHoverIconForegroundColor
        {
            get => (Color)GetValue(CloseButtonHoverIconForegroundColorProperty);
            set => SetValue(CloseButtonHoverIconForegroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the pressed foreground color for the close button.
        /// </summary>
        internal Color CloseButtonPressedIconForegroundColor
        {
            get => (Color)GetValue(CloseButtonPressedIconForegroundColorProperty);
            set => SetValue(CloseButtonPressedIconForegroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the normal border color for the edit button.
        /// </summary>
        internal Color EditButtonIconBorderColor
        {
            get { return (Color)GetValue(EditButtonIconBorderColorProperty); }
            set { SetValue(EditButtonIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover border color for the edit button.
        /// </summary>
        internal Color EditButtonHoverIconBorderColor
        {
            get { return (Color)GetValue(EditButtonHoverIconBorderColorProperty); }
            set { SetValue(EditButtonHoverIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed border color for the edit button.
        /// </summary>
        internal Color EditButtonPressedIconBorderColor
        {
            get { return (Color)GetValue(EditButtonPressedIconBorderColorProperty); }
            set { SetValue(EditButtonPressedIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the normal border thickness for the edit button.
        /// </summary>
        internal double EditButtonIconBorderThickness
        {
            get { return (double)GetValue(EditButtonIconBorderThicknessProperty); }
            set { SetValue(EditButtonIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover border thickness for the edit button.
        /// </summary>
        internal double EditButtonHoverIconBorderThickness
        {
            get { return (double)GetValue(EditButtonHoverIconBorderThicknessProperty); }
            set { SetValue(EditButtonHoverIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed border thickness for the edit button.
        /// </summary>
        internal double EditButtonPressedIconBorderThickness
        {
            get { return (double)GetValue(EditButtonPressedIconBorderThicknessProperty); }
            set { SetValue(EditButtonPressedIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color for the edit button.
        /// </summary>
        internal Color EditButtonBackgroundColor
        {
            get { return (Color)GetValue(EditButtonBackgroundColorProperty); }
            set { SetValue(EditButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color for the edit button.
        /// </summary>
        internal Color EditButtonHoverBackgroundColor
        {
            get { return (Color)GetValue(EditButtonHoverBackgroundColorProperty); }
            set { SetValue(EditButtonHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color for the edit button.
        /// </summary>
        internal Color EditButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(EditButtonPressedBackgroundColorProperty); }
            set { SetValue(EditButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size for the edit button icon.
        /// </summary>
        internal double EditButtonFontSize
        {
            get { return (double)GetValue(EditButtonFontSizeProperty); }
            set { SetValue(EditButtonFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the normal foreground color for the edit button.
        /// </summary>
        internal Color EditButtonIconForegroundColor
        {
            get => (Color)GetValue(EditButtonIconForegroundColorProperty);
            set => SetValue(EditButtonIconForegroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the hover foreground color for the edit button.
        /// </summary>
        internal Color EditButtonHoverIconForegroundColor
        {
            get => (Color)GetValue(EditButtonHoverIconForegroundColorProperty);
            set => SetValue(EditButtonHoverIconForegroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the pressed foreground color for the edit button.
        /// </summary>
        internal Color EditButtonPressedIconForegroundColor
        {
            get => (Color)GetValue(EditButtonPressedIconForegroundColorProperty);
            set => SetValue(EditButtonPressedIconForegroundColorProperty, value);
        }
        
        /// <summary>
        /// Created in CreateEditButton during construction.
        /// </summary>
        internal Command EditCommand;

        /// <summary>
        /// Set by SetAnnotationAndStickyText. While it is null, the editor stays editable and
        /// saving stores nothing.
        /// </summary>
        internal StickyNoteAnnotation StickyAnnotation;

        /// <summary>
        /// Gets the label of the author.
        /// </summary>
        internal Label AuthorNameLabel { get; set; }

        /// <summary>
        /// Gets the label of the date and time.
        /// </summary>
        internal Label DateAndTimeLabel { get; set; }

        /// <summary>
        /// Gets the closeButton in the dialog container.
        /// </summary>
        internal Button CloseButton { get; set; }

        /// <summary>
        /// Gets the SaveButton in the dialog container.
        /// </summary>
        internal Button SaveButton { get; set; }

        /// <summary>
        /// Gets the EditButton in the dialog container.
        /// </summary>
        internal Button EditButton { get; set; }

        /// <summary>
        /// Raised after the save command has written the text to the annotation.
        /// </summary>
        internal event EventHandler<EventArgs> StickNoteTextSubmitted;

        #region Fields

        /// <summary>
        /// The sticky note box scroll view
        /// </summary>
        private ScrollView StickyNoteBoxScrollView;

        /// <summary>
        /// The sticky note box
        /// </summary>
        private SfTextInputLayout StickyNoteBox;

        /// <summary>
        /// Created in CreateSaveButton during construction.
        /// </summary>
        internal Command OKCommand;
        private Grid Dialog;

        private AnnotationSettings _annotationSettings;
        #endregion

        #region Bindable Properties

        /// <summary>
        /// Indicates whether the dialog is open.
        /// </summary>
        internal bool IsOpen
        {
            get
            {
                // The dialog counts as open exactly while it has a parent. Raising CloseRequested
                // does not detach it, so IsOpen stays true until a listener removes it from its
                // parent.
                return Parent != null;
            }
        }
        #endregion

        #region Constructor
        internal StickyNoteDialog(AnnotationSettings annotationSettings)
        {
            // The name must be set before CreateDialog runs, because the header buttons build
            // their AutomationId from it through CreateAutomationId. If it were set later, those
            // ids would carry no dialog prefix.
            name = "StickyNoteDialog";
            // Order matters here. CreateDialog builds the grid with the 56-unit header as row 0,
            // so the Star row added below becomes row 1, the slot AddBody later fills with the
            // editor.
            CreateDialog();
            // A single Auto column sizes the dialog to its content, the 254-wide header and body.
            Dialog?.AddColumnDefinition(new ColumnDefinition()
            {
                Width = GridLength.Auto,
            });
            // This Star row is row 1, the body slot filled by AddBody.
            Dialog?.AddRowDefinition(new RowDefinition()
            {
                Height = GridLength.Star,
            });
            // The border supplies the rounded corners (radius 8) and a zero-offset shadow that
            // spreads evenly on all sides. Its background is transparent, so the visible fill is
            // the grid's NormalBackgroundColor.
            Border dialog = new Border
            {
                Stroke = Colors.Transparent,
                StrokeThickness = 1,
                BackgroundColor = Colors.Transparent,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = cornerRadius
                },
                Shadow = new Shadow
                {
                    Offset = new Point(0, 0),
                    Opacity = 0.3f,
                    Radius = 6,
                }
            };
            dialog.Content = Dialog;
            Content = dialog;
            // The editor is created after the header. The save and edit commands built in
            // CreateHeader read StickyNoteEditor only when CanExecute runs, so they see this
            // editor rather than the instance from the property initializer.
            ScrollView view = CreateStickyNoteBox();
            AddBody(view);
            // _annotationSettings is assigned last. The focus and edit handlers call CanEdit on
            // it, so they rely on the constructor having finished before the editor can be focused
            // or the edit command run.
            _annotationSettings = annotationSettings;
        }

        /// <summary>
        /// Sets the body of the dialog.
        /// </summary>
        /// <param name="view">The body view.</param>
        private void AddBody(View view)
        {
            if (view != null)
            {
                if (Dialog != null)
                {
                    // Row 1 is cleared first so that repeated calls replace the body instead of
                    // stacking views in the same cell. Row 0 stays reserved for the header.
                    RemoveChildAtRow(1);
                    Grid.SetRow(view, 1);
                    Dialog.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Creates the background for the dialog.
        /// </summary>
        private Border CreateBackground()
        {
            Border background = new Border
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = NormalBackgroundColor,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
            };
            background.Content = Dialog;
            return background;
        }

        /// <summary>
        /// Creates the dialog container.
        /// </summary>
        private void CreateDialog()
        {
            // The background starts from NormalBackgroundColor, #FEFFCC, until an annotation's
            // color replaces it.
            Dialog = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = NormalBackgroundColor
            };
            // 56 equals the header's two 28-unit rows and its HeightRequest, so change them
            // together.
            Dialog?.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(56) });
            Grid header = CreateHeader();
            Grid.SetRow(header, 0);
            Dialog?.Children.Add(header);
        }

        /// <summary>
        /// Creates the header for the dialog.
        /// </summary>
        /// <returns>The header view.</returns>
        internal Grid CreateHeader()
        {
            Grid header = new();
            // The column widths 164 + 90 = 254 match the 254 width of StickyNoteBox, so the header
            // and body line up. The two 28-unit rows give the 56 height also used for row 0 of the
            // dialog grid.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 164 });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = 90 });
            header.RowDefinitions.Add(new RowDefinition { Height = 28 });
            header.RowDefinitions.Add(new RowDefinition { Height = 28 });

            header.HeightRequest = 56;
            // TextColor is copied from DialogAnnotationTextEditTextColor at creation only; later
            // changes to that property do not reach the label.
            AuthorNameLabel = new Label
            {
                FontFamily = "Roboto",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                FontAutoScalingEnabled = false,
                Margin = new Thickness(16, 8, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = DialogAnnotationTextEditTextColor
            };
            header.Children.Add(AuthorNameLabel);
            DateAndTimeLabel = new Label
            {
                Margin = new Thickness(16, 0, 0, 8),
                FontSize = 12,
                FontAutoScalingEnabled = false,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = DialogAnnotationTextEditTextColor
            };
            header.Children.Add(DateAndTimeLabel);
            Grid.SetRow(AuthorNameLabel, 0);
            Grid.SetRow(DateAndTimeLabel, 1);
            Grid.SetColumn(AuthorNameLabel, 0);
            Grid.SetColumn(DateAndTimeLabel, 0);
            CloseButton = CreateCloseButton();
            // This overrides the 20 set in CreateCloseButton. The normal-state size is then taken
            // from CloseButtonFontSize, which defaults to 18.
            CloseButton.FontSize = 18;
            CloseButton.VerticalOptions = LayoutOptions.Center;
            // Closing is tied to Released rather than Clicked, so it runs when the press is let
            // go.
            CloseButton.Released += CloseButton_Clicked;
            CloseButton.FontAutoScalingEnabled = false;
            // The style values are copied once, when the header is built during construction, so
            // they are the property defaults at that moment. The bindable properties are declared
            // without change callbacks, so setting them later does not restyle the buttons.
            if (CloseButton is MaterialIconButton closeButton)
            {
                closeButton.NormalBackgroundColor = CloseButtonBackgroundColor;
                closeButton.HoverBackgroundColor = CloseButtonHoverBackgroundColor;
                closeButton.PressedBackgroundColor = CloseButtonPressedBackgroundColor;
                closeButton.NormalBorderColor = CloseButtonIconBorderColor;
                closeButton.HoverBorderColor = CloseButtonHoverIconBorderColor;
                closeButton.PressedBorderColor = CloseButtonPressedIconBorderColor;
                closeButton.NormalBorderThickness = CloseButtonIconBorderThickness;
                closeButton.HoverBorderThickness = CloseButtonHoverIconBorderThickness;
                closeButton.PressedBorderThickness = CloseButtonPressedIconBorderThickness;
                closeButton.NormalTextColor = CloseButtonIconForegroundColor;
                closeButton.HoverTextColor = CloseButtonHoverIconForegroundColor;
                closeButton.PressedTextColor = CloseButtonPressedIconForegroundColor;
                closeButton.NormalFontSize= CloseButtonFontSize;
            }
            SaveButton = CreateSaveButton();
            SaveButton.FontAutoScalingEnabled = false;
            if (SaveButton is MaterialTextButton saveButton)
            {
                saveButton.NormalBackgroundColor = SaveButtonBackgroundColor;
                saveButton.HoverBackgroundColor = SaveButtonHoverBackgroundColor;
                saveButton.PressedBackgroundColor = SaveButtonPressedBackgroundColor;
                saveButton.NormalBorderColor = SaveButtonBorderColor;
                saveButton.HoverBorderColor = SaveButtonHoverBorderColor;
                saveButton.PressedBorderColor = SaveButtonPressedBorderColor;
                saveButton.NormalBorderThickness = SaveButtonBorderThickness;
                saveButton.HoverBorderThickness = SaveButtonHoverBorderThickness;
                saveButton.PressedBorderThickness = SaveButtonPressedBorderThickness;
                saveButton.NormalTextColor = SaveButtonTextColor;
                saveButton.HoverTextColor = SaveButtonHoverTextColor;
                saveButton.PressedTextColor = SaveButtonPressedTextColor;
                saveButton.NormalFontSize = SaveButtonFontSize;
            }
            CloseButton.Margin = new Thickness(0, 0, 8, 0);
            EditButton = CreateEditButton();
            EditButton.HorizontalOptions = LayoutOptions.Start;
            EditButton.VerticalOptions = LayoutOptions.Center;
            if (EditButton is MaterialIconButton editButton)
            {
                editButton.NormalBackgroundColor = EditButtonBackgroundColor;
                editButton.HoverBackgroundColor = EditButtonHoverBackgroundColor;
                editButton.PressedBackgroundColor = EditButtonPressedBackgroundColor;
                editButton.NormalBorderColor = EditButtonIconBorderColor;
                editButton.HoverBorderColor = EditButtonHoverIconBorderColor;
                editButton.PressedBorderColor = EditButtonPressedIconBorderColor;
                editButton.NormalBorderThickness = EditButtonIconBorderThickness;
                editButton.HoverBorderThickness = EditButtonHoverIconBorderThickness;
                editButton.PressedBorderThickness = EditButtonPressedIconBorderThickness;
                editButton.NormalTextColor = EditButtonIconForegroundColor;
                editButton.HoverTextColor = EditButtonHoverIconForegroundColor;
                editButton.PressedTextColor = EditButtonPressedIconForegroundColor;
                editButton.NormalFontSize = EditButtonFontSize;
            }
            SaveButton.HorizontalOptions = LayoutOptions.Start;
            SaveButton.VerticalOptions = LayoutOptions.Center;
            SaveButton.HeightRequest = 40;
            SaveButton.WidthRequest = 40;
            // Save, edit and close share column 1 and span both header rows. Save and edit are
            // both left-aligned in that 90-wide cell and overlap, and ExecuteEditCommand switches
            // which one is visible. Close sits at the right edge with an 8-unit right margin.
            Grid.SetColumn(CloseButton, 1);
            Grid.SetColumn(SaveButton, 1);
            Grid.SetColumn(EditButton, 1);
            Grid.SetRowSpan(CloseButton, 2);
            Grid.SetRowSpan(SaveButton, 2);
            Grid.SetRowSpan(EditButton, 2);
            // A 1-unit line pinned to the bottom and spanning both columns and rows marks the
            // lower edge of the 56-unit header.
            BoxView separator = new();
            separator.HeightRequest = 1;
            separator.Background = Color.FromArgb("#CAC4D0");
            separator.VerticalOptions = LayoutOptions.End;
            Grid.SetColumnSpan(separator, 2);
            Grid.SetRowSpan(separator, 2);
            // Children added later draw over earlier ones, so the separator goes in first and the
            // three buttons sit above it.
            header.Children.Add(separator);
            header.Children.Add(EditButton);
            header.Children.Add(SaveButton);
            header.Children.Add(CloseButton);
            return header;
        }

        /// <summary>
        /// Creates the close button for the header.
        /// </summary>
        /// <returns>The close button view.</returns>
        private Button CreateCloseButton()
        {
            Button button = new MaterialIconButton()
            {
                Text = "\ue70b",
                HorizontalOptions = LayoutOptions.End,
                FontSize = 20,
                TextColor = Color.FromArgb("#49454F"),
                AutomationId = CreateAutomationId("CloseButtonIcon")
            };
            button.SetAccessibility("Close");
            return button;
        }

        /// <summary>
        /// Creates the save button for the header.
        /// </summary>
        /// <returns>The save button view.</returns>
        private Button CreateSaveButton()
        {
            // Because the button has a Command, its enabled state follows OKCommand's CanExecute.
            Button button = new MaterialTextButton()
            {
                FontFamily = "MauiMaterialAssets",
                Padding = 0,
                HeightRequest = 40,
                WidthRequest = 40,
                Text = "\ue70c",
                FontSize = 20,
                TextColor = Color.FromRgba(0, 0, 0, 1),
                HorizontalOptions = LayoutOptions.End,
                AutomationId = CreateAutomationId("InsertButton")
            };
            // CanExecute only demands non-null editor text, so an empty string still allows
            // saving. StickyNoteEntry_TextChanged calls ChangeCanExecute on every edit, so the
            // button's enabled state follows the text.
            OKCommand = new Command(ExecuteOkCommand, () =>
            {
                return StickyNoteEditor != null && StickyNoteEditor.Text != null;
            });
            button.Command = OKCommand;
            return button;
        }

        /// <summary>
        /// Creates the edit button for the header.
        /// </summary>
        /// <returns>The edit button view.</returns>
        private Button CreateEditButton()
        {
            Button button = new MaterialIconButton()
            {
                FontFamily = "MauiMaterialAssets",
                Padding = 0,
                HeightRequest = 40,
                WidthRequest = 40,
                Text = "\ue710",
                FontSize = 20,
                AutomationId = CreateAutomationId("EditButton")
            };
            // This uses the same CanExecute rule as the save command. Only OKCommand is refreshed
            // on text changes in this class.
            EditCommand = new Command(ExecuteEditCommand, () =>
            {
                return StickyNoteEditor != null && StickyNoteEditor.Text != null;
            });
            button.Command = EditCommand;
            button.SetAccessibility("Edit");
            return button;
        }

        /// <summary>
        /// Method that gets called when the parent of this class gets changed.
        /// </summary>
        protected async override void OnParentChanged()
        {
            base.OnParentChanged();

            if (Parent != null)
            {
                // Focus is requested 250 ms after the dialog gets a parent, not during the parent
                // change itself. Being async void, the wait does not hold up the caller. If the
                // dialog is detached within that window, Focus is still called.
                await Task.Delay(250);
                StickyNoteBox?.Focus();
            }
        }

        /// <summary>
        /// Creates the sticky note box.
        /// </summary>
        /// <returns>The scrollview of sticky box view.</returns>
        private ScrollView CreateStickyNoteBox()
        {
            // This replaces the instance from the property initializer. The focus and text-changed
            // handlers are wired only to this new editor.
            StickyNoteEditor = new CustomizedEditor();
            StickyNoteEditor.VerticalTextAlignment = TextAlignment.Start;
            SfTextInputLayout stickyNoteBox;
            StickyNoteEditor.Placeholder = SfPdfViewerResources.GetLocalizedString("StickyNoteEditorPlaceholder");
            StickyNoteEditor.PlaceholderColor = DialogAnnotationTextEditPlaceHolderColor;
            StickyNoteEditor.TextColor = DialogAnnotationTextEditTextColor;
            StickyNoteEditor.FontAutoScalingEnabled = false;
            StickyNoteEditor.IsTextPredictionEnabled = false;
            StickyNoteEditor.Focused += StickyNoteEditor_Focused;
            // With AutoSize set to TextChanges, the editor grows with its content. The surrounding
            // ScrollView has a fixed height of 122, so long notes scroll instead of enlarging the
            // dialog.
            StickyNoteEditor.AutoSize = EditorAutoSizeOption.TextChanges;
            StickyNoteEditor.TextChanged += this.StickyNoteEntry_TextChanged;
            StickyNoteEditor.AutomationId = CreateAutomationId("Editor");
            // The top padding of -12 pulls the editor up toward the header. With no container, no
            // hint and zero stroke thickness in both focus states, the input layout draws no
            // outline of its own.
            stickyNoteBox = new()
            {
                Padding = new Thickness(8, -12, 8, 0),
                ContainerType = ContainerType.None,
                Stroke = Colors.Transparent,
                Content = StickyNoteEditor,
                ContainerBackground = Colors.Transparent,
                ShowHint = false
            };
            StickyNoteBox = stickyNoteBox;
            this.StickyNoteBox.FocusedStrokeThickness = 0;
            this.StickyNoteBox.UnfocusedStrokeThickness = 0;
            StickyNoteEditor.FontSize = 16;
            StickyNoteBox.WidthRequest = 254;
            StickyNoteBoxScrollView = new ScrollView();
            // The body height is fixed at 122 regardless of how much text is entered.
            StickyNoteBoxScrollView.HeightRequest = 122;
            StickyNoteBoxScrollView.Content = StickyNoteBox;
            return StickyNoteBoxScrollView;
        }

        /// <summary>
        /// Creates automation Id for a view
        /// </summary>
        /// <param name="viewName">View name</param>
        /// <returns>Automation Id</returns>
        private string CreateAutomationId(string viewName)
        {
            // For example, "StickyNoteDialog" + "CloseButtonIcon" gives
            // "StickyNoteDialogCloseButtonIcon". Spaces are stripped so each id is a single token.
            return (name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// Sets the editor's read-only state when it gets focus.
        /// </summary>
        /// <param name="sender">Editor</param>
        /// <param name="e">Editor event args</param>
        private void StickyNoteEditor_Focused(object sender, FocusEventArgs e)
        {
            if (StickyNoteEditor != null)
            {
                // The editor is read-only only when an annotation is attached and the settings
                // forbid editing it. With no annotation, it stays editable.
                if (this.StickyAnnotation != null && !_annotationSettings.CanEdit(StickyAnnotation))
                {
                    StickyNoteEditor.IsReadOnly = true;
                }
                else
                    StickyNoteEditor.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Event call back when text in the sticky note box gets changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Text changed event args that contains event data</param>
        private void StickyNoteEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // m_stickyNoteText mirrors the editor. It is the value ExecuteOkCommand writes to the
            // annotation, rather than the editor's Text read at save time.
            m_stickyNoteText = e.NewTextValue;
            OKCommand?.ChangeCanExecute();
        }

        /// <summary>
        /// Perform actions when ok command is executed.
        /// </summary>
        private void ExecuteOkCommand()
        {
            // The annotation receives the text before StickNoteTextSubmitted is raised, so
            // subscribers see it already updated. With no annotation attached, the event still
            // fires but nothing is stored.
            StickyAnnotation?.SetText(m_stickyNoteText);
            StickNoteTextSubmitted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Perform actions when edit command is executed.
        /// </summary>
        private void ExecuteEditCommand()
        {
            // Save is shown and edit hidden only for an editable annotation. Otherwise both
            // buttons keep their current visibility.
            if (SaveButton != null && this.StickyAnnotation != null && this._annotationSettings.CanEdit(StickyAnnotation))
                SaveButton.IsVisible = true;
            if (EditButton != null && this.StickyAnnotation != null && this._annotationSettings.CanEdit(StickyAnnotation))
             EditButton.IsVisible= false;
            if (StickyNoteEditor != null)
            {
                // The editor is enabled and focused even for an annotation that cannot be edited.
                // The IsReadOnly rule applied right after is the same one used in
                // StickyNoteEditor_Focused, so both paths end in the same state.
                StickyNoteEditor.IsEnabled = true;
                StickyNoteEditor.Focus();
                if (this.StickyAnnotation != null && !_annotationSettings.CanEdit(StickyAnnotation))
                {
                    StickyNoteEditor.IsReadOnly = true;
                }
                else
                    StickyNoteEditor.IsReadOnly = false;
            }
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Triggers when the <see cref="CloseButton" /> is released.
        /// </summary>
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (StickyAnnotation != null)
            {
               // The annotation is marked confirmed before the dialog resets and raises
               // CloseRequested, so handlers of that event see the flag already set.
               StickyAnnotation.IsConfirmed = true;
            }
           
            // This puts the close button back to its normal background, border and thickness
            // before the dialog goes away, so a pressed or hover look does not stay on it.
            ResetButtonStyleOnClose(sender);

            OnClose();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Resets the style of the UI composer button when a close event occurs. This method is designed to ensure that the button 
        /// UI styles,specifically its background color, border thickness and border color is reset to its normal state 
        /// when the UI composer is closed or dismissed.
        /// </summary>
        /// <param name="button">UI Composer button to reset</param>
        private void ResetButtonStyleOnClose(object button)
        {
            // Only MaterialButton senders are reset; any other sender is ignored.
            if (button != null && button is MaterialButton materialButton)
                materialButton.ResetStyleOnDisappearing();
        }

        /// <summary>
        /// Clears the dialog.
        /// </summary>
        internal void Reset()
        {
            if (StickyNoteEditor != null)
            {
                // Emptying the text raises TextChanged when the text differs, which also clears
                // m_stickyNoteText and re-evaluates the save command. An empty string still passes
                // its CanExecute.
                StickyNoteEditor.Text = "";
            }
        }

        /// <summary>
        /// Method to set the sticky text and annotation.
        /// </summary>
        internal void SetAnnotationAndStickyText(StickyNoteAnnotation annotation)
        {
            this.StickyAnnotation = annotation;
            // annotation must not be null, since its Text is read directly. Setting StickNoteText
            // also writes the editor text, which raises TextChanged and keeps m_stickyNoteText and
            // the save command state in step.
            this.StickNoteText = annotation.Text;
            this.StickNoteDateTime = annotation.DateTime;
            // A null or empty author leaves the previously shown author name in place rather than
            // clearing it.
            if (!string.IsNullOrEmpty(annotation.Author))
                this.StickNoteAuthorName = annotation.Author;
            // A factor of 0.85 moves each channel 85% of the way to 1. For example, red (1, 0, 0)
            // becomes (1, 0.85, 0.85), with alpha kept. Only the NormalBackgroundColor setter
            // pushes the color to the grid; the two bindable properties below just store it.
            NormalBackgroundColor = GetLightenColor(annotation.Color, 0.85f);
            DialogAnnotationTextEditTopPanelBackgroundColor = GetLightenColor(annotation.Color, 0.85f);
            this.DialogAnnotationTextEditBackgroundColor = GetLightenColor(annotation.Color, 0.85f);
        }

        /// <summary>
        /// Gets the lightened version of the color.
        /// </summary>
        internal Color GetLightenColor(Color color, float lighteningFactor)
        {
            // Channels are in the 0..1 range. The factor is clamped to [-1, 1]. Negative values
            // darken by scaling toward black, positive values blend toward white, and 0 returns
            // the channels unchanged.
            float r = (float)color.Red;
            float g = (float)color.Green;
            float b = (float)color.Blue;
            // Ensure the lightening factor is within [-1, 1]
            if (lighteningFactor < -1f)
                lighteningFactor = -1f;
            else if (lighteningFactor > 1f)
                lighteningFactor = 1f;
            // Apply the lightening algorithm
            if (lighteningFactor < 0)
            {
                // A factor of -0.25 becomes a multiplier of 0.75, so a channel of 0.5 drops to
                // 0.375. A factor of -1 gives black.
                lighteningFactor = 1f + lighteningFactor;
                r *= lighteningFactor;
                g *= lighteningFactor;
                b *= lighteningFactor;
            }
            else
            {
                // This is a linear blend toward white: a channel of 0.2 with factor 0.5 becomes
                // 0.2 + 0.8 × 0.5 = 0.6. A factor of 1 gives white.
                r = ((1f - r) * lighteningFactor) + r;
                g = ((1f - g) * lighteningFactor) + g;
                b = ((1f - b) * lighteningFactor) + b;
            }
            // Alpha passes through unchanged, so any transparency in the annotation color carries
            // over.
            return Color.FromRgba(r, g, b, color.Alpha);
        }

        /// <summary>
        /// Removes the child at the specified row index.
        /// </summary>
        /// <param name="rowIndex">The row index to remove the child from.</param>
        private void RemoveChildAtRow(int rowIndex)
        {
            if (Dialog != null)
            {
                // Only the first child found in rowIndex is removed. The loop must stop right
                // after Remove, because continuing to enumerate Children after changing it would
                // fail. A child never given a row reports row 0.
                foreach (View child in Dialog.Children)
                {
                    if (Grid.GetRow(child) == rowIndex)
                    {
                        Dialog.Remove(child);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Method to close the dialog.
        /// </summary>
        private void OnClose()
        {
            // The editor is cleared before CloseRequested is raised, so close handlers find it
            // empty. The resulting TextChanged also empties m_stickyNoteText when the text
            // actually changes.
            Reset();
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the sticky note dialog is closed.
        /// </summary>
        internal event EventHandler<EventArgs> CloseRequested;

        #endregion

        #region Properties

        /// <summary>
        /// The sticky note text
        /// </summary>
        internal string StickNoteText
        {
            get
            {
                return m_stickyNoteText;
            }

            set
            {
                this.m_stickyNoteText = value;

                // Writing the editor text raises its TextChanged, which sets m_stickyNoteText
                // again to the same value and refreshes the save command.
                if (StickyNoteEditor != null)
                    this.StickyNoteEditor.Text = value;
            }
        }

        /// <summary>
        /// The sticky note DateTime
        /// </summary>
        internal string StickNoteDateTime
        {
            get
            {
                return stickNoteDateTime;
            }

            set
            {
                this.stickNoteDateTime = value;
                // The labels exist once the constructor has run. Before that, the value would only
                // be stored.
                if (DateAndTimeLabel != null)
                    this.DateAndTimeLabel.Text = value;
            }
        }

        /// <summary>
        /// The sticky note author name
        /// </summary>
        internal string StickNoteAuthorName
        {
            get
            {
                return stickNoteAuthorName;
            }

            set
            {
                this.stickNoteAuthorName = value;
                if (AuthorNameLabel != null)
                    this.AuthorNameLabel.Text = value;
            }
        }

        /// <summary>
        /// Get or set the dialog's background color
        /// </summary>
        internal Color NormalBackgroundColor
        {
            get
            {
                return m_normalBackgroundColor;
            }

            set
            {
                m_normalBackgroundColor = value;
                // Writing the grid's background here is what makes a color change visible; the
                // stored field alone does not.
                if (Dialog != null)
                    Dialog.BackgroundColor = value;
            }
        }

        /// <summary>
        /// InputView to get text from users 
        /// </summary>
        internal CustomizedEditor StickyNoteEditor { get; set; } = new CustomizedEditor();

        #endregion
    }
}
