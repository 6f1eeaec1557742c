using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
#if WINDOWS
using Microsoft.Maui.Platform;
using Microsoft.UI.Xaml.Media;
#elif MACCATALYST
using Microsoft.Maui.Platform;

#endif
namespace Syncfusion.Maui.PdfViewer
{
    class PasswordDialog : DialogBase
    {
        Label? description;

        /// <summary>
        /// The password error text.
        /// </summary>
        string? passwordErrorText = SfPdfViewerResources.GetLocalizedString("PasswordErrorHint");

        private string m_password = "";

        /// <summary>
        /// The password button.
        /// </summary>
        Button? okButton;

        /// <summary>
        /// The cancel button.
        /// </summary>
        Button? cancelButton;

        CustomizedEntry? PasswordEntry;

        SfTextInputLayout? PasswordBox;

        internal event EventHandler<EventArgs>? PasswordSubmitted;

        internal Command? OKCommand;

        internal string? Password
        { get => m_password; }

        internal PasswordDialogThemeSettings? PasswordDialogSettings { get; set; }
        /// <summary>
        /// Notifies invalid password.
        /// </summary>
        internal async void NotifyInvalidPassword()
        {
            if (SystemServicesHelper.IsScreenReaderOn() && passwordErrorText != null)
            {
                SemanticScreenReader.Default?.Announce(passwordErrorText);
                await Task.Delay(1000);
            }
            DispatcherUtils.Dispatch(this, () =>
            {
                if (PasswordBox != null)
                    PasswordBox!.HasError = true;
                PasswordEntry?.Focus();
            });
            
        }
        internal void ApplyStyleForButtons()
        {
            if (PasswordDialogSettings != null)
            {
                if (okButton is MaterialTextButton textButton1)
                {
                    textButton1.NormalTextColor = PasswordDialogSettings.OkButtonTextColor;
                    textButton1.HoverTextColor = PasswordDialogSettings.OkButtonHoverTextColor;
                    textButton1.PressedTextColor = PasswordDialogSettings.OkButtonPressedTextColor;
                    textButton1.DisabledTextColor = PasswordDialogSettings.OkButtonDisabledTextColor;
                    textButton1.NormalBackgroundColor = PasswordDialogSettings.OkButtonBackgroundColor;
                    textButton1.HoverBackgroundColor = PasswordDialogSettings.OkButtonHoverBackgroundColor;
                    textButton1.PressedBackgroundColor = PasswordDialogSettings.OkButtonPressedBackgroundColor;
                    textButton1.DisabledBackgroundColor = PasswordDialogSettings.OkButtonDisabledBackgroundColor;
                    textButton1.NormalBorderColor = PasswordDialogSettings.OkButtonBorderColor;
                    textButton1.HoverBorderColor = PasswordDialogSettings.OkButtonHoverBorderColor;
                    textButton1.PressedBorderColor = PasswordDialogSettings.OkButtonPressedBorderColor;
                    textButton1.DisabledBorderColor = PasswordDialogSettings.OkButtonDisabledBorderColor;
                    textButton1.NormalBorderThickness = PasswordDialogSettings.OkButtonBorderThickness;
                    textButton1.HoverBorderThickness = PasswordDialogSettings.OkButtonHoverBorderThickness;
                    textButton1.PressedBorderThickness = PasswordDialogSettings.OkButtonPressedBorderThickness;
                    textButton1.DisabledBorderThickness = PasswordDialogSettings.OkButtonDisabledBorderThickness;
                    textButton1.NormalFontSize = PasswordDialogSettings.OkButtonFontSize;
                    textButton1.NormalCornerRadius = PasswordDialogSettings.OkButtonCornerRadius;
                }
                if (cancelButton is MaterialTextButton textButton2)
                {
                    textButton2.NormalTextColor = PasswordDialogSettings.CancelButtonTextColor;
                    textButton2.HoverTextColor = PasswordDialogSettings.CancelButtonHoverTextColor;
                    textButton2.PressedTextColor = PasswordDialogSettings.CancelButtonPressedTextColor;
                    textButton2.DisabledTextColor = PasswordDialogSettings.CancelButtonDisabledTextColor;
                    textButton2.NormalBackgroundColor = PasswordDialogSettings.CancelButtonBackgroundColor;
                    textButton2.HoverBackgroundColor = PasswordDialogSettings.CancelButtonHoverBackgroundColor;
                    textButton2.PressedBackgroundColor = PasswordDialogSettings.CancelButtonPressedBackgroundColor;
                    textButton2.DisabledBackgroundColor = PasswordDialogSettings.CancelButtonDisabledBackgroundColor;
                    textButton2.NormalBorderColor = PasswordDialogSettings.CancelButtonBorderColor;
                    textButton2.HoverBorderColor = PasswordDialogSettings.CancelButtonHoverBorderColor;
                    textButton2.PressedBorderColor = PasswordDialogSettings.CancelButtonPressedBorderColor;
                    textButton2.DisabledBorderColor = PasswordDialogSettings.CancelButtonDisabledBorderColor;
                    textButton2.NormalBorderThickness = PasswordDialogSettings.CancelButtonBorderThickness;
                    textButton2.HoverBorderThickness = PasswordDialogSettings.CancelButtonHoverBorderThickness;
                    textButton2.PressedBorderThickness = PasswordDialogSettings.CancelButtonPressedBorderThickness;
                    textButton2.DisabledBorderThickness = PasswordDialogSettings.CancelButtonDisabledBorderThickness;
                    textButton2.NormalFontSize = PasswordDialogSettings.CancelButtonFontSize;
                    textButton2.NormalCornerRadius = PasswordDialogSettings.CancelButtonCornerRadius;
                    
                }
                if (CloseButton is MaterialIconButton iconCloseButton)
                {
                    iconCloseButton.NormalBackgroundColor = PasswordDialogSettings.CloseButtonBackgroundColor;
                    iconCloseButton.HoverBackgroundColor = PasswordDialogSettings.CloseButtonHoverBackgroundColor;
                    iconCloseButton.PressedBackgroundColor = PasswordDialogSettings.CloseButtonPressedBackgroundColor;
                    iconCloseButton.NormalBorderColor = PasswordDialogSettings.CloseButtonIconBorderColor;
                    iconCloseButton.HoverBorderColor = PasswordDialogSettings.CloseButtonHoverIconBorderColor;
                    iconCloseButton.PressedBorderColor = PasswordDialogSettings.CloseButtonPressedIconBorderColor;
                    iconCloseButton.NormalBorderThickness = PasswordDialogSettings.CloseButtonIconBorderThickness;
                    iconCloseButton.HoverBorderThickness = PasswordDialogSettings.CloseButtonHoverIconBorderThickness;
                    iconCloseButton.PressedBorderThickness = PasswordDialogSettings.CloseButtonPressedIconBorderThickness;
                    iconCloseButton.NormalTextColor = PasswordDialogSettings.CloseButtonIconForegroundColor;
                    iconCloseButton.HoverTextColor = PasswordDialogSettings.CloseButtonHoverIconForegroundColor;
                    iconCloseButton.PressedTextColor = PasswordDialogSettings.CloseButtonPressedIconForegroundColor;
                    iconCloseButton.NormalFontSize = PasswordDialogSettings.CloseButtonFontSize;
                }
                if (PasswordBox != null)
                {
                    PasswordBox.OutlineCornerRadius = PasswordDialogSettings.PasswordEntryOutlineCornerRadius;
                    PasswordBox.ContainerBackground = PasswordDialogSettings.PasswordEntryContainerBackground;
                    PasswordBox.Stroke = PasswordDialogSettings.PasswordEntryStroke;
                    PasswordBox.UnfocusedStrokeThickness = PasswordDialogSettings.PasswordEntryUnFocusedStrokeThickness;
                    PasswordBox.FocusedStrokeThickness = PasswordDialogSettings.PasswordEntryFocusedStrokeThickness;
                    PasswordBox.ErrorLabelStyle = new LabelStyle()
                    {
                        TextColor = PasswordDialogSettings.PasswordEntryErrorTextColor,
                        FontSize = PasswordDialogSettings.PasswordEntryErrorTextFontSize
                    };
                } 
                if (PasswordEntry != null)
                    PasswordEntry.TextColor = PasswordDialogSettings.PasswordEntryTextColor;
                if (TitleLabel != null)
                {
                    TitleLabel.FontSize = PasswordDialogSettings.DialogTitleFontSize;
                    TitleLabel.TextColor = PasswordDialogSettings.DialogTitleTextColor;
                    TitleLabel.WidthRequest = 272.0;
                }
                if (description != null)
                {
                    description.FontSize = PasswordDialogSettings.DialogDescriptionFontSize;
                    description.TextColor = PasswordDialogSettings.DialogDescriptionTextColor;
                }
                if (Dialog != null)
                    Dialog.BackgroundColor = PasswordDialogSettings.DialogBackgroundColor;
                if (BackgroundContent.StrokeShape is Microsoft.Maui.Controls.Shapes.RoundRectangle roundRect)
                    roundRect.CornerRadius = PasswordDialogSettings.DialogCornerRadius;
                BackgroundContent.BackgroundColor = PasswordDialogSettings.DialogBorderColor;
                BackgroundContent.StrokeThickness = PasswordDialogSettings.DialogBorderThickness;
            }
        }
        internal PasswordDialog()
        {
            Title = SfPdfViewerResources.GetLocalizedString("EnterPassword");
            AddBody(CreateBody());
            var optionTopMargin = 0D;
            optionTopMargin = -12.0;
            
            AddFooterOptions(CreateOptions()!, new Thickness(0, optionTopMargin, 0, 0));
        }

       private VerticalStackLayout CreateBody()
        {
            VerticalStackLayout verticalStack = new VerticalStackLayout()
            {
                Padding = 0,
                Spacing = 5
            };
            verticalStack.Children.Add(CreateDescription());
            verticalStack.Children.Add(CreatePasswordBox());
            return verticalStack;
        }

        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            if (Parent != null)
                PasswordBox?.Focus();
        }

        private Label CreateDescription()
        {
            description = new Label
            {
                Text = SfPdfViewerResources.GetLocalizedString("RequestPassword"),
                MaximumWidthRequest = 312,
                LineHeight = 1.25,
                FontSize = 14,
                FontAutoScalingEnabled = false,
                TextColor = Color.FromRgba("#49454F"),
                LineBreakMode = LineBreakMode.WordWrap
            };
            description.SetAccessibility("", "", 0);
            return description;
        }

        private SfTextInputLayout CreatePasswordBox()
        {
            PasswordEntry = new CustomizedEntry();
            PasswordEntry.TextColor = Color.FromArgb("#49454F");
            PasswordEntry.FontAutoScalingEnabled = false;
            PasswordEntry.IsTextPredictionEnabled = false;
            PasswordEntry.TextChanged += PasswordEntry_TextChanged;
            PasswordEntry.Completed += PasswordEntryCompleted;

            var entryId = CreateAutomationId("Entry");
            PasswordEntry.AutomationId = entryId;

            PasswordBox = new SfTextInputLayout()
            {
                Content = PasswordEntry,
                ErrorText = passwordErrorText != null ? passwordErrorText : "Check your password",
                ContainerType = ContainerType.Filled,
                FocusedStrokeThickness = 1,
                WidthRequest = 312,
                ShowHint = false,
                EnablePasswordVisibilityToggle = true
            };
            VisualStateGroupList visualStateGroupList = new VisualStateGroupList();
            var visualStateGroup = new VisualStateGroup
            {
                Name = "CommonStates"
            };
            var normalState = new VisualState
            {
                Name = "Normal"
            };
            var normalStateStrokeSetter = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = Color.FromArgb("#79747E")
            };
            normalState.Setters.Add(normalStateStrokeSetter);
            var focusedState = new VisualState
            {
                Name = "Focused"
            };
            var focusedStateStrokeSetter = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = Color.FromArgb("#6750A4")
            };
            focusedState.Setters.Add(focusedStateStrokeSetter);
            var errorState = new VisualState
            {
                Name = "Error"
            };
            var errorStateStrokeSetter = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = Color.FromArgb("#B3261E")
            };
            errorState.Setters.Add(errorStateStrokeSetter);
            visualStateGroup.States.Add(normalState);
            visualStateGroup.States.Add(focusedState);
            visualStateGroup.States.Add(errorState);
            visualStateGroupList.Add(visualStateGroup);
            var visualStateSetter = new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroupList
            };
            var style = new Microsoft.Maui.Controls.Style(typeof(SfTextInputLayout));
            style.Setters.Add(visualStateSetter);
            ResourceDictionary resourceDictionary = new ResourceDictionary();
            resourceDictionary.Add(style);
            Resources = resourceDictionary;
            PasswordBox.Style = style;
            var verticalOffset = 16.0;
            verticalOffset = 6;
            var oldPadding = PasswordBox.InputViewPadding;
            PasswordBox.InputViewPadding = new Thickness(oldPadding.Left, verticalOffset, oldPadding.Right, verticalOffset);

            PasswordEntry.SetAccessibility("", "Enter password here", 0);
            return PasswordBox;
        }
        private void PasswordEntryCompleted(object? sender, EventArgs e)
        {
            ExecuteOkCommand();
        }
        private void PasswordEntry_TextChanged(object? sender, Microsoft.Maui.Controls.TextChangedEventArgs e)
        {
            m_password = e.NewTextValue;
            if (PasswordBox != null && PasswordBox.HasError)
                PasswordBox.HasError = false;
            OKCommand?.ChangeCanExecute();
        }

        private List<Button>? CreateOptions()
        {
            cancelButton = CreateTextButton(SfPdfViewerResources.GetLocalizedString("Cancel")!);
            cancelButton.WidthRequest = 114;
            cancelButton.LineBreakMode = LineBreakMode.NoWrap;
            cancelButton.FontAutoScalingEnabled = false;
            var cancelButtonAutomationId = CreateAutomationId("CancelButton");
            cancelButton.AutomationId = cancelButtonAutomationId;
            cancelButton.Released += CancelButton_Clicked;


            okButton = CreateTextButton(SfPdfViewerResources.GetLocalizedString("Ok")!);
            okButton.FontAutoScalingEnabled = false;
            okButton.WidthRequest = 106;
            okButton.LineBreakMode = LineBreakMode.NoWrap;
            var okButtonAutomationId = CreateAutomationId("OkButton");
            okButton.AutomationId = okButtonAutomationId;
            OKCommand = new Command(ExecuteOkCommand, () =>
            {
                return PasswordEntry != null && PasswordEntry.Text != null && PasswordEntry.Text.Length > 0;
            });
            okButton.Command = OKCommand;
            List<Button>? buttons = new List<Button>() { cancelButton, okButton };
            return buttons;
        }

        private void ExecuteOkCommand()
        {
            
            PasswordSubmitted?.Invoke(this, EventArgs.Empty);
        }

        private void CancelButton_Clicked(object? sender, EventArgs e)
        {
            ResetButtonStyleOnClose(sender);
            Close();
        }
        private string CreateAutomationId(string viewName)
        {
            return (Name + viewName).Replace(" ", "");
        }

        internal void Reset()
        {
            m_password = "";
            if (PasswordEntry != null)
            {
                PasswordEntry.Text = "";
            }
        }

        protected override void OnClose()
        {
            Reset();
            base.OnClose();
        }
    }
}
