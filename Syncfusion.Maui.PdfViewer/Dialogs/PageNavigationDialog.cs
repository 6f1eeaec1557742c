/*
 * Builds the page-number prompt for the PDF viewer inside the DialogBase frame: a title, a
 * description label, a numeric entry wrapped in an outlined SfTextInputLayout, and Cancel and Ok
 * footer buttons. Every edit of the entry is parsed into SubmittedPageNumber, with 0 for any text
 * that is not an int. Pressing Ok or completing the entry raises PageNavigationSubmitted and then
 * closes; Cancel closes without raising it. The OnClose override clears the title, description,
 * entry text and number, so text given through SetContent lasts only until the next close. Every
 * color comes from a bindable property whose default applies until OnControlThemeChanged links it
 * to a theme resource key, and the constructor reads those properties once while styling the
 * views.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Implements IThemeElement so the theme system can call OnControlThemeChanged and
    /// OnCommonThemeChanged. TitleLabel, CloseButton, Dialog, BackgroundContent, Title, AddBody,
    /// AddFooterOptions, Close and ResetButtonStyleOnClose are used here but declared in
    /// DialogBase, so this class only adds its body, footer and colors to that frame.
    /// </summary>
    internal class PageNavigationDialog : DialogBase, IThemeElement
    {
        #region Field

        #region Views

        /// <summary>
        /// Created by CreateDescription during construction and has no text until SetContent
        /// supplies it. SetContent and OnClose check it for null, so a call made before
        /// construction finishes is ignored instead of throwing.
        /// </summary>
        private Microsoft.Maui.Controls.Label DescriptionLabel;

        /// <summary>
        /// Internal, so other viewer code can read or set its text. Setting Text from outside still
        /// goes through PageEntry_TextChanged, which keeps SubmittedPageNumber in step with
        /// whatever the entry shows.
        /// </summary>
        internal CustomizedEntry PageEntry;

        /// <summary>
        /// Outlined container around PageEntry. Its stroke color changes with the Normal, Focused
        /// and Error visual states set up by the style built in CreatePageBox.
        /// </summary>
        private SfTextInputLayout PageBox;

        #endregion

        #region Numeric variable

        /// <summary>
        /// Holds the int parsed from the latest entry text, or 0 when the text is empty or cannot
        /// be parsed. No page-range check is done here: "-5" stores -5 and "0" stores 0, the same
        /// value as unparsable text. OnClose resets it to 0.
        /// </summary>
        internal int SubmittedPageNumber;

        #endregion

        #region Events

        /// <summary>
        /// Raised by both OkButton_Clicked and PageEntry_Completed just before Close, with this
        /// dialog as sender and EventArgs.Empty, so handlers must read SubmittedPageNumber from the
        /// dialog itself and should do so inside the handler, because OnClose sets it back to 0.
        /// </summary>
        internal event EventHandler<EventArgs> PageNavigationSubmitted;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Construction runs in a fixed order: theme resources are applied, the title, close button
        /// and frame are colored and sized, then the body and footer are added, and the
        /// PropertyChanged hook is attached last. After AddBody returns, DescriptionLabel,
        /// PageEntry and PageBox are all non-null.
        /// </summary>
        internal PageNavigationDialog()
        {
            // Apply dynamic styling to the dialog
            ApplyDynamicStyles();

            // The color properties are read here and their current values are copied into the
            // views; nothing binds them, so ApplyDynamicStyles has to run first for theme values
            // rather than the property defaults to end up on screen.
            if (TitleLabel != null)
                TitleLabel.TextColor = PageNavigationDialogTitleTextColor;

            // TextColor is set whatever kind of button CloseButton is; the full set of state
            // colors below is applied only when it is a MaterialIconButton.
            if (CloseButton != null)
            {
                CloseButton.TextColor = PageNavigationDialogCloseTextColor;
                CloseButton.Clicked += CloseButton_Clicked;
            }

            // Close button: set dynamic icon button colors for all states
            if (CloseButton is MaterialIconButton iconButton)
            {
                // Twelve assignments: text, background and border colors for the normal, hover,
                // pressed and disabled states, each copied once from the matching CloseButton
                // property declared further down.
                iconButton.NormalTextColor = PageNavigationDialogCloseTextColor;
                iconButton.HoverTextColor = PageNavigationDialogCloseButtonHoverTextColor;
                iconButton.PressedTextColor = PageNavigationDialogCloseButtonPressedTextColor;
                iconButton.DisabledTextColor = PageNavigationDialogCloseButtonDisabledTextColor;
                iconButton.NormalBackgroundColor = PageNavigationDialogCloseButtonNormalBackgroundColor;
                iconButton.HoverBackgroundColor = PageNavigationDialogCloseButtonHoverBackgroundColor;
                iconButton.PressedBackgroundColor = PageNavigationDialogCloseButtonPressedBackgroundColor;
                iconButton.DisabledBackgroundColor = PageNavigationDialogCloseButtonDisabledBackgroundColor;
                iconButton.NormalBorderColor = PageNavigationDialogCloseButtonNormalBorderColor;
                iconButton.HoverBorderColor = PageNavigationDialogCloseButtonHoverBorderColor;
                iconButton.PressedBorderColor = PageNavigationDialogCloseButtonPressedBorderColor;
                iconButton.DisabledBorderColor = PageNavigationDialogCloseButtonDisabledBorderColor;
            }

            // Every layout change in this block is skipped when DialogBase has not created Dialog,
            // so the dialog then keeps the base sizes.
            if (Dialog != null)
            {
                // Dialog takes the background color and BackgroundContent the border color. Both
                // properties declare the same default value, so the two surfaces look alike until
                // a theme sets them apart.
                Dialog.BackgroundColor = PageNavigationDialogBackgroundColor;
                this.BackgroundContent.BackgroundColor = PageNavigationDialogBorderColor;
                // Fixed 312 by 212 size. The description's MaximumWidthRequest of 312 and the page
                // box WidthRequest of 264 are chosen to fit inside this width.
                Dialog.HeightRequest = 212;
                Dialog.WidthRequest = 312;
                // Row 0 gets 32 and row 1 gets 60. Indexing RowDefinitions[1] requires the base
                // grid to define at least two rows; with fewer it throws
                // ArgumentOutOfRangeException.
                Dialog.RowDefinitions[0].Height = 32;
                Dialog.RowDefinitions[1].Height = 60;
                // Follows the base layout: the first child of Dialog must be a Grid whose first
                // child is a Label. If the structure differs, the pattern match fails and the
                // title simply keeps its base font size of 24 or otherwise.
                if (Dialog.Children[0] is Grid gridView && gridView.Children[0] is Label titleLabel)
                    titleLabel.FontSize = 24;
            }

            // CreateBody builds the description label and the page box, and through them assigns
            // DescriptionLabel, PageEntry and PageBox, so this call must come before anything that
            // uses those fields.
            AddBody(CreateBody());
            // 14 units of top padding separate the footer buttons from the body; the left, right
            // and bottom sides get none.
            var padding = new Thickness(0, 14, 0, 0);
            AddFooterOptions(CreateOptions(), padding);
            // Attached after all setup so that property changes made during construction, such as
            // the Resources assignment in CreatePageBox, do not try to focus the entry.
            PropertyChanged += PageNavigationDialog_PropertyChanged;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every property change of the dialog, not only IsVisible. Whenever the dialog is
        /// visible at that moment, focus goes to PageEntry, so showing the dialog puts the caret in
        /// the page box. The null-conditional guards the time before CreatePageBox has run.
        /// </summary>
        private void PageNavigationDialog_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                PageEntry?.Focus();
            }
        }

        /// <summary>
        /// Builds the label that shows the text passed to SetContent. LineHeight is a multiple of
        /// the font size, so the 14-point text gets lines about 17.5 high (14 × 1.25).
        /// </summary>
        private Label CreateDescription()
        {
            DescriptionLabel = new Label()
            {
                VerticalOptions = LayoutOptions.Start,
                MaximumWidthRequest = 312,
                LineHeight=1.25,
                FontSize = 14,
                TextColor = PageNavigationDialogTextColor
            };
            DescriptionLabel.SetAccessibility(string.Empty, string.Empty);
            return DescriptionLabel;
        }

        /// <summary>
        /// Stacks the description above the page box with 5 units between them. The negative margin
        /// of -10 on the left, -14 at the top and -10 at the bottom pulls the body out into the
        /// padding that the base frame places around it.
        /// </summary>
        private VerticalStackLayout CreateBody()
        {
            var stackLayout = new VerticalStackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(-10, -14, 0, -10),
                Spacing = 5
            };

            // The order of adding sets the order on screen: description first, page box second.
            stackLayout.Children.Add(CreateDescription());
            stackLayout.Children.Add(CreatePageBox());
            return stackLayout;
        }

        /// <summary>
        /// Sets the dialog title and description text. Because OnClose clears both, this must be
        /// called again before each showing that needs text. The description is skipped when the
        /// label does not exist yet.
        /// </summary>
        internal void SetContent(string title, string description)
        {
            this.Title = title;
            if (DescriptionLabel != null)
            {
                DescriptionLabel.Text = description;
            }
        }

        /// <summary>
        /// Creates PageEntry, wraps it in PageBox, and attaches a style whose visual states change
        /// the box's stroke color. It assigns the PageEntry and PageBox fields and replaces the
        /// dialog's Resources as side effects.
        /// </summary>
        private SfTextInputLayout CreatePageBox()
        {
            PageEntry = new CustomizedEntry();
            // The id is this dialog's Name plus "Entry" with all spaces removed; a Name of "Go To"
            // would give "GoToEntry".
            string virtualViewId = CreateAutomationId("Entry");
            PageEntry.AutomationId = virtualViewId;
            PageEntry.TextColor = PageNavigationDialogTextColor;
            // Text prediction is off because a page number is a plain number. Turning off font
            // auto-scaling keeps the 20-point size from growing or shrinking with the system
            // text-size setting.
            PageEntry.IsTextPredictionEnabled = false;
            PageEntry.FontAutoScalingEnabled = false;
            // TextChanged keeps SubmittedPageNumber current on every keystroke. Completed submits
            // and closes, the same as pressing Ok.
            PageEntry.TextChanged += PageEntry_TextChanged;
            PageEntry.Completed += PageEntry_Completed;
            PageEntry.FontSize = 20;
            // Keyboard.Numeric selects the soft keyboard layout; the TextChanged parse still
            // handles whatever text arrives.
            PageEntry.Keyboard = Keyboard.Numeric;

            // The container uses the dialog background color as a brush created once here. With
            // ShowHint off and ReserveSpaceForAssistiveLabels off, the box has no height reserved
            // for a hint or helper text, only for the input. A FocusedStrokeThickness of 1 keeps
            // the outline from thickening on focus.
            PageBox = new SfTextInputLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                ContainerType = ContainerType.Outlined,
                ContainerBackground = new SolidColorBrush(PageNavigationDialogBackgroundColor),
                Content = this.PageEntry,
                WidthRequest = 264,
                ReserveSpaceForAssistiveLabels = false,
                ShowHint = false,
                FocusedStrokeThickness = 1,
            };

            // Builds a "CommonStates" group holding three states: Normal, Focused and Error. Each
            // state changes only SfTextInputLayout.StrokeProperty, so switching state recolors the
            // outline and leaves everything else as it is.
            var container = new VisualStateGroupList();
            var visualStateGroup = new VisualStateGroup
            {
                Name = "CommonStates"
            };

            var normal = new VisualState
            {
                Name = "Normal"
            };

            // The setter Value holds the color read at this moment. The setters for the other two
            // states below take their colors the same way.
            var normalStroke = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = PageNavigationDialogPageBoxNormalStateColor
            };

            normal.Setters.Add(normalStroke);
            var focused = new VisualState
            {
                Name = "Focused"
            };

            var focusedStroke = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = PageNavigationDialogPageBoxFocusedStateColor
            };

            focused.Setters.Add(focusedStroke);
            // Error is a state name that the visual state manager can be asked to enter. While in
            // it, the outline uses PageNavigationDialogPageBoxErrorStateColor.
            var error = new VisualState
            {
                Name = "Error"
            };

            var errorStroke = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = PageNavigationDialogPageBoxErrorStateColor
            };

            error.Setters.Add(errorStroke);
            visualStateGroup.States.Add(normal);
            visualStateGroup.States.Add(focused);
            visualStateGroup.States.Add(error);
            // The group list is attached through a Style setter on
            // VisualStateManager.VisualStateGroupsProperty, which is how visual states are
            // attached to a control from code instead of from XAML.
            container.Add(visualStateGroup);

            var visualstate = new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = container
            };

            // The style targets SfTextInputLayout and is added without a key, so it acts as an
            // implicit style for every SfTextInputLayout under this dialog.
            var containerStyle = new Style(typeof(SfTextInputLayout));
            containerStyle.Setters.Add(visualstate);
            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Add(containerStyle);
            // Assigning a new ResourceDictionary replaces whatever the dialog's Resources held
            // before, not merges with it.
            this.Resources = resourceDictionary;
            // The style is also set directly on PageBox, so the box gets the visual states even
            // without depending on the implicit style lookup.
            this.PageBox.Style = containerStyle;

            double verticalPadding = 10;
            // Only the top and bottom padding change, to 10 each. The left and right values are
            // read back from the current InputViewPadding so they keep their defaults.
            PageBox.InputViewPadding = new Thickness(PageBox.InputViewPadding.Left, verticalPadding, PageBox.InputViewPadding.Right, verticalPadding);
            // The accessibility hint comes from the localized "PageNumberHint" string, with the
            // fixed English text used when the lookup returns null.
            PageEntry.SetAccessibility(string.Empty, SfPdfViewerResources.GetLocalizedString("PageNumberHint") ?? "Enter page number here");
            return PageBox;
        }

        /// <summary>
        /// Pressing the keyboard's return or done key submits exactly as Ok does: the event is
        /// raised first, while SubmittedPageNumber still holds the parsed value, and Close follows.
        /// Unlike Cancel, this path does not call ResetButtonStyleOnClose.
        /// </summary>
        private void PageEntry_Completed(object? sender, EventArgs e)
        {
            PageNavigationSubmitted?.Invoke(this, EventArgs.Empty);
            Close();
        }

        /// <summary>
        /// Builds automation ids from the dialog Name plus a view suffix. Removing spaces keeps
        /// each id one token; with a Name of "Page Nav", "OkButton" gives "PageNavOkButton".
        /// </summary>
        private string CreateAutomationId(string viewName)
        {
            return (this.Name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// int.TryParse with default settings accepts optional surrounding white space and a
        /// leading sign. "12" stores 12, " 7 " stores 7, "-3" stores -3, while "", "3a", "1.5" and
        /// "99999999999", which overflows int, all store 0. An invalid value therefore cannot be
        /// told apart from a real 0.
        /// </summary>
        private void PageEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (int.TryParse(e.NewTextValue, out int pageNumber))
            {
                this.SubmittedPageNumber = pageNumber;
            }
            else
            {
                this.SubmittedPageNumber = 0;
            }
        }
        #endregion

        #region Options Methods

        /// <summary>
        /// A method to handle options in dialog.
        /// </summary>
        private List<Button> CreateOptions()
        {
            // The Cancel button's label comes from the localized "Cancel" string. CreateTextButton
            // is declared in the base, and the returned Button may or may not be a
            // MaterialTextButton.
            Button buttonView = CreateTextButton(SfPdfViewerResources.GetLocalizedString("Cancel"));
            buttonView.Clicked += CancelButton_Clicked;
            // Auto-scaling is turned off on both footer buttons so their text stays the same size
            // with large system fonts, in line with the entry.
            buttonView.FontAutoScalingEnabled = false;
            // Gives the Cancel button an id ending in "CancelButton", built from the dialog Name
            // the same way as the entry's id.
            string cancelVirtualViewId = CreateAutomationId("CancelButton");
            buttonView.AutomationId = cancelVirtualViewId;

            // Cancel button: always set dynamic colors for all states
            if (buttonView is MaterialTextButton materialTextButton)
            {
                // Twelve assignments copy the Cancel color properties into the button: text,
                // background and border for the normal, hover, pressed and disabled states. A
                // button of any other type keeps only its default look.
                materialTextButton.NormalTextColor = PageNavigationDialogCancelButtonTextColor;
                materialTextButton.HoverTextColor = PageNavigationDialogCancelButtonHoverTextColor;
                materialTextButton.PressedTextColor = PageNavigationDialogCancelButtonPressedTextColor;
                materialTextButton.DisabledTextColor = PageNavigationDialogCancelButtonDisabledTextColor;
                materialTextButton.NormalBackgroundColor = PageNavigationDialogCancelButtonNormalBackgroundColor;
                materialTextButton.HoverBackgroundColor = PageNavigationDialogCancelButtonHoverBackgroundColor;
                materialTextButton.PressedBackgroundColor = PageNavigationDialogCancelButtonPressedBackgroundColor;
                materialTextButton.DisabledBackgroundColor = PageNavigationDialogCancelButtonDisabledBackgroundColor;
                materialTextButton.NormalBorderColor = PageNavigationDialogCancelButtonNormalBorderColor;
                materialTextButton.HoverBorderColor = PageNavigationDialogCancelButtonHoverBorderColor;
                materialTextButton.PressedBorderColor = PageNavigationDialogCancelButtonPressedBorderColor;
                materialTextButton.DisabledBorderColor = PageNavigationDialogCancelButtonDisabledBorderColor;
            }

            // The Ok button's label comes from the localized "Ok" string, and its automation id
            // ends in "OkButton".
            Button doneButtonView = CreateTextButton(SfPdfViewerResources.GetLocalizedString("Ok"));
            doneButtonView.FontAutoScalingEnabled = false;
            string okVirtualViewId = CreateAutomationId("OkButton");
            doneButtonView.AutomationId = okVirtualViewId;

            // Ok button: always set dynamic colors for all states
            if (doneButtonView is MaterialTextButton materialTextButton1)
            {
                // Twelve assignments match the Cancel block but read the Ok color properties, so a
                // theme can style the two buttons on their own even though their defaults are the
                // same.
                materialTextButton1.NormalTextColor = PageNavigationDialogOkButtonTextColor;
                materialTextButton1.HoverTextColor = PageNavigationDialogOkButtonHoverTextColor;
                materialTextButton1.PressedTextColor = PageNavigationDialogOkButtonPressedTextColor;
                materialTextButton1.DisabledTextColor = PageNavigationDialogOkButtonDisabledTextColor;
                materialTextButton1.NormalBackgroundColor = PageNavigationDialogOkButtonNormalBackgroundColor;
                materialTextButton1.HoverBackgroundColor = PageNavigationDialogOkButtonHoverBackgroundColor;
                materialTextButton1.PressedBackgroundColor = PageNavigationDialogOkButtonPressedBackgroundColor;
                materialTextButton1.DisabledBackgroundColor = PageNavigationDialogOkButtonDisabledBackgroundColor;
                materialTextButton1.NormalBorderColor = PageNavigationDialogOkButtonNormalBorderColor;
                materialTextButton1.HoverBorderColor = PageNavigationDialogOkButtonHoverBorderColor;
                materialTextButton1.PressedBorderColor = PageNavigationDialogOkButtonPressedBorderColor;
                materialTextButton1.DisabledBorderColor = PageNavigationDialogOkButtonDisabledBorderColor;
            }

            // The Ok handler is attached after styling, while Cancel's was attached right after
            // creation. Either order works, because no click can happen during construction.
            doneButtonView.Clicked += OkButton_Clicked;
            // The list is Cancel first, then Ok, and AddFooterOptions receives the buttons in this
            // order.
            List<Button> options = new List<Button>() { buttonView, doneButtonView };
            return options;
        }

        /// <summary>
        /// Raises PageNavigationSubmitted and then closes. The dialog itself does not check the
        /// number, so a value of 0 from empty or invalid text is still submitted and the handler
        /// has to reject it.
        /// </summary>
        private void OkButton_Clicked(object sender, EventArgs e)
        {
            // Trigger the PageNavigationSubmitted event
            PageNavigationSubmitted?.Invoke(this, EventArgs.Empty);
            Close();
        }

        /// <summary>
        /// Passes the pressed button to the base's ResetButtonStyleOnClose and then closes. No
        /// event is raised, so listeners learn nothing of the cancel except through the base's
        /// close behavior.
        /// </summary>
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            ResetButtonStyleOnClose(sender);
            this.Close();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Clears every piece of state the dialog holds, so the next showing starts empty: title,
        /// description, entry text and parsed number. base.OnClose runs last, after the reset.
        /// </summary>
        protected override void OnClose()
        {
            this.Title = "";
            if (this.DescriptionLabel != null)
                this.DescriptionLabel.Text = "";
            // Setting the entry text to empty raises TextChanged when the text was not already
            // empty, and that alone would set the number to 0.
            if (this.PageEntry != null)
                this.PageEntry.Text = "";
            // This explicit reset also covers the case where the text was already empty and no
            // TextChanged fired, for example after the number was set directly from outside.
            this.SubmittedPageNumber = 0;
            base.OnClose();
        }
        #endregion

        #region Dynamic Styling Properties

        #region Dialog Properties

        /// <summary>
        /// Each color follows the same pattern: a static BindableProperty created with a default
        /// color, plus an internal wrapper that goes through GetValue and SetValue. The default
        /// applies until SetDynamicResource links the property to a resource key, or until code
        /// sets the property directly.
        /// </summary>
        static readonly BindableProperty PageNavigationDialogBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#EEE8F4"));

        /// <summary>
        /// Read for the Dialog background and for the PageBox container brush; both reads happen
        /// once, during construction.
        /// </summary>
        internal Color PageNavigationDialogBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogBackgroundColorProperty);
            set => SetValue(PageNavigationDialogBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#EEE8F4"));

        /// <summary>
        /// Read once, for BackgroundContent's background color in the constructor.
        /// </summary>
        internal Color PageNavigationDialogBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogBorderColorProperty);
            set => SetValue(PageNavigationDialogBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#49454F"));

        /// <summary>
        /// Shared by the description label and the entry text, and copied into both when they are
        /// created.
        /// </summary>
        internal Color PageNavigationDialogTextColor
        {
            get => (Color)GetValue(PageNavigationDialogTextColorProperty);
            set => SetValue(PageNavigationDialogTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        /// <summary>
        /// The Cancel button's normal-state text color; hover, pressed and disabled text each have
        /// their own property in the Cancel group.
        /// </summary>
        internal Color PageNavigationDialogCancelButtonTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonTextColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        /// <summary>
        /// The Ok button's normal-state text color, used the same way as the Cancel one above.
        /// </summary>
        internal Color PageNavigationDialogOkButtonTextColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonTextColorProperty);
            set => SetValue(PageNavigationDialogOkButtonTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#49454F"));

        /// <summary>
        /// Used twice in the constructor: once as CloseButton.TextColor and once as the icon
        /// button's NormalTextColor, so the close glyph matches whether or not the state colors
        /// apply.
        /// </summary>
        internal Color PageNavigationDialogCloseTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseTextColorProperty);
            set => SetValue(PageNavigationDialogCloseTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogTitleTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogTitleTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1C1B1F"));

        /// <summary>
        /// Copied to TitleLabel's text color once, in the constructor, when TitleLabel exists.
        /// </summary>
        internal Color PageNavigationDialogTitleTextColor
        {
            get => (Color)GetValue(PageNavigationDialogTitleTextColorProperty);
            set => SetValue(PageNavigationDialogTitleTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogPageBoxNormalStateColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogPageBoxNormalStateColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#79747E"));

        /// <summary>
        /// Outline color of the page box while it is neither focused nor in the error state; taken
        /// into the Normal state setter in CreatePageBox.
        /// </summary>
        internal Color PageNavigationDialogPageBoxNormalStateColor
        {
            get => (Color)GetValue(PageNavigationDialogPageBoxNormalStateColorProperty);
            set => SetValue(PageNavigationDialogPageBoxNormalStateColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogPageBoxFocusedStateColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogPageBoxFocusedStateColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        /// <summary>
        /// Outline color while the entry has focus; taken into the Focused state setter.
        /// </summary>
        internal Color PageNavigationDialogPageBoxFocusedStateColor
        {
            get => (Color)GetValue(PageNavigationDialogPageBoxFocusedStateColorProperty);
            set => SetValue(PageNavigationDialogPageBoxFocusedStateColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogPageBoxErrorStateColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogPageBoxErrorStateColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#B3261E"));

        /// <summary>
        /// Outline color for the Error visual state; taken into the Error state setter.
        /// </summary>
        internal Color PageNavigationDialogPageBoxErrorStateColor
        {
            get => (Color)GetValue(PageNavigationDialogPageBoxErrorStateColorProperty);
            set => SetValue(PageNavigationDialogPageBoxErrorStateColorProperty, value);
        }
        #endregion

        #region Ok Button Properties

        /// <summary>
        /// Eleven properties for the Ok button, covering background, border and text for hover,
        /// pressed and disabled, plus background and border for normal. Normal text uses
        /// PageNavigationDialogOkButtonTextColor above. Each one feeds one MaterialTextButton
        /// property in CreateOptions.
        /// </summary>
        static readonly BindableProperty PageNavigationDialogOkButtonNormalBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonNormalBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogOkButtonNormalBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonNormalBackgroundColorProperty);
            set => SetValue(PageNavigationDialogOkButtonNormalBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonNormalBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonNormalBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogOkButtonNormalBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonNormalBorderColorProperty);
            set => SetValue(PageNavigationDialogOkButtonNormalBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonHoverBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonHoverBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        /// <summary>
        /// Read once in CreateOptions as the Ok button's HoverBackgroundColor.
        /// </summary>
        internal Color PageNavigationDialogOkButtonHoverBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonHoverBackgroundColorProperty);
            set => SetValue(PageNavigationDialogOkButtonHoverBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonHoverTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonHoverTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        internal Color PageNavigationDialogOkButtonHoverTextColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonHoverTextColorProperty);
            set => SetValue(PageNavigationDialogOkButtonHoverTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonHoverBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonHoverBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        internal Color PageNavigationDialogOkButtonHoverBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonHoverBorderColorProperty);
            set => SetValue(PageNavigationDialogOkButtonHoverBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonPressedBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonPressedBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#261C1B1E"));

        internal Color PageNavigationDialogOkButtonPressedBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonPressedBackgroundColorProperty);
            set => SetValue(PageNavigationDialogOkButtonPressedBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonPressedTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonPressedTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        /// <summary>
        /// Read once in CreateOptions as the Ok button's PressedTextColor.
        /// </summary>
        internal Color PageNavigationDialogOkButtonPressedTextColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonPressedTextColorProperty);
            set => SetValue(PageNavigationDialogOkButtonPressedTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonPressedBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonPressedBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#001C1B1E"));

        internal Color PageNavigationDialogOkButtonPressedBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonPressedBorderColorProperty);
            set => SetValue(PageNavigationDialogOkButtonPressedBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonDisabledBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonDisabledBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogOkButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonDisabledBackgroundColorProperty);
            set => SetValue(PageNavigationDialogOkButtonDisabledBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonDisabledTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonDisabledTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#611C1B1F"));

        /// <summary>
        /// Read once in CreateOptions as the Ok button's DisabledTextColor.
        /// </summary>
        internal Color PageNavigationDialogOkButtonDisabledTextColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonDisabledTextColorProperty);
            set => SetValue(PageNavigationDialogOkButtonDisabledTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogOkButtonDisabledBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogOkButtonDisabledBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogOkButtonDisabledBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogOkButtonDisabledBorderColorProperty);
            set => SetValue(PageNavigationDialogOkButtonDisabledBorderColorProperty, value);
        }
        #endregion

        #region Cancel Button Properties

        /// <summary>
        /// The Cancel group mirrors the Ok group property for property and shares its defaults, so
        /// the two buttons look the same until a theme supplies different values for one of them.
        /// </summary>
        static readonly BindableProperty PageNavigationDialogCancelButtonNormalBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonNormalBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCancelButtonNormalBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonNormalBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonNormalBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonNormalBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonNormalBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCancelButtonNormalBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonNormalBorderColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonNormalBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonHoverBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonHoverBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        internal Color PageNavigationDialogCancelButtonHoverBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonHoverBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonHoverBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonHoverTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonHoverTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        /// <summary>
        /// Read once in CreateOptions as the Cancel button's HoverTextColor.
        /// </summary>
        internal Color PageNavigationDialogCancelButtonHoverTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonHoverTextColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonHoverTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonHoverBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonHoverBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        internal Color PageNavigationDialogCancelButtonHoverBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonHoverBorderColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonHoverBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonPressedBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonPressedBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#261C1B1E"));

        internal Color PageNavigationDialogCancelButtonPressedBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonPressedBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonPressedBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonPressedTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonPressedTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#6750A4"));

        internal Color PageNavigationDialogCancelButtonPressedTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonPressedTextColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonPressedTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonPressedBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonPressedBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#001C1B1E"));

        /// <summary>
        /// Read once in CreateOptions as the Cancel button's PressedBorderColor.
        /// </summary>
        internal Color PageNavigationDialogCancelButtonPressedBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonPressedBorderColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonPressedBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonDisabledBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonDisabledBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCancelButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonDisabledBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonDisabledBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonDisabledTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonDisabledTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#611C1B1F"));

        internal Color PageNavigationDialogCancelButtonDisabledTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonDisabledTextColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonDisabledTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCancelButtonDisabledBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCancelButtonDisabledBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        /// <summary>
        /// Read once in CreateOptions as the Cancel button's DisabledBorderColor.
        /// </summary>
        internal Color PageNavigationDialogCancelButtonDisabledBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCancelButtonDisabledBorderColorProperty);
            set => SetValue(PageNavigationDialogCancelButtonDisabledBorderColorProperty, value);
        }
        #endregion

        #region Close Button Properties

        /// <summary>
        /// Eleven properties for the close icon button, used only when CloseButton is a
        /// MaterialIconButton. Unlike the Ok and Cancel groups, the hover and pressed text defaults
        /// here are the same as the close text default rather than the footer button text default.
        /// </summary>
        static readonly BindableProperty PageNavigationDialogCloseButtonNormalBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonNormalBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCloseButtonNormalBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonNormalBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonNormalBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonNormalBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonNormalBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCloseButtonNormalBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonNormalBorderColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonNormalBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonHoverBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonHoverBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        internal Color PageNavigationDialogCloseButtonHoverBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonHoverBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonHoverBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonHoverTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonHoverTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#49454F"));

        /// <summary>
        /// Read once in the constructor as the close button's HoverTextColor.
        /// </summary>
        internal Color PageNavigationDialogCloseButtonHoverTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonHoverTextColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonHoverTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonHoverBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonHoverBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#1449454F"));

        internal Color PageNavigationDialogCloseButtonHoverBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonHoverBorderColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonHoverBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonPressedBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonPressedBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#261C1B1E"));

        internal Color PageNavigationDialogCloseButtonPressedBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonPressedBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonPressedBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonPressedTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonPressedTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#49454F"));

        internal Color PageNavigationDialogCloseButtonPressedTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonPressedTextColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonPressedTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonPressedBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonPressedBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#001C1B1E"));

        internal Color PageNavigationDialogCloseButtonPressedBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonPressedBorderColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonPressedBorderColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonDisabledBackgroundColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonDisabledBackgroundColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        /// <summary>
        /// Read once in the constructor as the close button's DisabledBackgroundColor.
        /// </summary>
        internal Color PageNavigationDialogCloseButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonDisabledBackgroundColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonDisabledBackgroundColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonDisabledTextColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonDisabledTextColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#611C1B1F"));

        internal Color PageNavigationDialogCloseButtonDisabledTextColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonDisabledTextColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonDisabledTextColorProperty, value);
        }

        static readonly BindableProperty PageNavigationDialogCloseButtonDisabledBorderColorProperty =
                        BindableProperty.Create(nameof(PageNavigationDialogCloseButtonDisabledBorderColor), typeof(Color), typeof(PageNavigationDialog), Color.FromArgb("#00000000"));

        internal Color PageNavigationDialogCloseButtonDisabledBorderColor
        {
            get => (Color)GetValue(PageNavigationDialogCloseButtonDisabledBorderColorProperty);
            set => SetValue(PageNavigationDialogCloseButtonDisabledBorderColorProperty, value);
        }
        #endregion
        #endregion

        #region Dynamic Styling Method
        /// <summary>
        /// Runs as the first step of the constructor, before any color property is read. It passes
        /// this dialog and the "SfPdfViewerTheme" key to ThemeElement.InitializeThemeResources.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Method to handle theme changes for dynamic styling.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Links every one of the 43 color properties declared above to a theme resource key.
            // Each key is the property name without "Property" and with "SfPdfViewer" in front, so
            // PageNavigationDialogBackgroundColorProperty maps to
            // "SfPdfViewerPageNavigationDialogBackgroundColor". A key missing from the resources
            // leaves the property at its default. For the copies taken in the constructor and
            // CreatePageBox to pick up theme colors, these links must already be in place when
            // those copies are made.
            SetDynamicResource(PageNavigationDialogBackgroundColorProperty, "SfPdfViewerPageNavigationDialogBackgroundColor");
            SetDynamicResource(PageNavigationDialogBorderColorProperty, "SfPdfViewerPageNavigationDialogBorderColor");
            SetDynamicResource(PageNavigationDialogTextColorProperty, "SfPdfViewerPageNavigationDialogTextColor");
            SetDynamicResource(PageNavigationDialogTitleTextColorProperty, "SfPdfViewerPageNavigationDialogTitleTextColor");
            SetDynamicResource(PageNavigationDialogPageBoxNormalStateColorProperty, "SfPdfViewerPageNavigationDialogPageBoxNormalStateColor");
            SetDynamicResource(PageNavigationDialogPageBoxFocusedStateColorProperty, "SfPdfViewerPageNavigationDialogPageBoxFocusedStateColor");
            SetDynamicResource(PageNavigationDialogPageBoxErrorStateColorProperty, "SfPdfViewerPageNavigationDialogPageBoxErrorStateColor");
            // The close, Ok and Cancel text colors are linked in the first block with the dialog
            // colors, because they are declared in the dialog group rather than in the per-button
            // groups.
            SetDynamicResource(PageNavigationDialogCloseTextColorProperty, "SfPdfViewerPageNavigationDialogCloseTextColor");
            SetDynamicResource(PageNavigationDialogOkButtonTextColorProperty, "SfPdfViewerPageNavigationDialogOkButtonTextColor");
            SetDynamicResource(PageNavigationDialogCancelButtonTextColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonTextColor");

            // Eleven links for the Ok button, in the order normal, hover, pressed, disabled,
            // matching the declaration order of the Ok group.
            SetDynamicResource(PageNavigationDialogOkButtonNormalBackgroundColorProperty, "SfPdfViewerPageNavigationDialogOkButtonNormalBackgroundColor");
            SetDynamicResource(PageNavigationDialogOkButtonNormalBorderColorProperty, "SfPdfViewerPageNavigationDialogOkButtonNormalBorderColor");
            SetDynamicResource(PageNavigationDialogOkButtonHoverBackgroundColorProperty, "SfPdfViewerPageNavigationDialogOkButtonHoverBackgroundColor");
            SetDynamicResource(PageNavigationDialogOkButtonHoverTextColorProperty, "SfPdfViewerPageNavigationDialogOkButtonHoverTextColor");
            SetDynamicResource(PageNavigationDialogOkButtonHoverBorderColorProperty, "SfPdfViewerPageNavigationDialogOkButtonHoverBorderColor");
            SetDynamicResource(PageNavigationDialogOkButtonPressedBackgroundColorProperty, "SfPdfViewerPageNavigationDialogOkButtonPressedBackgroundColor");
            SetDynamicResource(PageNavigationDialogOkButtonPressedTextColorProperty, "SfPdfViewerPageNavigationDialogOkButtonPressedTextColor");
            SetDynamicResource(PageNavigationDialogOkButtonPressedBorderColorProperty, "SfPdfViewerPageNavigationDialogOkButtonPressedBorderColor");
            SetDynamicResource(PageNavigationDialogOkButtonDisabledBackgroundColorProperty, "SfPdfViewerPageNavigationDialogOkButtonDisabledBackgroundColor");
            SetDynamicResource(PageNavigationDialogOkButtonDisabledTextColorProperty, "SfPdfViewerPageNavigationDialogOkButtonDisabledTextColor");
            SetDynamicResource(PageNavigationDialogOkButtonDisabledBorderColorProperty, "SfPdfViewerPageNavigationDialogOkButtonDisabledBorderColor");

            // Eleven links for the Cancel button, one per property in the Cancel group, in the
            // same state order as the Ok block.
            SetDynamicResource(PageNavigationDialogCancelButtonNormalBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonNormalBackgroundColor");
            SetDynamicResource(PageNavigationDialogCancelButtonNormalBorderColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonNormalBorderColor");
            SetDynamicResource(PageNavigationDialogCancelButtonHoverBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonHoverBackgroundColor");
            SetDynamicResource(PageNavigationDialogCancelButtonHoverTextColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonHoverTextColor");
            SetDynamicResource(PageNavigationDialogCancelButtonHoverBorderColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonHoverBorderColor");
            SetDynamicResource(PageNavigationDialogCancelButtonPressedBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonPressedBackgroundColor");
            SetDynamicResource(PageNavigationDialogCancelButtonPressedTextColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonPressedTextColor");
            SetDynamicResource(PageNavigationDialogCancelButtonPressedBorderColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonPressedBorderColor");
            SetDynamicResource(PageNavigationDialogCancelButtonDisabledBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonDisabledBackgroundColor");
            SetDynamicResource(PageNavigationDialogCancelButtonDisabledTextColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonDisabledTextColor");
            SetDynamicResource(PageNavigationDialogCancelButtonDisabledBorderColorProperty, "SfPdfViewerPageNavigationDialogCancelButtonDisabledBorderColor");

            SetDynamicResource(PageNavigationDialogCloseButtonNormalBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonNormalBackgroundColor");
            SetDynamicResource(PageNavigationDialogCloseButtonNormalBorderColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonNormalBorderColor");
            SetDynamicResource(PageNavigationDialogCloseButtonHoverBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonHoverBackgroundColor");
            SetDynamicResource(PageNavigationDialogCloseButtonHoverTextColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonHoverTextColor");
            SetDynamicResource(PageNavigationDialogCloseButtonHoverBorderColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonHoverBorderColor");
            SetDynamicResource(PageNavigationDialogCloseButtonPressedBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonPressedBackgroundColor");
            SetDynamicResource(PageNavigationDialogCloseButtonPressedTextColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonPressedTextColor");
            SetDynamicResource(PageNavigationDialogCloseButtonPressedBorderColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonPressedBorderColor");
            SetDynamicResource(PageNavigationDialogCloseButtonDisabledBackgroundColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonDisabledBackgroundColor");
            SetDynamicResource(PageNavigationDialogCloseButtonDisabledTextColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonDisabledTextColor");
            SetDynamicResource(PageNavigationDialogCloseButtonDisabledBorderColorProperty, "SfPdfViewerPageNavigationDialogCloseButtonDisabledBorderColor");
        }

        /// <summary>
        /// Method to handle common theme changes for dynamic styling.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
            // No common styles for PageNavigationDialog
        }

        #endregion
    }
}
