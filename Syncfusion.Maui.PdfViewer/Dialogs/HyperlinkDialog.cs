/*
 * Shows a confirmation dialog before a hyperlink is opened in the system browser. The constructor
 * builds a word-wrapped description label and a Cancel/Open button pair and hands them to the base
 * class's body and footer. Callers set Uri, fill the text through SetContent and can restyle the
 * dialog by assigning HyperlinkSettings and calling ApplyStyleForButtons. Both buttons reset the
 * pressed button's style and close the dialog; Open first launches the browser when Uri is
 * non-empty. OnClose empties the title and description so each later SetContent starts from blank
 * text.
 */
namespace Syncfusion.Maui.PdfViewer
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Maui;
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// Represents the dialog control for displaying custom content within a dialog box.
    /// </summary>
    internal class HyperlinkDialog : DialogBase
    {
        #region Fields

        /// <summary>
        /// The description label displayed on the dialog.
        /// </summary>
        Microsoft.Maui.Controls.Label DescriptionLabel;

        /// <summary>
        /// The open button of the dialog.
        /// </summary>
        Microsoft.Maui.Controls.Button openButton;

        /// <summary>
        /// The cancel button of the dialog.
        /// </summary>
        Microsoft.Maui.Controls.Button cancelButton;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the hyperlink theme settings for the dialog.
        /// </summary>
        internal HyperlinkThemeSettings? HyperlinkSettings { get; set; }

        /// <summary>
        /// Gets the URI to navigate for the hyperlink dialog.
        /// </summary>
        internal string Uri { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkDialog"/> class.
        /// </summary>
        internal HyperlinkDialog()
        {
            // The label field stays null until CreateDescription runs, so it must come before
            // AddBody or the body would receive null.
            this.CreateDescription();
            this.AddBody(this.DescriptionLabel);
            // CreateOptions also assigns the openButton and cancelButton fields, which
            // ApplyStyleForButtons later reads, so styling only has an effect after construction.
            this.AddFooterOptions(this.CreateOptions());
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Applies style for the dialog buttons.
        /// </summary>
        internal void ApplyStyleForButtons()
        {
            // With no settings assigned nothing is touched, and the defaults from
            // CreateDescription and CreateTextButton remain.
            if (this.HyperlinkSettings != null)
            {
                // The pattern match skips styling if CreateTextButton returned some other Button
                // type. Only the normal-state font size and corner radius are assigned, while
                // colors and border thickness are set for all four states.
                if (this.openButton is MaterialTextButton openButton)
                {
                    openButton.NormalTextColor = this.HyperlinkSettings.OpenButtonTextColor;
                    openButton.HoverTextColor = this.HyperlinkSettings.OpenButtonHoverTextColor;
                    openButton.PressedTextColor = this.HyperlinkSettings.OpenButtonPressedTextColor;
                    openButton.DisabledTextColor = this.HyperlinkSettings.OpenButtonDisabledTextColor;
                    openButton.NormalBackgroundColor = this.HyperlinkSettings.OpenButtonBackgroundColor;
                    openButton.HoverBackgroundColor = this.HyperlinkSettings.OpenButtonHoverBackgroundColor;
                    openButton.PressedBackgroundColor = this.HyperlinkSettings.OpenButtonPressedBackgroundColor;
                    openButton.DisabledBackgroundColor = this.HyperlinkSettings.OpenButtonDisabledBackgroundColor;
                    openButton.NormalBorderColor = this.HyperlinkSettings.OpenButtonBorderColor;
                    openButton.HoverBorderColor = this.HyperlinkSettings.OpenButtonHoverBorderColor;
                    openButton.PressedBorderColor = this.HyperlinkSettings.OpenButtonPressedBorderColor;
                    openButton.DisabledBorderColor = this.HyperlinkSettings.OpenButtonDisabledBorderColor;
                    openButton.NormalBorderThickness = this.HyperlinkSettings.OpenButtonBorderThickness;
                    openButton.HoverBorderThickness = this.HyperlinkSettings.OpenButtonHoverBorderThickness;
                    openButton.PressedBorderThickness = this.HyperlinkSettings.OpenButtonPressedBorderThickness;
                    openButton.DisabledBorderThickness = this.HyperlinkSettings.OpenButtonDisabledBorderThickness;
                    openButton.NormalFontSize = this.HyperlinkSettings.OpenButtonFontSize;
                    openButton.NormalCornerRadius = this.HyperlinkSettings.OpenButtonCornerRadius;
                }

                // Mirrors the Open button block with the Cancel-prefixed settings, under the same
                // type check.
                if (this.cancelButton is MaterialTextButton cancelButton)
                {
                    cancelButton.NormalTextColor = this.HyperlinkSettings.CancelButtonTextColor;
                    cancelButton.HoverTextColor = this.HyperlinkSettings.CancelButtonHoverTextColor;
                    cancelButton.PressedTextColor = this.HyperlinkSettings.CancelButtonPressedTextColor;
                    cancelButton.DisabledTextColor = this.HyperlinkSettings.CancelButtonDisabledTextColor;
                    cancelButton.NormalBackgroundColor = this.HyperlinkSettings.CancelButtonBackgroundColor;
                    cancelButton.HoverBackgroundColor = this.HyperlinkSettings.CancelButtonHoverBackgroundColor;
                    cancelButton.PressedBackgroundColor = this.HyperlinkSettings.CancelButtonPressedBackgroundColor;
                    cancelButton.DisabledBackgroundColor = this.HyperlinkSettings.CancelButtonDisabledBackgroundColor;
                    cancelButton.NormalBorderColor = this.HyperlinkSettings.CancelButtonBorderColor;
                    cancelButton.HoverBorderColor = this.HyperlinkSettings.CancelButtonHoverBorderColor;
                    cancelButton.PressedBorderColor = this.HyperlinkSettings.CancelButtonPressedBorderColor;
                    cancelButton.DisabledBorderColor = this.HyperlinkSettings.CancelButtonDisabledBorderColor;
                    cancelButton.NormalBorderThickness = this.HyperlinkSettings.CancelButtonBorderThickness;
                    cancelButton.HoverBorderThickness = this.HyperlinkSettings.CancelButtonHoverBorderThickness;
                    cancelButton.PressedBorderThickness = this.HyperlinkSettings.CancelButtonPressedBorderThickness;
                    cancelButton.DisabledBorderThickness = this.HyperlinkSettings.CancelButtonDisabledBorderThickness;
                    cancelButton.NormalFontSize = this.HyperlinkSettings.CancelButtonFontSize;
                    cancelButton.NormalCornerRadius = this.HyperlinkSettings.CancelButtonCornerRadius;
                }

                // CloseButton comes from the base class and is styled only when it is a
                // MaterialIconButton; no disabled-state values are assigned for it.
                if (this.CloseButton is MaterialIconButton closeButton)
                {
                    closeButton.NormalBackgroundColor = this.HyperlinkSettings.CloseButtonBackgroundColor;
                    closeButton.HoverBackgroundColor = this.HyperlinkSettings.CloseButtonHoverBackgroundColor;
                    closeButton.PressedBackgroundColor = this.HyperlinkSettings.CloseButtonPressedBackgroundColor;
                    closeButton.NormalBorderColor = this.HyperlinkSettings.CloseButtonIconBorderColor;
                    closeButton.HoverBorderColor = this.HyperlinkSettings.CloseButtonHoverIconBorderColor;
                    closeButton.PressedBorderColor = this.HyperlinkSettings.CloseButtonPressedIconBorderColor;
                    closeButton.NormalBorderThickness = this.HyperlinkSettings.CloseButtonIconBorderThickness;
                    closeButton.HoverBorderThickness = this.HyperlinkSettings.CloseButtonHoverIconBorderThickness;
                    closeButton.PressedBorderThickness = this.HyperlinkSettings.CloseButtonPressedIconBorderThickness;
                    closeButton.NormalTextColor = this.HyperlinkSettings.CloseButtonIconForegroundColor;
                    closeButton.HoverTextColor = this.HyperlinkSettings.CloseButtonHoverIconForegroundColor;
                    closeButton.PressedTextColor = this.HyperlinkSettings.CloseButtonPressedIconForegroundColor;
                    closeButton.NormalFontSize = this.HyperlinkSettings.CloseButtonFontSize;
                }

                if (this.TitleLabel != null)
                {
                    this.TitleLabel.FontSize = this.HyperlinkSettings.DialogTitleFontSize;
                    this.TitleLabel.TextColor = this.HyperlinkSettings.DialogTitleTextColor;
                    // The title width is fixed at 200 whenever settings are applied, regardless of
                    // the title text.
                    this.TitleLabel.WidthRequest = 200;
                }

                if (this.DescriptionLabel != null)
                {
                    this.DescriptionLabel.FontSize = this.HyperlinkSettings.DialogDescriptionFontSize;
                    this.DescriptionLabel.TextColor = this.HyperlinkSettings.DialogDescriptionTextColor;
                }

                // The inner dialog gets the dialog background color, while the outer
                // BackgroundContent below is painted with the border color and given the border
                // thickness as its stroke.
                if (this.Dialog != null)
                    this.Dialog.BackgroundColor = this.HyperlinkSettings.DialogBackgroundColor;

                // The corner radius is only applied when the stroke shape is a RoundRectangle; the
                // setting is cast to CornerRadius, giving all four corners the same value.
                if (this.BackgroundContent.StrokeShape is Microsoft.Maui.Controls.Shapes.RoundRectangle shape)
                    shape.CornerRadius = (CornerRadius)this.HyperlinkSettings.DialogCornerRadius;

                this.BackgroundContent.BackgroundColor = this.HyperlinkSettings.DialogBorderColor;
                this.BackgroundContent.StrokeThickness = this.HyperlinkSettings.DialogBorderThickness;
            }
        }

        /// <summary>
        /// Sets the content for the hyperlink dialog.
        /// </summary>
        /// <param name="title">The title of the hyperlink dialog.</param>
        /// <param name="description">The description of the hyperlink dialog.</param>
        internal void SetContent(string title, string description)
        {
            // The title is replaced even when the description label is missing, and OnClose resets
            // it to empty afterwards.
            this.Title = title;

            if (this.DescriptionLabel != null)
            {
                // The description is appended directly to the localized prompt with no separator
                // added here, so any spacing must come from the resource string or the description
                // itself.
                this.DescriptionLabel.Text = SfPdfViewerResources.GetLocalizedString("CanOpenWebPage") + description;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the description of the dialog.
        /// </summary>
        private void CreateDescription()
        {
            // Defaults used until ApplyStyleForButtons overrides font size and color; the width
            // may range from 240 to 312, word wrap breaks longer text into lines, and disabled
            // font auto scaling keeps the size at 14 regardless of system text scaling.
            this.DescriptionLabel = new()
            {
                MinimumWidthRequest = 240,
                MaximumWidthRequest = 312,
                LineHeight = 1.25,
                FontSize = 14,
                FontAutoScalingEnabled = false,
                TextColor = Color.FromRgba("#49454F"),
                LineBreakMode = LineBreakMode.WordWrap,
            };
        }

        /// <summary>
        /// Creates options for material dialog.
        /// </summary>
        /// <returns>The options list.</returns>
        private List<Microsoft.Maui.Controls.Button> CreateOptions()
        {
            // Cancel is created first and placed first in the returned list, ahead of Open.
            this.cancelButton = this.CreateTextButton(SfPdfViewerResources.GetLocalizedString("Cancel"));
            // A fixed width with tail truncation cuts a long localized label with an ellipsis
            // instead of growing the footer.
            this.cancelButton.WidthRequest = 114;
            this.cancelButton.LineBreakMode = LineBreakMode.TailTruncation;
            this.cancelButton.FontAutoScalingEnabled = false;
            // The id is the dialog Name plus the view name with spaces removed, which lets UI
            // tests find the button.
            var cancelAutomationId = this.CreateAutomationId("CancelButton");
            this.cancelButton.AutomationId = cancelAutomationId;
            // The handler is attached to Released, so it runs when the press ends rather than on
            // Clicked.
            this.cancelButton.Released += CancelButton_Clicked;

            this.openButton = this.CreateTextButton(SfPdfViewerResources.GetLocalizedString("Open"));
            // The Open button gets a narrower fixed width than Cancel, 91 against 114, with the
            // same truncation and scaling rules.
            this.openButton.WidthRequest = 91;
            this.openButton.LineBreakMode = LineBreakMode.TailTruncation;
            this.openButton.FontAutoScalingEnabled = false;
            var openAutomationId = this.CreateAutomationId("OpenButton");
            this.openButton.AutomationId = openAutomationId;
            this.openButton.Released += OpenButton_Clicked;

            // The fields themselves go into the list, so the footer shows the same instances that
            // ApplyStyleForButtons later styles.
            List<Microsoft.Maui.Controls.Button> options = [cancelButton, openButton];

            return options;
        }

        /// <summary>
        /// Handles the event when the open button of the dialog is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing event data.</param>
        private void OpenButton_Clicked(object? sender, EventArgs e)
        {
            // A null or empty Uri skips the browser launch, but the dialog still resets and
            // closes.
            if (!String.IsNullOrEmpty(this.Uri))
            {
                // The returned task is not awaited, so the dialog closes immediately while the
                // browser opens.
                Browser.Default.OpenAsync(this.Uri, BrowserLaunchMode.SystemPreferred);
            }
            // The sender is passed so the base class can reset the released button's visual state
            // before the dialog is closed.
            this.ResetButtonStyleOnClose(sender);
            this.Close();
        }

        /// <summary>
        /// Handles the event when the cancel button of the dialog is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing event data.</param>
        private void CancelButton_Clicked(object? sender, EventArgs e)
        {
            // Cancel only resets and closes; Uri is left unchanged.
            this.ResetButtonStyleOnClose(sender);
            this.Close();
        }

        /// <summary>
        /// Creates automation id for the dialog elements.
        /// </summary>
        /// <param name="viewName">The name of the view.</param>
        private string CreateAutomationId(string viewName)
        {
            // For example, Name "Hyperlink Dialog" with view name "OpenButton" gives "Hyperlink
            // DialogOpenButton", then the space is removed to give "HyperlinkDialogOpenButton".
            return (this.Name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// Handles the close action of the hyperlink dialog.
        /// </summary>
        protected override void OnClose()
        {
            // Text is cleared before the base close logic runs, so reopening without SetContent
            // shows an empty title and description.
            this.Title = "";
            if (this.DescriptionLabel != null)
                this.DescriptionLabel.Text = "";
            base.OnClose();
        }

        #endregion
    }
}
