using System;
using System.Collections.Generic;
#if WINDOWS
using Microsoft.Maui.Platform;
using Microsoft.UI.Xaml.Media;
#elif MACCATALYST
using Microsoft.Maui.Platform;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    class PageNavigationErrorDialog : DialogBase
    {
        Label? DescriptionLabel;
        /// <summary>
        /// The ok button.
        /// </summary>
        Button? okButton;

        internal MessageDialogThemeSettings? MessageDialogSettings { get; set; }

        internal void ApplyStyleForButtons()
        {
            if (MessageDialogSettings != null)
            {
                if (CloseButton is MaterialIconButton iconCloseButton)
                {
                    iconCloseButton.NormalBackgroundColor = MessageDialogSettings.CloseButtonBackgroundColor;
                    iconCloseButton.HoverBackgroundColor = MessageDialogSettings.CloseButtonHoverBackgroundColor;
                    iconCloseButton.PressedBackgroundColor = MessageDialogSettings.CloseButtonPressedBackgroundColor;
                    iconCloseButton.NormalBorderColor = MessageDialogSettings.CloseButtonIconBorderColor;
                    iconCloseButton.HoverBorderColor = MessageDialogSettings.CloseButtonHoverIconBorderColor;
                    iconCloseButton.PressedBorderColor = MessageDialogSettings.CloseButtonPressedIconBorderColor;
                    iconCloseButton.NormalBorderThickness = MessageDialogSettings.CloseButtonIconBorderThickness;
                    iconCloseButton.HoverBorderThickness = MessageDialogSettings.CloseButtonHoverIconBorderThickness;
                    iconCloseButton.PressedBorderThickness = MessageDialogSettings.CloseButtonPressedIconBorderThickness;
                    iconCloseButton.NormalTextColor = MessageDialogSettings.CloseButtonIconForegroundColor;
                    iconCloseButton.HoverTextColor = MessageDialogSettings.CloseButtonHoverIconForegroundColor;
                    iconCloseButton.PressedTextColor = MessageDialogSettings.CloseButtonPressedIconForegroundColor;
                    iconCloseButton.NormalFontSize = MessageDialogSettings.CloseButtonFontSize;
                }
                if (okButton is MaterialTextButton textButton1)
                {
                    textButton1.NormalTextColor = MessageDialogSettings.OkButtonTextColor;
                    textButton1.HoverTextColor = MessageDialogSettings.OkButtonHoverTextColor;
                    textButton1.PressedTextColor = MessageDialogSettings.OkButtonPressedTextColor;
                    textButton1.DisabledTextColor = MessageDialogSettings.OkButtonDisabledTextColor;
                    textButton1.NormalBackgroundColor = MessageDialogSettings.OkButtonBackgroundColor;
                    textButton1.HoverBackgroundColor = MessageDialogSettings.OkButtonHoverBackgroundColor;
                    textButton1.PressedBackgroundColor = MessageDialogSettings.OkButtonPressedBackgroundColor;
                    textButton1.DisabledBackgroundColor = MessageDialogSettings.OkButtonDisabledBackgroundColor;
                    textButton1.NormalBorderColor = MessageDialogSettings.OkButtonBorderColor;
                    textButton1.HoverBorderColor = MessageDialogSettings.OkButtonHoverBorderColor;
                    textButton1.PressedBorderColor = MessageDialogSettings.OkButtonPressedBorderColor;
                    textButton1.DisabledBorderColor = MessageDialogSettings.OkButtonDisabledBorderColor;
                    textButton1.NormalBorderThickness = MessageDialogSettings.OkButtonBorderThickness;
                    textButton1.HoverBorderThickness = MessageDialogSettings.OkButtonHoverBorderThickness;
                    textButton1.PressedBorderThickness = MessageDialogSettings.OkButtonPressedBorderThickness;
                    textButton1.DisabledBorderThickness = MessageDialogSettings.OkButtonDisabledBorderThickness;
                    textButton1.NormalFontSize = MessageDialogSettings.OkButtonFontSize;
                    textButton1.NormalCornerRadius = MessageDialogSettings.OkButtonCornerRadius;
                }
                if (TitleLabel != null)
                {
                    TitleLabel.FontSize = MessageDialogSettings.DialogTitleFontSize;
                    TitleLabel.TextColor = MessageDialogSettings.DialogTitleTextColor;
                }
                if (DescriptionLabel != null)
                {
                    DescriptionLabel.FontSize = MessageDialogSettings.DialogDescriptionFontSize;
                    DescriptionLabel.TextColor = MessageDialogSettings.DialogDescriptionTextColor;
                }
                if (Dialog != null)
                    Dialog.BackgroundColor = MessageDialogSettings.DialogBackgroundColor;
                if (BackgroundContent.StrokeShape is Microsoft.Maui.Controls.Shapes.RoundRectangle roundRect)
                    roundRect.CornerRadius = MessageDialogSettings.DialogCornerRadius;
                BackgroundContent.BackgroundColor = MessageDialogSettings.DialogBorderColor;
                BackgroundContent.StrokeThickness = MessageDialogSettings.DialogBorderThickness;
            }
        }
        internal PageNavigationErrorDialog()
        {
            Title = "";
            if (Dialog != null)
                Dialog.WidthRequest = 312;
            CreateDescription();
            AddBody(DescriptionLabel!);
            AddFooterOptions(CreateOptions(), default);
        }
        internal void SetContent(string title, string description)
        {
            Title = title;
            if (DescriptionLabel != null)
            {
                DescriptionLabel.Text = description;
                DescriptionLabel.SetAccessibility("", "", 0);
            }
        }
        private void CreateDescription()
        {
            DescriptionLabel = new Label() { MaximumWidthRequest = 312, LineHeight = 1.25, FontAutoScalingEnabled = false, LineBreakMode = LineBreakMode.WordWrap };
        }
        private void CloseButton_Clicked(object? sender, EventArgs e)
        {
            ResetButtonStyleOnClose(sender);
            Close();
        }

        private List<Button>? CreateOptions()
        {
            okButton = CreateTextButton(SfPdfViewerResources.GetLocalizedString("Ok")!);
            okButton.FontAutoScalingEnabled = false;
            var okButtonAutomationId = (Name + "OkButton").Replace(" ", "");
            okButton.AutomationId = okButtonAutomationId;
            okButton.Clicked += CloseButton_Clicked;
            List<Button>? buttons = new List<Button>() { okButton };
            return buttons;
        }

        protected override void OnClose()
        {
            Title = "";
            if(DescriptionLabel != null)
                DescriptionLabel.Text = "";
            base.OnClose();
        }

    }
}
