/*
 * Builds and runs the text-search dialog for the PDF viewer. The constructor creates the whole
 * view tree in code, binds the button commands and subscribes to the entry's events. Pressing
 * Enter in the entry or tapping the search button goes through SearchText(string): new text starts
 * an async search on SearchHelper, and repeated text moves to the next match. The
 * TextSearchProgress handler keeps the TextSearchResult, updates the "n / total" label, re-enables
 * navigation and detaches after the last page. SearchResult and currentSearchText are the state
 * that Clear, Close and the IsMatchCase setter reset.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A ContentView that implements IThemeElement, so the theme system can call
    /// OnControlThemeChanged and OnCommonThemeChanged on it. All of its views are built in code by
    /// InitializeComponent rather than from markup.
    /// </summary>
    internal class SearchDialog : ContentView, IThemeElement
    {
        #region Fields
        /// <summary>
        ///  A grid view that contains all the views present in search dialog.
        /// </summary>
        private Grid? searchGrid;

        /// <summary>
        /// The rounded, shadowed outer frame around searchGrid. The constructor assigns it to
        /// Content. It stays null until InitializeComponent has run.
        /// </summary>
        private Border? searchDialogBorder;

        /// <summary>
        /// The gap used as the right margin of the clear button, the left margin of the trailing
        /// button grid and of SearchView, and the spacing between the previous and next buttons.
        /// </summary>
        private const int spaceInPx = 4;

        // A button that closes the search dialog.
        private MaterialIconButton? closeButton;

        // A button that clears the search text.
        private MaterialIconButton? clearButton;

        // A separator between the clear button and the search button.
        private Rectangle? separator;

        // A grid that holds the clear button, the separator and the search button.
        private Grid? searchLayoutGrid;

        // A button that starts the search.
        private MaterialIconButton? searchButton;

        // A button that moves to the next occurrence.
        private MaterialIconButton? nextSearchButton;

        // A button that moves to the previous occurrence.
        private MaterialIconButton? previousSearchButton;

        // A check box that sets whether search is case sensitive.
        private SfCheckBox? searchCheckBox;

        // An error text label that is displayed when there are no occurrences found for the search text.
        private Label? errorTextLabel;

        // A grid view that contains the search text entry.
        private Grid? bodyGrid;

        // An indicator that is shown while the search runs.
        private ActivityIndicator? searchBusyIndicator;

        // A label that displays the status info about the search.
        private Label? searchStatusLabel;

        // The result of the current search.
        private TextSearchResult? SearchResult;

        // The name used to build the automation ids.
        private string? name;

        // The information whether search is case sensitive or not.
        private bool isMatchCase = false;

        /// <summary>
        /// Localized message with a literal fallback for when the resource lookup returns null. It
        /// is read once per instance when the field is initialized. NotifyNoMatchesFound shows it
        /// when the search found nothing.
        /// </summary>
        private string NoMatchesFoundText = SfPdfViewerResources.GetLocalizedString("NoMatchesWereFoundToastMessage") ?? "No matches were found.";

        /// <summary>
        /// Shown or announced by NotifyNoMatchesFound when matches exist but navigation has reached
        /// the first or last one.
        /// </summary>
        private string NoMoreMatchesFoundText = SfPdfViewerResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage") ?? "No more matches were found.";
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the value of TextEntry.
        /// </summary>
        public CustomizedEntry? TextEntry
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of textBox.
        /// </summary>
        public SfTextInputLayout? TextBox
        {
            // Assigned only inside InitializeComponent. It wraps TextEntry and carries the
            // clear/search buttons as its trailing view. NotifyNoMatchesFound sets its HasError
            // flag.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value of currentSearchText.
        /// A search text that is already used to search for occurrences.
        /// </summary>
        public string? currentSearchText { get; private set; }

        /// <summary>
        /// Gets or sets the value of the SearchHelper.
        /// </summary>
        public SfPdfViewer? SearchHelper
        {
            // The viewer that performs the search and reports progress. When it is null, Search
            // still shows and then hides the busy indicator, but no results ever arrive and
            // SearchResult stays as it was.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the search previous-next view.
        /// A horizontal stack layout that contains previous search button and next search button.
        /// </summary>
        public HorizontalStackLayout? SearchView
        {
            // Holds the previous and next buttons. It sits in column 1 of bodyGrid, beside the
            // text box.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of SearchCount.
        /// </summary>
        public Label? SearchCount
        {
            // Refers to the same Label instance as searchStatusLabel; InitializeComponent makes
            // this assignment. Text written through either reference lands in one view.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of GoToNextMatchCommand.
        /// </summary>
        public Command? GoToNextMatchCommand
        {
            // This instance is replaced by ClearText and by TextEntry_TextChanged, and each time
            // it is reassigned to nextSearchButton. Code holding an older reference keeps the old
            // Command object, which the button no longer uses.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of GoToPreviousMatchCommand.
        /// </summary>
        public Command? GoToPreviousMatchCommand
        {
            // Replaced and rebound to previousSearchButton together with GoToNextMatchCommand, so
            // both buttons always follow the same predicate style.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the SearchCommand.
        /// </summary>
        public Command? SearchCommand
        {
            // Bound to searchButton in the constructor. Executing it calls the parameterless
            // SearchText, which reads the entry's current text.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value of ClearTextCommand.
        /// </summary>
        public Command? ClearTextCommand
        {
            // Bound to clearButton. It runs ClearText, which empties the entry and leaves the last
            // search result and currentSearchText in place.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value of IsMatchCase.
        /// </summary>
        public bool IsMatchCase
        {
            get
            {
                return isMatchCase;
            }
            // A change of case sensitivity must give a fresh search, not navigation inside the old
            // result. Blanking currentSearchText makes SearchText see the entry text as new and
            // call Search with the updated options.
            set
            {
                // Reassigning the same value skips the reset and the search, but the
                // property-changed notification below is still raised.
                if (isMatchCase != value)
                {
                    isMatchCase = value;
                    currentSearchText = "";
                    // Any "no matches" message belongs to the previous options, so it is removed
                    // before the new search starts.
                    if (errorTextLabel != null)
                    {
                        errorTextLabel.Text = "";
                        errorTextLabel.IsVisible = false;
                    }

                    // An empty or null entry text is ignored by SearchText(string). In that case
                    // toggling the checkbox only records the flag and clears currentSearchText.
                    if (TextEntry != null)
                        SearchText(TextEntry.Text);
                }

                // Raised with the caller name IsMatchCase, which the match-case checkbox binding
                // observes.
                OnPropertyChanged();
            }
        }

        #endregion
        #region Internal events
        /// <summary>
        /// Raised only by SearchHelperTextSearchProgress, when the event for the last page reports
        /// a total of zero matches.
        /// </summary>
        internal event EventHandler? NoMatchesFound;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="SearchDialog"/> class.
        /// </summary>
        public SearchDialog()
        {
            // Must be set before InitializeComponent, because CreateAutomationId concatenates this
            // value into every automation id built there.
            name = "SearchDialog";
            // Runs before InitializeComponent. The views copy the theme color properties once,
            // when they are created, so the theme resources have to be in place first.
            ApplyDynamicStyles();
            InitializeComponent();
            CreateButtonIconStyle();

            // Matches the 437 width requested for searchDialogBorder in InitializeComponent.
            WidthRequest = 437;
            Content = searchDialogBorder;

            if (closeButton != null)
                closeButton.Clicked += CloseButton_Clicked;
            // Command(Action) binds to the parameterless SearchText overload, which hides the
            // error label and then searches the entry text.
            SearchCommand = new Command(SearchText);
            ClearTextCommand = new Command(ClearText);
            // The previous and next buttons are enabled only while the result holds two or more
            // matches. With 0 or 1 match, or no result yet, they stay disabled until
            // RefreshNavigation or ChangeCanExecute asks again.
            GoToPreviousMatchCommand = new Command(GoToPreviousMatch, () =>
            {
                return SearchResult != null && SearchResult.TotalMatchesCount > 1;
            });
            GoToNextMatchCommand = new Command(GoToNextMatch, () =>
            {
                return SearchResult != null && SearchResult.TotalMatchesCount > 1;
            });
            if (searchButton != null)
                searchButton.Command = SearchCommand;
            if (clearButton != null)
                clearButton.Command = ClearTextCommand;
            if (previousSearchButton != null)
                previousSearchButton.Command = GoToPreviousMatchCommand;
            if (nextSearchButton != null)
                nextSearchButton.Command = GoToNextMatchCommand;
            // Subscribes to the entry's TextChanged and Completed events. It has to run after
            // InitializeComponent, since TextEntry is created there.
            OnInitialized();
            PropertyChanged += SearchDialog_PropertyChanged;
        }

        #endregion
        #region Events
        /// <summary>
        /// Reacts only when IsVisible turns true, and then moves keyboard focus into the search
        /// entry. Hiding the dialog goes through Close and does nothing here.
        /// </summary>
        private void SearchDialog_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (IsVisible)
                {
                    // Focus is queued on the dispatcher and delayed 100 ms rather than called
                    // inline. It therefore runs after this property-changed handler has returned.
                    this.Dispatcher.Dispatch(async () =>
                    {
                        await Task.Delay(100);
                        TextEntry?.Focus();
                    });
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Builds searchGrid with three auto rows. Row 0 holds the title and close button. Row 1 is
        /// bodyGrid: the text box with its trailing clear/separator/search grid, the busy indicator
        /// in the same cell as the search button, SearchView, and the error and status labels
        /// sharing row 1, column 0. Row 2 holds the match-case checkbox, two-way bound to
        /// IsMatchCase. A local style swaps the text box stroke between the Normal and Focused
        /// visual states. Colors are read from the theme properties at this moment only.
        /// </summary>
        private void InitializeComponent()
        {
            searchGrid = new Grid()
            {
                Padding = new Thickness(24, 24, 24, 27),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            searchGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            searchGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            searchGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            //// The first grid is for the header
            var firstGrid = new Grid() { HeightRequest = 32 };

            var labelView = new Label
            {
                Text = SfPdfViewerResources.GetLocalizedString("SearchPlaceholder"),
                WidthRequest = ToolbarConstants.SearchDialogLabelWidthRequest,
                TextColor = SearchDialogTitleTextColor,
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 24,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            closeButton = new MaterialIconButton()
            {
                Text = "\uE70B",
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.End,
                NormalTextColor = SearchDialogCloseButtonTextColor,
                NormalBackgroundColor = SearchDialogCloseButtonNormalBackgroundColor,
                NormalBorderColor = SearchDialogCloseButtonNormalBorderColor,
                HoverBackgroundColor = SearchDialogCloseButtonHoverBackgroundColor,
                HoverTextColor = SearchDialogCloseButtonHoverTextColor,
                HoverBorderColor = SearchDialogCloseButtonHoverBorderColor,
                PressedBackgroundColor = SearchDialogCloseButtonPressedBackgroundColor,
                PressedTextColor = SearchDialogCloseButtonPressedTextColor,
                PressedBorderColor = SearchDialogCloseButtonPressedBorderColor,
                DisabledBackgroundColor = SearchDialogCloseButtonDisabledBackgroundColor,
                DisabledTextColor = SearchDialogCloseButtonDisabledTextColor,
                DisabledBorderColor = SearchDialogCloseButtonDisabledBorderColor,
                FontSize = 24,
                WidthRequest = 40,
                HeightRequest = 40,
                Padding = 2,
                AutomationId = CreateAutomationId("CloseButtonIcon")
            };

            firstGrid.Add(labelView);
            firstGrid.Add(closeButton);
            searchGrid.Add(firstGrid, 0, 0);
            //// The second part of the search grid
            bodyGrid = new Grid() { Margin = new Thickness(0, 16, 0, 0) };
            bodyGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            bodyGrid.RowDefinitions.Add(new RowDefinition(24));
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            TextEntry = new CustomizedEntry()
            {
                FontSize = 16,
                FontAutoScalingEnabled = false,
                TextColor = SearchDialogTextEntryTextColor,
                AutomationId = CreateAutomationId("Entry")
            };
            TextBox = new SfTextInputLayout
            {
                Content = TextEntry,
                WidthRequest = 297,
                HeightRequest = 40,
                ShowHint = false,
                ContainerBackground = Colors.Transparent,
                ContainerType = ContainerType.Filled,
                ReserveSpaceForAssistiveLabels = false,
                InputViewPadding = new Thickness(15, 0, 0, 0),
                FocusedStrokeThickness = 2,
                UnfocusedStrokeThickness = 1
            };
            Style style = new Style(typeof(SfTextInputLayout));
            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            VisualStateGroup commonStateGroup = new VisualStateGroup
            {
                Name = "CommonStates"
            };
            VisualState normalState = new VisualState
            {
                Name = "Normal",
                Setters =
                {
                    new Setter
                    {
                        Property = SfTextInputLayout.StrokeProperty,
                        Value = SearchDialogTextEntryNormalColor
                    }
                }
            };
            commonStateGroup.States.Add(normalState);
            VisualState focusedState = new VisualState
            {
                Name = "Focused",
                Setters =
                {
                    new Setter
                    {
                        Property = SfTextInputLayout.StrokeProperty,
                        Value = SearchDialogTextEntryFocusedColor
                    }
                }
            };
            commonStateGroup.States.Add(focusedState);
            visualStateGroups.Add(commonStateGroup);
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups

            });
            this.Resources = new ResourceDictionary { style };
            TextBox.Style = style;

            clearButton = new MaterialIconButton()
            {
                Margin = new Thickness(0, 0, spaceInPx, 3),
                Text = "\uE70B",
                FontAutoScalingEnabled = false,
                NormalTextColor = SearchDialogClearButtonTextColor,
                NormalBackgroundColor = SearchDialogClearButtonNormalBackgroundColor,
                NormalBorderColor = SearchDialogClearButtonNormalBorderColor,
                HoverBackgroundColor = SearchDialogClearButtonHoverBackgroundColor,
                HoverTextColor = SearchDialogClearButtonHoverTextColor,
                HoverBorderColor = SearchDialogClearButtonHoverBorderColor,
                PressedBackgroundColor = SearchDialogClearButtonPressedBackgroundColor,
                PressedTextColor = SearchDialogClearButtonPressedTextColor,
                PressedBorderColor = SearchDialogClearButtonPressedBorderColor,
                DisabledBackgroundColor = SearchDialogClearButtonDisabledBackgroundColor,
                DisabledTextColor = SearchDialogClearButtonDisabledTextColor,
                DisabledBorderColor = SearchDialogClearButtonDisabledBorderColor,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 32,
                HeightRequest = 32,
                Padding = 2,
                FontSize = 18,
                AutomationId = CreateAutomationId("ClearButton")
            };

            ////Represents a rectangular separator.

            separator = new Rectangle()
            {
                Fill = SearchDialogSeparatorRectangleColor,
                HeightRequest = 24,
                WidthRequest = 2
            };

            //// Represents a grid, that has search and separator.

            searchLayoutGrid = new Grid
            {
                WidthRequest = 74,
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star)
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(spaceInPx, 0, 0, 0)
            };
            searchButton = new MaterialIconButton()
            {
                Text = "\uE715",
                Margin = new Thickness(0, 0, 0, 3),
                NormalTextColor = SearchDialogSearchButtonTextColor,
                NormalBackgroundColor = SearchDialogSearchButtonNormalBackgroundColor,
                NormalBorderColor = SearchDialogSearchButtonNormalBorderColor,
                HoverBackgroundColor = SearchDialogSearchButtonHoverBackgroundColor,
                HoverTextColor = SearchDialogSearchButtonHoverTextColor,
                HoverBorderColor = SearchDialogSearchButtonHoverBorderColor,
                PressedBackgroundColor = SearchDialogSearchButtonPressedBackgroundColor,
                PressedTextColor = SearchDialogSearchButtonPressedTextColor,
                PressedBorderColor = SearchDialogSearchButtonPressedBorderColor,
                DisabledBackgroundColor = SearchDialogSearchButtonDisabledBackgroundColor,
                DisabledTextColor = SearchDialogSearchButtonDisabledTextColor,
                DisabledBorderColor = SearchDialogSearchButtonDisabledBorderColor,
                FontAutoScalingEnabled = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 18,
                WidthRequest = 32,
                HeightRequest = 32,
                Padding = 2,
                AutomationId = CreateAutomationId("SearchButton")
            };

            //// Represents a busy indicator.

            searchBusyIndicator = new ActivityIndicator
            {
                BackgroundColor = SearchDialogSearchBusyIndicatorBackgroundColor,
                Color = SearchDialogSearchBusyIndicatorColor,
                IsVisible = false,
                HeightRequest = 16,
                WidthRequest = 16,
            };

            searchLayoutGrid.Add(clearButton, 0, 0);
            searchLayoutGrid.Add(separator, 1, 0);
            searchLayoutGrid.Add(searchButton, 2, 0);
            searchLayoutGrid.Add(searchBusyIndicator, 2, 0);

            TextBox.TrailingView = searchLayoutGrid;

            //// The horizontal layout view of search previous and search next buttons.

            previousSearchButton = new MaterialIconButton()
            {
                Text = "\uE707",
                NormalTextColor = SearchDialogPreviousSearchButtonTextColor,
                DisabledTextColor = SearchDialogPreviousSearchButtonDisabledTextColor,
                NormalBackgroundColor = SearchDialogPreviousSearchButtonNormalBackgroundColor,
                NormalBorderColor = SearchDialogPreviousSearchButtonNormalBorderColor,
                HoverBackgroundColor = SearchDialogPreviousSearchButtonHoverBackgroundColor,
                HoverTextColor = SearchDialogPreviousSearchButtonHoverTextColor,
                HoverBorderColor = SearchDialogPreviousSearchButtonHoverBorderColor,
                PressedBackgroundColor = SearchDialogPreviousSearchButtonPressedBackgroundColor,
                PressedTextColor = SearchDialogPreviousSearchButtonPressedTextColor,
                PressedBorderColor = SearchDialogPreviousSearchButtonPressedBorderColor,
                DisabledBackgroundColor = SearchDialogPreviousSearchButtonDisabledBackgroundColor,
                DisabledBorderColor = SearchDialogPreviousSearchButtonDisabledBorderColor,
                FontAutoScalingEnabled = false,
                HeightRequest = 40,
                WidthRequest = 40,
                FontSize = 24,
                AutomationId = CreateAutomationId("PreviousSearchButton")
            };
            nextSearchButton = new MaterialIconButton()
            {
                Text = "\uE706",
                NormalTextColor = SearchDialogNextSearchButtonTextColor,
                DisabledTextColor = SearchDialogNextSearchButtonDisabledTextColor,
                NormalBackgroundColor = SearchDialogNextSearchButtonNormalBackgroundColor,
                NormalBorderColor = SearchDialogNextSearchButtonNormalBorderColor,
                HoverBackgroundColor = SearchDialogNextSearchButtonHoverBackgroundColor,
                HoverTextColor = SearchDialogNextSearchButtonHoverTextColor,
                HoverBorderColor = SearchDialogNextSearchButtonHoverBorderColor,
                PressedBackgroundColor = SearchDialogNextSearchButtonPressedBackgroundColor,
                PressedTextColor = SearchDialogNextSearchButtonPressedTextColor,
                PressedBorderColor = SearchDialogNextSearchButtonPressedBorderColor,
                DisabledBackgroundColor = SearchDialogNextSearchButtonDisabledBackgroundColor,
                DisabledBorderColor = SearchDialogNextSearchButtonDisabledBorderColor,
                FontAutoScalingEnabled = false,
                HeightRequest = 40,
                WidthRequest = 40,
                FontSize = 24,
                AutomationId = CreateAutomationId("NextSearchButton")
            };
            SearchView = new HorizontalStackLayout
            {
                Margin = new Thickness(spaceInPx, 0, 0, 0),
                HeightRequest = 40,
                Spacing = spaceInPx,
                VerticalOptions = LayoutOptions.Start,
                Children = {
                previousSearchButton,
                nextSearchButton
            }
            };
            searchStatusLabel = new Label
            {
                Text = " ",
                FontSize = 12,
                FontAutoScalingEnabled = false,
                TextColor = SearchDialogStatusLabelTextColor,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 4)
            };
            errorTextLabel = new Label()
            {
                Padding = new Thickness(15, 4, 0, 0),
                Text = "",
                FontAutoScalingEnabled = false,
                TextColor = SearchDialogErrorTextColor,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            bodyGrid.Add(errorTextLabel, 0, 1);
            bodyGrid.Add(TextBox, 0, 0);
            bodyGrid.Add(SearchView, 1, 0);
            bodyGrid.Add(searchStatusLabel, 0, 1);
            searchGrid.Add(bodyGrid, 0, 1);

            SearchCount = searchStatusLabel;

            //// A view that contains the check box and label that is used to set the value of 'Is MatchCase'.

            var horizontalStackLayout = new HorizontalStackLayout
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            searchCheckBox = new SfCheckBox
            {
                Margin = new Thickness(-9, -5, -2, -5),
                UncheckedColor = SearchDialogCheckboxUncheckedColor,
                HorizontalOptions = LayoutOptions.Start,
                AutomationId = CreateAutomationId("MatchCaseCheckBox")
            };
            searchCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, BindingHelper.CreateBinding<SearchDialog, bool>(nameof(IsMatchCase), dialog => dialog.IsMatchCase, (dialog, value) => dialog.IsMatchCase = value, BindingMode.Default, null, null, this));

            //// Represents a label that indicates the check box value.
            var matchCaseLabelText = new Label
            {
                Text = SfPdfViewerResources.GetLocalizedString("MatchCase"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 16,
                FontAutoScalingEnabled = false,
                TextColor = SearchDialogMatchCaseLabelTextColor,
                WidthRequest = 330,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            horizontalStackLayout.Add(searchCheckBox);
            horizontalStackLayout.Add(matchCaseLabelText);
            searchGrid.Add(horizontalStackLayout, 0, 2);
            searchDialogBorder = new Border()
            {
                Background = SearchDialogBackgroundColor,
                Stroke = Colors.Transparent,
                StrokeShape = new RoundRectangle() { CornerRadius = 16 },
                StrokeThickness = 1,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Shadow = new Shadow { Brush = Color.FromArgb("#000000"), Offset = new Point(0, 0), Radius = 16, Opacity = 0.3F },
                HeightRequest = 188,
                WidthRequest = 437
            };

            searchDialogBorder.Content = searchGrid;
        }

        /// <summary>
        /// Clears the text and disables the next and previous buttons.
        /// </summary>
        private void ClearText()
        {
            // Creates fresh navigation commands and binds them to the previous and next buttons.
            // ChangeCanExecute then makes the buttons query the new predicates at once instead of
            // keeping their old enabled state.
            GoToPreviousMatchCommand = new Command(GoToPreviousMatch, () =>
            {
                return previousSearchButton == null;
            });
            GoToNextMatchCommand = new Command(GoToNextMatch, () =>
            {
                return nextSearchButton == null;
            });
            if (previousSearchButton != null)
                previousSearchButton.Command = GoToPreviousMatchCommand;
            if (nextSearchButton != null)
                nextSearchButton.Command = GoToNextMatchCommand;
            GoToPreviousMatchCommand.ChangeCanExecute();
            GoToNextMatchCommand.ChangeCanExecute();
            // When the entry held text, emptying it raises TextChanged. That handler hides the
            // clear, separator and search buttons, hides the status label and swaps the navigation
            // commands once more.
            if (TextEntry != null)
                TextEntry.Text = "";
            // Focus goes back to the entry after a 100 ms dispatched delay, the same pattern used
            // when the dialog becomes visible.
            Dispatcher.Dispatch(async () =>
            {
                await Task.Delay(100);
                TextEntry?.Focus();
            });
            // Only the label text is blanked. SearchResult and currentSearchText are kept, so
            // typing the same text again and pressing Enter moves to the next match rather than
            // starting a new search.
            if (searchStatusLabel != null)
            {
                searchStatusLabel.Text = "";
            }
        }

        /// <summary>
        /// Run by SearchCommand. It hides any old error before searching. A null entry text is
        /// skipped, and an empty one is filtered out later by SearchText(string).
        /// </summary>
        void SearchText()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            if (TextEntry?.Text != null)
            {
                SearchText(TextEntry.Text);
            }
        }

        /// <summary>
        /// Reports that navigation or search has no further match. When a screen reader is on, it
        /// first announces a message: "no more matches" when the current index is the first or last
        /// match, "no matches" otherwise. It then waits one second before updating the view. The
        /// view update marks the text box as in error, shows the matching label text, may hide the
        /// status, and refocuses the entry.
        /// </summary>
        internal async void NotifyNoMatchesFound()
        {
            if (SystemServicesHelper.IsScreenReaderOn())
            {
                // Example: with 3 matches and CurrentMatchIndex 2 (the last), the "no more
                // matches" text is announced. With CurrentMatchIndex 1, the other text is
                // announced.
                if (SearchResult != null && (SearchResult.CurrentMatchIndex == 0 || SearchResult.CurrentMatchIndex == SearchResult.TotalMatchesCount - 1))
                    Microsoft.Maui.Accessibility.SemanticScreenReader.Default?.Announce(NoMoreMatchesFoundText);
                else
                    Microsoft.Maui.Accessibility.SemanticScreenReader.Default?.Announce(NoMatchesFoundText);
                // The visual error state is applied only after this one-second pause, so the
                // announcement comes before the label changes.
                await Task.Delay(1000);
            }
            // The label and text box changes are dispatched to this view's dispatcher, because the
            // code after the awaited delay touches UI elements.
            DispatcherUtils.Dispatch(this, () =>
            {
                if (TextBox != null)
                {
                    TextBox.HasError = true;
                    if (errorTextLabel != null)
                    {
                        // The label text depends only on the total. A non-null result with any
                        // matches gives the "no more matches" text. No result or zero matches
                        // gives the "no matches" text.
                        if (SearchResult != null && SearchResult.TotalMatchesCount != 0)
                            errorTextLabel.Text = NoMoreMatchesFoundText;
                        else
                        {
                            errorTextLabel.Text = NoMatchesFoundText;
                        }
                        errorTextLabel.IsVisible = true;
                    }
                    // The status is kept at either end of the result, so "1 / 5" or "5 / 5" stays
                    // readable beside the error. Example: with 5 matches, index 0 or 4 keeps the
                    // status, while index 2 or a null result hides it.
                    if (SearchResult == null || (SearchResult.CurrentMatchIndex != 0 && SearchResult.CurrentMatchIndex != SearchResult.TotalMatchesCount - 1))
                        HideStatus();
                }
                TextEntry?.Focus();
            });
        }
        /// <summary>
        /// The close button runs the same teardown as an external Close call.
        /// </summary>
        private void CloseButton_Clicked(object? sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Public and not guarded. Each call adds another subscription, so calling it twice would
        /// make every text change and Enter press run its handler twice.
        /// </summary>
        public void OnInitialized()
        {
            if (TextEntry != null)
            {
                TextEntry.TextChanged += TextEntry_TextChanged;
                TextEntry.Completed += TextEntry_Completed;
            }
        }

        /// <summary>
        /// Joins the dialog name and the view name, then strips spaces. Example: "SearchDialog" +
        /// "ClearButton" gives "SearchDialogClearButton".
        /// </summary>
        string CreateAutomationId(string viewName)
        {
            return (name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// Fires when the user submits the entry, for example with Enter. The error label is hidden
        /// first, so a new attempt starts without the old message.
        /// </summary>
        private void TextEntry_Completed(object? sender, EventArgs e)
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            if (sender is CustomizedEntry entry)
                SearchText(entry.Text);
        }
        /// <summary>
        /// Null or empty text does nothing. Text that differs from currentSearchText starts a new
        /// search and then becomes the current text. Identical text advances to the next match.
        /// Example: entering "pdf" searches; pressing Enter again with "pdf" moves to the next
        /// match; changing to "pdfs" searches again.
        /// </summary>
        private void SearchText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (currentSearchText != text)
                {
                    // Search is async void and returns at its first await. currentSearchText is
                    // therefore updated while the search is still running, and a second Enter
                    // during the search goes to GoToNextMatch.
                    Search(text);
                    currentSearchText = text;
                }
                else
                    GoToNextMatch();
            }
        }

        /// <summary>
        /// Advances the result, refreshes "n / total", and then notifies when it has landed on the
        /// last match or there are no matches at all. Example: with 3 matches, moving from index 1
        /// to index 2 shows the "no more matches" state.
        /// </summary>
        void GoToNextMatch()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            // With no result yet, nothing moves, and UpdateStatus also returns without changing
            // the label.
            SearchResult?.GoToNextMatch();
            UpdateStatus();
            if (SearchResult != null && (SearchResult.CurrentMatchIndex == SearchResult.TotalMatchesCount - 1 || SearchResult.TotalMatchesCount == 0))
                NotifyNoMatchesFound();
        }

        /// <summary>
        /// The mirror of GoToNextMatch. The notification fires when the move lands on index 0, the
        /// first match.
        /// </summary>
        void GoToPreviousMatch()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            SearchResult?.GoToPreviousMatch();
            UpdateStatus();
            if (SearchResult != null && SearchResult.CurrentMatchIndex == 0)
                NotifyNoMatchesFound();
        }

        /// <summary>
        /// Writes "current / total" using a 1-based current position, or 0 when there are no
        /// matches. Example: CurrentMatchIndex 2 of 5 shows "3 / 5", and an empty result shows "0 /
        /// 0". Nothing happens while SearchResult is null.
        /// </summary>
        void UpdateStatus()
        {
            if (SearchResult != null)
            {
                int currentMatch = 0;
                if (SearchResult.TotalMatchesCount > 0)
                    currentMatch = SearchResult.CurrentMatchIndex + 1;

                // Both numbers are captured before dispatching, so the label shows the state at
                // the time of the call even if the result changes before the dispatched action
                // runs.
                int totalMatches = SearchResult.TotalMatchesCount;
                this.Dispatcher.Dispatch(() =>
                {
                    if (searchStatusLabel != null)
                    {
                        searchStatusLabel.Text = currentMatch.ToString() + " / " + totalMatches.ToString();
                    }

                });

            }

        }

        /// <summary>
        /// Resets the label to the single space it was created with and hides it. Clear calls it.
        /// </summary>
        void ClearStatus()
        {
            if (searchStatusLabel != null)
            {
                searchStatusLabel.Text = " ";
                searchStatusLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// Starts an asynchronous search for the given text. It refreshes navigation, then queues
        /// UI changes: unfocus the box, show the busy spinner, show the status. It builds the
        /// options, subscribes to progress, and awaits the viewer's search. Results arrive through
        /// SearchHelperTextSearchProgress, not through the awaited call.
        /// </summary>
        private async void Search(string text)
        {
            // Re-evaluates the navigation predicates against whatever SearchResult is current
            // before the new search starts.
            RefreshNavigation();
            this.Dispatcher.Dispatch((System.Action)(() =>
            {
                this.TextBox?.Unfocus();
                this.ShowBusyIndicator();
                this.ShowStatus();
            }));

            // Case-insensitive by default. MatchCase is added only when the checkbox has set
            // IsMatchCase.
            TextSearchOptions searchOptions = TextSearchOptions.Normal;
            if (IsMatchCase)
                searchOptions = TextSearchOptions.Normal | TextSearchOptions.MatchCase;
            if (SearchHelper != null)
            {
                // The handler is attached before the await so no progress event is missed. The
                // handler detaches itself on the last page, and Clear detaches it too.
                SearchHelper.TextSearchProgress += SearchHelperTextSearchProgress;
                await SearchHelper.SearchTextAsync(text, searchOptions);
            }
            // Runs after the awaited search completes, and also right away when SearchHelper is
            // null, so the spinner does not stay on.
            this.Dispatcher.Dispatch(this.HideBusyIndicator);
        }

        /// <summary>
        /// Handles each progress report from the viewer. It stores the result on the first page,
        /// detaches and may raise NoMatchesFound on the last page, updates the status every time,
        /// and re-enables navigation once two or more matches exist.
        /// </summary>
        private void SearchHelperTextSearchProgress(object? sender, TextSearchProgressEventArgs e)
        {
            if (e == null)
                return;
            var totalMatchesCount = e.SearchResult.TotalMatchesCount;
            // The result object is taken from the event only when the first page has been
            // searched. Later events are read for their counts but are not stored.
            if (e.TotalPagesSearched == 1)
            {
                SearchResult = e.SearchResult;
            }
            // When the number of pages searched equals the document's page count, the search is
            // complete. The handler unsubscribes so later searches do not call it twice, and
            // NoMatchesFound is raised only for a zero total.
            if (SearchHelper != null && e.TotalPagesSearched == SearchHelper.PageCount)
            {
                SearchHelper.TextSearchProgress -= SearchHelperTextSearchProgress;
                if (totalMatchesCount == 0)
                    NoMatchesFound?.Invoke(this, new EventArgs());
            }

            UpdateStatus();
            // Uses the same threshold as the navigation predicates. Example: if a match on page 3
            // raises the total from 1 to 2, this event enables the previous and next buttons.
            if (totalMatchesCount > 1)
            {
                RefreshNavigation();
            }
        }
        /// <summary>
        /// Asks both navigation commands to re-evaluate CanExecute on the dispatcher, so the
        /// buttons' enabled state can be refreshed from a progress callback. The null-conditional
        /// calls act on whichever command instances are current.
        /// </summary>
        private void RefreshNavigation()
        {
            this.Dispatcher.Dispatch(() =>
            {
                GoToNextMatchCommand?.ChangeCanExecute();
                GoToPreviousMatchCommand?.ChangeCanExecute();
            });
        }

        void ShowStatus()
        {
            if (searchStatusLabel != null)
            {
                searchStatusLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Public; NotifyNoMatchesFound uses it to hide the "n / total" label when the current
        /// match is not at either end.
        /// </summary>
        public void HideStatus()
        {
            if (searchStatusLabel != null)
                searchStatusLabel.IsVisible = false;

        }

        void HideBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsRunning = false;
                searchBusyIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// The spinner is shown before it starts running. HideBusyIndicator stops it before hiding
        /// it.
        /// </summary>
        void ShowBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsVisible = true;
                searchBusyIndicator.IsRunning = true;
            }
        }

        /// <summary>
        /// Keeps the trailing controls and navigation in step with whether the entry has text. Any
        /// edit first hides a visible error message.
        /// </summary>
        private void TextEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (errorTextLabel != null && errorTextLabel.IsVisible)
            {
                errorTextLabel.IsVisible = false;
            }
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // All five views must exist before any are touched. Otherwise the whole branch is
                // skipped.
                if (clearButton != null && separator != null && searchLayoutGrid != null && searchButton != null && searchStatusLabel != null)
                {
                    clearButton.IsVisible = true;
                    separator.IsVisible = true;
                    searchButton.IsVisible = true;
                    // Non-empty text restores the match-count predicate, so navigation depends on
                    // SearchResult again. That may still be the result of an earlier search until
                    // a new search replaces it.
                    GoToPreviousMatchCommand = new Command(GoToPreviousMatch, () =>
                    {
                        return SearchResult != null && SearchResult.TotalMatchesCount > 1;
                    });
                    GoToNextMatchCommand = new Command(GoToNextMatch, () =>
                    {
                        return SearchResult != null && SearchResult.TotalMatchesCount > 1;
                    });
                    if (previousSearchButton != null)
                        previousSearchButton.Command = GoToPreviousMatchCommand;
                    if (nextSearchButton != null)
                        nextSearchButton.Command = GoToNextMatchCommand;
                    // Makes the rebound buttons read the new predicates now rather than on the
                    // next RefreshNavigation.
                    GoToPreviousMatchCommand.ChangeCanExecute();
                    GoToNextMatchCommand.ChangeCanExecute();
                    searchStatusLabel.IsVisible = true;
                    searchLayoutGrid.HorizontalOptions = LayoutOptions.End;
                }
            }
            else
            {
                // Empty text hides the clear, separator and search buttons and the status label,
                // and installs a second pair of navigation commands. This branch also runs when
                // ClearText or Reset empties the entry.
                if (clearButton != null && separator != null && searchLayoutGrid != null && searchButton != null && searchStatusLabel != null)
                {
                    clearButton.IsVisible = false;
                    separator.IsVisible = false;
                    searchButton.IsVisible = false;
                    GoToPreviousMatchCommand = new Command(GoToPreviousMatch, () =>
                    {
                        return previousSearchButton == null;
                    });
                    GoToNextMatchCommand = new Command(GoToNextMatch, () =>
                    {
                        return nextSearchButton == null;
                    });
                    if (previousSearchButton != null)
                        previousSearchButton.Command = GoToPreviousMatchCommand;
                    if (nextSearchButton != null)
                        nextSearchButton.Command = GoToNextMatchCommand;
                    GoToPreviousMatchCommand.ChangeCanExecute();
                    GoToNextMatchCommand.ChangeCanExecute();
                    searchStatusLabel.IsVisible = false;
                    searchLayoutGrid.HorizontalOptions = LayoutOptions.End;
                }
            }
        }

        /// <summary>
        /// Detaches from progress first, so a search still running stops updating this dialog. It
        /// then clears the result, re-evaluates navigation, hides the status, and blanks
        /// currentSearchText so the next submission runs a fresh search. The SearchResult reference
        /// itself is kept.
        /// </summary>
        void Clear()
        {
            if (SearchHelper != null)
                SearchHelper.TextSearchProgress -= SearchHelperTextSearchProgress;
            SearchResult?.Clear();
            RefreshNavigation();
            ClearStatus();
            currentSearchText = "";
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }

        }

        /// <summary>
        /// Virtual teardown, run by the close button. Clear drops the search state, and Reset stops
        /// the spinner and empties the entry, which raises TextChanged. The dialog is then hidden,
        /// and the clear button and separator are hidden as well.
        /// </summary>
        public virtual void Close()
        {
            TextBox?.Focus();
            Clear();
            Reset();
            // Raises PropertyChanged for IsVisible. SearchDialog_PropertyChanged ignores it
            // because the dialog is no longer visible.
            IsVisible = false;
            if (clearButton != null)
                clearButton.IsVisible = false;
            if (separator != null)
                separator.IsVisible = false;
        }

        /// <summary>
        /// Stops the busy indicator and empties the entry. An entry that was not already empty
        /// raises TextChanged, which hides the trailing buttons and the status label.
        /// </summary>
        private void Reset()
        {
            HideBusyIndicator();
            if (TextEntry != null)
            {
                TextEntry.Text = "";
            }
        }
        /// <summary>
        /// Builds and returns a style for MaterialIconButton: zero border width, font size 18,
        /// padding 4, vertically centered, the icon font family and a transparent background. Two
        /// triggers on IsEnabled add a transparent background and opacity 1 when enabled, and a
        /// dimmed text color when disabled.
        /// </summary>
        public Style CreateButtonIconStyle()
        {
            Style buttonIconStyle = new Style(typeof(MaterialIconButton));
            buttonIconStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0 });
            buttonIconStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 18 });
            buttonIconStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = 4 });
            buttonIconStyle.Setters.Add(new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.Center });
            buttonIconStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "MauiMaterialAssets" });
            buttonIconStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            buttonIconStyle.Triggers.Add(new Trigger(typeof(MaterialIconButton))
            {
                Property = IsEnabledProperty,
                Value = true,
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = OpacityProperty, Value = 1 }
                }
            });
            // The disabled text color is read from SearchDialogSearchButtonDisabledTextColor when
            // the style is built, not bound to it, so later theme changes do not reach this
            // setter.
            buttonIconStyle.Triggers.Add(new Trigger(typeof(MaterialIconButton))
            {
                Property = IsEnabledProperty,
                Value = false,
                Setters =
            {
                new Setter { Property = Button.TextColorProperty, Value = SearchDialogSearchButtonDisabledTextColor }
            }
            });
            return buttonIconStyle;
        }
        #endregion
        #region Theme properties
        /// <summary>
        /// Each theme color wraps a private static BindableProperty through GetValue and SetValue.
        /// Its value is the property's default until OnControlThemeChanged attaches a dynamic
        /// resource to it.
        /// </summary>
        internal Color SearchDialogSeparatorRectangleColor
        {
            get => (Color)GetValue(SearchDialogSeparatorRectangleColorProperty);
            set => SetValue(SearchDialogSeparatorRectangleColorProperty, value);
        }

        internal Color SearchDialogSearchBusyIndicatorColor
        {
            get => (Color)GetValue(SearchDialogSearchBusyIndicatorColorProperty);
            set => SetValue(SearchDialogSearchBusyIndicatorColorProperty, value);
        }

        internal Color SearchDialogSearchBusyIndicatorBackgroundColor
        {
            get => (Color)GetValue(SearchDialogSearchBusyIndicatorBackgroundColorProperty);
            set => SetValue(SearchDialogSearchBusyIndicatorBackgroundColorProperty, value);
        }

        /// <summary>
        /// Background of searchDialogBorder, the outermost visual of the dialog.
        /// </summary>
        internal Color SearchDialogBackgroundColor
        {
            get => (Color)GetValue(SearchDialogBackgroundColorProperty);
            set => SetValue(SearchDialogBackgroundColorProperty, value);
        }

        internal Color SearchDialogTitleTextColor
        {
            get => (Color)GetValue(SearchDialogTitleTextColorProperty);
            set => SetValue(SearchDialogTitleTextColorProperty, value);
        }

        internal Color SearchDialogTextEntryTextColor
        {
            get => (Color)GetValue(SearchDialogTextEntryTextColorProperty);
            set => SetValue(SearchDialogTextEntryTextColorProperty, value);
        }

        /// <summary>
        /// Stroke applied by the Normal visual state of the text box style built in
        /// InitializeComponent.
        /// </summary>
        internal Color SearchDialogTextEntryNormalColor
        {
            get => (Color)GetValue(SearchDialogTextEntryNormalColorProperty);
            set => SetValue(SearchDialogTextEntryNormalColorProperty, value);
        }

        /// <summary>
        /// Stroke applied by the Focused visual state of the same text box style.
        /// </summary>
        internal Color SearchDialogTextEntryFocusedColor
        {
            get => (Color)GetValue(SearchDialogTextEntryFocusedColorProperty);
            set => SetValue(SearchDialogTextEntryFocusedColorProperty, value);
        }

        internal Color SearchDialogCheckboxUncheckedColor
        {
            get => (Color)GetValue(SearchDialogCheckboxUncheckedColorProperty);
            set => SetValue(SearchDialogCheckboxUncheckedColorProperty, value);
        }

        internal Color SearchDialogErrorTextColor
        {
            get => (Color)GetValue(SearchDialogErrorTextColorProperty);
            set => SetValue(SearchDialogErrorTextColorProperty, value);
        }

        /// <summary>
        /// Close button colors feed only closeButton, which is created in InitializeComponent.
        /// </summary>
        internal Color SearchDialogCloseButtonTextColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonTextColorProperty);
            set => SetValue(SearchDialogCloseButtonTextColorProperty, value);
        }

        /// <summary>
        /// Clear button colors follow the same pattern for clearButton.
        /// </summary>
        internal Color SearchDialogClearButtonTextColor
        {
            get => (Color)GetValue(SearchDialogClearButtonTextColorProperty);
            set => SetValue(SearchDialogClearButtonTextColorProperty, value);
        }

        internal Color SearchDialogSearchButtonTextColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonTextColorProperty);
            set => SetValue(SearchDialogSearchButtonTextColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonTextColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonTextColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonTextColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonTextColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonTextColorProperty);
            set => SetValue(SearchDialogNextSearchButtonTextColorProperty, value);
        }

        /// <summary>
        /// Also read by CreateButtonIconStyle for the disabled trigger's text color.
        /// </summary>
        internal Color SearchDialogSearchButtonDisabledTextColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogSearchButtonDisabledTextColorProperty, value);
        }

        internal Color SearchDialogMatchCaseLabelTextColor
        {
            get => (Color)GetValue(SearchDialogMatchCaseLabelTextColorProperty);
            set => SetValue(SearchDialogMatchCaseLabelTextColorProperty, value);
        }

        internal Color SearchDialogStatusLabelTextColor
        {
            get => (Color)GetValue(SearchDialogStatusLabelTextColorProperty);
            set => SetValue(SearchDialogStatusLabelTextColorProperty, value);
        }

        /// <summary>
        /// The close button's normal, hover, pressed and disabled background, text and border
        /// colors each have their own property, and InitializeComponent passes them to the
        /// MaterialIconButton.
        /// </summary>
        internal Color SearchDialogCloseButtonNormalBackgroundColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonNormalBackgroundColorProperty);
            set => SetValue(SearchDialogCloseButtonNormalBackgroundColorProperty, value);
        }

        internal Color SearchDialogCloseButtonNormalBorderColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonNormalBorderColorProperty);
            set => SetValue(SearchDialogCloseButtonNormalBorderColorProperty, value);
        }

        internal Color SearchDialogCloseButtonHoverBackgroundColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonHoverBackgroundColorProperty);
            set => SetValue(SearchDialogCloseButtonHoverBackgroundColorProperty, value);
        }

        internal Color SearchDialogCloseButtonHoverTextColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonHoverTextColorProperty);
            set => SetValue(SearchDialogCloseButtonHoverTextColorProperty, value);
        }

        internal Color SearchDialogCloseButtonHoverBorderColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonHoverBorderColorProperty);
            set => SetValue(SearchDialogCloseButtonHoverBorderColorProperty, value);
        }

        internal Color SearchDialogCloseButtonPressedBackgroundColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonPressedBackgroundColorProperty);
            set => SetValue(SearchDialogCloseButtonPressedBackgroundColorProperty, value);
        }

        internal Color SearchDialogCloseButtonPressedTextColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonPressedTextColorProperty);
            set => SetValue(SearchDialogCloseButtonPressedTextColorProperty, value);
        }

        internal Color SearchDialogCloseButtonPressedBorderColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonPressedBorderColorProperty);
            set => SetValue(SearchDialogCloseButtonPressedBorderColorProperty, value);
        }

        internal Color SearchDialogCloseButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonDisabledBackgroundColorProperty);
            set => SetValue(SearchDialogCloseButtonDisabledBackgroundColorProperty, value);
        }

        internal Color SearchDialogCloseButtonDisabledTextColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogCloseButtonDisabledTextColorProperty, value);
        }

        internal Color SearchDialogCloseButtonDisabledBorderColor
        {
            get => (Color)GetValue(SearchDialogCloseButtonDisabledBorderColorProperty);
            set => SetValue(SearchDialogCloseButtonDisabledBorderColorProperty, value);
        }

        /// <summary>
        /// The clear button's state colors, used in the same way for clearButton.
        /// </summary>
        internal Color SearchDialogClearButtonNormalBackgroundColor
        {
            get => (Color)GetValue(SearchDialogClearButtonNormalBackgroundColorProperty);
            set => SetValue(SearchDialogClearButtonNormalBackgroundColorProperty, value);
        }

        internal Color SearchDialogClearButtonNormalBorderColor
        {
            get => (Color)GetValue(SearchDialogClearButtonNormalBorderColorProperty);
            set => SetValue(SearchDialogClearButtonNormalBorderColorProperty, value);
        }

        internal Color SearchDialogClearButtonHoverBackgroundColor
        {
            get => (Color)GetValue(SearchDialogClearButtonHoverBackgroundColorProperty);
            set => SetValue(SearchDialogClearButtonHoverBackgroundColorProperty, value);
        }

        internal Color SearchDialogClearButtonHoverTextColor
        {
            get => (Color)GetValue(SearchDialogClearButtonHoverTextColorProperty);
            set => SetValue(SearchDialogClearButtonHoverTextColorProperty, value);
        }

        internal Color SearchDialogClearButtonHoverBorderColor
        {
            get => (Color)GetValue(SearchDialogClearButtonHoverBorderColorProperty);
            set => SetValue(SearchDialogClearButtonHoverBorderColorProperty, value);
        }

        internal Color SearchDialogClearButtonPressedBackgroundColor
        {
            get => (Color)GetValue(SearchDialogClearButtonPressedBackgroundColorProperty);
            set => SetValue(SearchDialogClearButtonPressedBackgroundColorProperty, value);
        }

        internal Color SearchDialogClearButtonPressedTextColor
        {
            get => (Color)GetValue(SearchDialogClearButtonPressedTextColorProperty);
            set => SetValue(SearchDialogClearButtonPressedTextColorProperty, value);
        }

        internal Color SearchDialogClearButtonPressedBorderColor
        {
            get => (Color)GetValue(SearchDialogClearButtonPressedBorderColorProperty);
            set => SetValue(SearchDialogClearButtonPressedBorderColorProperty, value);
        }

        internal Color SearchDialogClearButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(SearchDialogClearButtonDisabledBackgroundColorProperty);
            set => SetValue(SearchDialogClearButtonDisabledBackgroundColorProperty, value);
        }

        internal Color SearchDialogClearButtonDisabledTextColor
        {
            get => (Color)GetValue(SearchDialogClearButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogClearButtonDisabledTextColorProperty, value);
        }

        internal Color SearchDialogClearButtonDisabledBorderColor
        {
            get => (Color)GetValue(SearchDialogClearButtonDisabledBorderColorProperty);
            set => SetValue(SearchDialogClearButtonDisabledBorderColorProperty, value);
        }

        /// <summary>
        /// The search button's state colors, used in the same way for searchButton.
        /// </summary>
        internal Color SearchDialogSearchButtonNormalBackgroundColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonNormalBackgroundColorProperty);
            set => SetValue(SearchDialogSearchButtonNormalBackgroundColorProperty, value);
        }

        internal Color SearchDialogSearchButtonNormalBorderColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonNormalBorderColorProperty);
            set => SetValue(SearchDialogSearchButtonNormalBorderColorProperty, value);
        }

        internal Color SearchDialogSearchButtonHoverBackgroundColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonHoverBackgroundColorProperty);
            set => SetValue(SearchDialogSearchButtonHoverBackgroundColorProperty, value);
        }

        internal Color SearchDialogSearchButtonHoverTextColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonHoverTextColorProperty);
            set => SetValue(SearchDialogSearchButtonHoverTextColorProperty, value);
        }

        internal Color SearchDialogSearchButtonHoverBorderColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonHoverBorderColorProperty);
            set => SetValue(SearchDialogSearchButtonHoverBorderColorProperty, value);
        }

        internal Color SearchDialogSearchButtonPressedBackgroundColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonPressedBackgroundColorProperty);
            set => SetValue(SearchDialogSearchButtonPressedBackgroundColorProperty, value);
        }

        internal Color SearchDialogSearchButtonPressedTextColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonPressedTextColorProperty);
            set => SetValue(SearchDialogSearchButtonPressedTextColorProperty, value);
        }

        internal Color SearchDialogSearchButtonPressedBorderColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonPressedBorderColorProperty);
            set => SetValue(SearchDialogSearchButtonPressedBorderColorProperty, value);
        }

        internal Color SearchDialogSearchButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonDisabledBackgroundColorProperty);
            set => SetValue(SearchDialogSearchButtonDisabledBackgroundColorProperty, value);
        }

        internal Color SearchDialogSearchButtonDisabledBorderColor
        {
            get => (Color)GetValue(SearchDialogSearchButtonDisabledBorderColorProperty);
            set => SetValue(SearchDialogSearchButtonDisabledBorderColorProperty, value);
        }

        /// <summary>
        /// Previous-button state colors. Its disabled text color has a separate property, further
        /// down, from the search button's disabled text color.
        /// </summary>
        internal Color SearchDialogPreviousSearchButtonNormalBackgroundColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonNormalBackgroundColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonNormalBackgroundColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonNormalBorderColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonNormalBorderColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonNormalBorderColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonHoverBackgroundColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonHoverBackgroundColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonHoverBackgroundColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonHoverTextColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonHoverTextColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonHoverTextColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonHoverBorderColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonHoverBorderColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonHoverBorderColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonPressedBackgroundColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonPressedBackgroundColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonPressedBackgroundColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonPressedTextColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonPressedTextColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonPressedTextColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonPressedBorderColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonPressedBorderColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonPressedBorderColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonDisabledBackgroundColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonDisabledBackgroundColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonDisabledTextColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonDisabledTextColorProperty, value);
        }

        internal Color SearchDialogPreviousSearchButtonDisabledBorderColor
        {
            get => (Color)GetValue(SearchDialogPreviousSearchButtonDisabledBorderColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonDisabledBorderColorProperty, value);
        }

        /// <summary>
        /// Next-button state colors, parallel to the previous-button set.
        /// </summary>
        internal Color SearchDialogNextSearchButtonNormalBackgroundColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonNormalBackgroundColorProperty);
            set => SetValue(SearchDialogNextSearchButtonNormalBackgroundColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonNormalBorderColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonNormalBorderColorProperty);
            set => SetValue(SearchDialogNextSearchButtonNormalBorderColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonHoverBackgroundColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonHoverBackgroundColorProperty);
            set => SetValue(SearchDialogNextSearchButtonHoverBackgroundColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonHoverTextColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonHoverTextColorProperty);
            set => SetValue(SearchDialogNextSearchButtonHoverTextColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonHoverBorderColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonHoverBorderColorProperty);
            set => SetValue(SearchDialogNextSearchButtonHoverBorderColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonPressedBackgroundColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonPressedBackgroundColorProperty);
            set => SetValue(SearchDialogNextSearchButtonPressedBackgroundColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonPressedTextColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonPressedTextColorProperty);
            set => SetValue(SearchDialogNextSearchButtonPressedTextColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonPressedBorderColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonPressedBorderColorProperty);
            set => SetValue(SearchDialogNextSearchButtonPressedBorderColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonDisabledBackgroundColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonDisabledBackgroundColorProperty);
            set => SetValue(SearchDialogNextSearchButtonDisabledBackgroundColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonDisabledTextColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogNextSearchButtonDisabledTextColorProperty, value);
        }

        internal Color SearchDialogNextSearchButtonDisabledBorderColor
        {
            get => (Color)GetValue(SearchDialogNextSearchButtonDisabledBorderColorProperty);
            set => SetValue(SearchDialogNextSearchButtonDisabledBorderColorProperty, value);
        }
        #endregion
        #region Theme
        /// <summary>
        /// Registers this element with the theme system under the viewer's theme key. It runs first
        /// in the constructor.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Attaches every color property to its dynamic resource key, so each property follows the
        /// resource value. Views created by InitializeComponent copied the property values when
        /// they were built, so they carry only the values present at that time.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            SetDynamicResource(SearchDialogBackgroundColorProperty, "SfPdfViewerSearchDialogBackgroundColor");
            SetDynamicResource(SearchDialogTextEntryNormalColorProperty, "SfPdfViewerSearchDialogTextEntryNormalColor");
            SetDynamicResource(SearchDialogTextEntryFocusedColorProperty, "SfPdfViewerSearchDialogTextEntryFocusedColor");
            SetDynamicResource(SearchDialogCheckboxUncheckedColorProperty, "SfPdfViewerSearchDialogCheckboxUncheckedColor");
            SetDynamicResource(SearchDialogTitleTextColorProperty, "SfPdfViewerSearchDialogTitleTextColor");
            SetDynamicResource(SearchDialogTextEntryTextColorProperty, "SfPdfViewerSearchDialogTextEntryTextColor");
            SetDynamicResource(SearchDialogErrorTextColorProperty, "SfPdfViewerSearchDialogErrorTextColor");
            SetDynamicResource(SearchDialogCloseButtonTextColorProperty, "SfPdfViewerSearchDialogCloseButtonTextColor");
            SetDynamicResource(SearchDialogClearButtonTextColorProperty, "SfPdfViewerSearchDialogClearButtonTextColor");
            SetDynamicResource(SearchDialogSearchButtonTextColorProperty, "SfPdfViewerSearchDialogSearchButtonTextColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonTextColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonTextColor");
            SetDynamicResource(SearchDialogNextSearchButtonTextColorProperty, "SfPdfViewerSearchDialogNextSearchButtonTextColor");
            SetDynamicResource(SearchDialogSearchButtonDisabledTextColorProperty, "SfPdfViewerSearchDialogSearchButtonDisabledTextColor");
            SetDynamicResource(SearchDialogMatchCaseLabelTextColorProperty, "SfPdfViewerSearchDialogMatchCaseLabelTextColor");
            SetDynamicResource(SearchDialogStatusLabelTextColorProperty, "SfPdfViewerSearchDialogStatusLabelTextColor");
            SetDynamicResource(SearchDialogSeparatorRectangleColorProperty, "SfPdfViewerSearchDialogSeparatorRectangleColor");
            SetDynamicResource(SearchDialogSearchBusyIndicatorColorProperty, "SfPdfViewerSearchDialogSearchBusyIndicatorColor");
            SetDynamicResource(SearchDialogSearchBusyIndicatorBackgroundColorProperty, "SfPdfViewerSearchDialogSearchBusyIndicatorBackgroundColor");
            SetDynamicResource(SearchDialogCloseButtonNormalBackgroundColorProperty, "SfPdfViewerSearchDialogCloseButtonNormalBackgroundColor");
            SetDynamicResource(SearchDialogCloseButtonNormalBorderColorProperty, "SfPdfViewerSearchDialogCloseButtonNormalBorderColor");
            SetDynamicResource(SearchDialogCloseButtonHoverBackgroundColorProperty, "SfPdfViewerSearchDialogCloseButtonHoverBackgroundColor");
            SetDynamicResource(SearchDialogCloseButtonHoverTextColorProperty, "SfPdfViewerSearchDialogCloseButtonHoverTextColor");
            SetDynamicResource(SearchDialogCloseButtonHoverBorderColorProperty, "SfPdfViewerSearchDialogCloseButtonHoverBorderColor");
            SetDynamicResource(SearchDialogCloseButtonPressedBackgroundColorProperty, "SfPdfViewerSearchDialogCloseButtonPressedBackgroundColor");
            SetDynamicResource(SearchDialogCloseButtonPressedTextColorProperty, "SfPdfViewerSearchDialogCloseButtonPressedTextColor");
            SetDynamicResource(SearchDialogCloseButtonPressedBorderColorProperty, "SfPdfViewerSearchDialogCloseButtonPressedBorderColor");
            SetDynamicResource(SearchDialogCloseButtonDisabledBackgroundColorProperty, "SfPdfViewerSearchDialogCloseButtonDisabledBackgroundColor");
            SetDynamicResource(SearchDialogCloseButtonDisabledTextColorProperty, "SfPdfViewerSearchDialogCloseButtonDisabledTextColor");
            SetDynamicResource(SearchDialogCloseButtonDisabledBorderColorProperty, "SfPdfViewerSearchDialogCloseButtonDisabledBorderColor");
            SetDynamicResource(SearchDialogClearButtonNormalBackgroundColorProperty, "SfPdfViewerSearchDialogClearButtonNormalBackgroundColor");
            SetDynamicResource(SearchDialogClearButtonNormalBorderColorProperty, "SfPdfViewerSearchDialogClearButtonNormalBorderColor");
            SetDynamicResource(SearchDialogClearButtonHoverBackgroundColorProperty, "SfPdfViewerSearchDialogClearButtonHoverBackgroundColor");
            SetDynamicResource(SearchDialogClearButtonHoverTextColorProperty, "SfPdfViewerSearchDialogClearButtonHoverTextColor");
            SetDynamicResource(SearchDialogClearButtonHoverBorderColorProperty, "SfPdfViewerSearchDialogClearButtonHoverBorderColor");
            SetDynamicResource(SearchDialogClearButtonPressedBackgroundColorProperty, "SfPdfViewerSearchDialogClearButtonPressedBackgroundColor");
            SetDynamicResource(SearchDialogClearButtonPressedTextColorProperty, "SfPdfViewerSearchDialogClearButtonPressedTextColor");
            SetDynamicResource(SearchDialogClearButtonPressedBorderColorProperty, "SfPdfViewerSearchDialogClearButtonPressedBorderColor");
            SetDynamicResource(SearchDialogClearButtonDisabledBackgroundColorProperty, "SfPdfViewerSearchDialogClearButtonDisabledBackgroundColor");
            SetDynamicResource(SearchDialogClearButtonDisabledTextColorProperty, "SfPdfViewerSearchDialogClearButtonDisabledTextColor");
            SetDynamicResource(SearchDialogClearButtonDisabledBorderColorProperty, "SfPdfViewerSearchDialogClearButtonDisabledBorderColor");
            SetDynamicResource(SearchDialogSearchButtonNormalBackgroundColorProperty, "SfPdfViewerSearchDialogSearchButtonNormalBackgroundColor");
            SetDynamicResource(SearchDialogSearchButtonNormalBorderColorProperty, "SfPdfViewerSearchDialogSearchButtonNormalBorderColor");
            SetDynamicResource(SearchDialogSearchButtonHoverBackgroundColorProperty, "SfPdfViewerSearchDialogSearchButtonHoverBackgroundColor");
            SetDynamicResource(SearchDialogSearchButtonHoverTextColorProperty, "SfPdfViewerSearchDialogSearchButtonHoverTextColor");
            SetDynamicResource(SearchDialogSearchButtonHoverBorderColorProperty, "SfPdfViewerSearchDialogSearchButtonHoverBorderColor");
            SetDynamicResource(SearchDialogSearchButtonPressedBackgroundColorProperty, "SfPdfViewerSearchDialogSearchButtonPressedBackgroundColor");
            SetDynamicResource(SearchDialogSearchButtonPressedTextColorProperty, "SfPdfViewerSearchDialogSearchButtonPressedTextColor");
            SetDynamicResource(SearchDialogSearchButtonPressedBorderColorProperty, "SfPdfViewerSearchDialogSearchButtonPressedBorderColor");
            SetDynamicResource(SearchDialogSearchButtonDisabledBackgroundColorProperty, "SfPdfViewerSearchDialogSearchButtonDisabledBackgroundColor");
            SetDynamicResource(SearchDialogSearchButtonDisabledBorderColorProperty, "SfPdfViewerSearchDialogSearchButtonDisabledBorderColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonNormalBackgroundColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonNormalBackgroundColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonNormalBorderColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonNormalBorderColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonHoverBackgroundColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonHoverBackgroundColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonHoverTextColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonHoverTextColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonHoverBorderColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonHoverBorderColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonPressedBackgroundColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonPressedBackgroundColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonPressedTextColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonPressedTextColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonPressedBorderColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonPressedBorderColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonDisabledBackgroundColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonDisabledBackgroundColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonDisabledTextColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonDisabledTextColor");
            SetDynamicResource(SearchDialogPreviousSearchButtonDisabledBorderColorProperty, "SfPdfViewerSearchDialogPreviousSearchButtonDisabledBorderColor");
            SetDynamicResource(SearchDialogNextSearchButtonNormalBackgroundColorProperty, "SfPdfViewerSearchDialogNextSearchButtonNormalBackgroundColor");
            SetDynamicResource(SearchDialogNextSearchButtonNormalBorderColorProperty, "SfPdfViewerSearchDialogNextSearchButtonNormalBorderColor");
            SetDynamicResource(SearchDialogNextSearchButtonHoverBackgroundColorProperty, "SfPdfViewerSearchDialogNextSearchButtonHoverBackgroundColor");
            SetDynamicResource(SearchDialogNextSearchButtonHoverTextColorProperty, "SfPdfViewerSearchDialogNextSearchButtonHoverTextColor");
            SetDynamicResource(SearchDialogNextSearchButtonHoverBorderColorProperty, "SfPdfViewerSearchDialogNextSearchButtonHoverBorderColor");
            SetDynamicResource(SearchDialogNextSearchButtonPressedBackgroundColorProperty, "SfPdfViewerSearchDialogNextSearchButtonPressedBackgroundColor");
            SetDynamicResource(SearchDialogNextSearchButtonPressedTextColorProperty, "SfPdfViewerSearchDialogNextSearchButtonPressedTextColor");
            SetDynamicResource(SearchDialogNextSearchButtonPressedBorderColorProperty, "SfPdfViewerSearchDialogNextSearchButtonPressedBorderColor");
            SetDynamicResource(SearchDialogNextSearchButtonDisabledBackgroundColorProperty, "SfPdfViewerSearchDialogNextSearchButtonDisabledBackgroundColor");
            SetDynamicResource(SearchDialogNextSearchButtonDisabledTextColorProperty, "SfPdfViewerSearchDialogNextSearchButtonDisabledTextColor");
            SetDynamicResource(SearchDialogNextSearchButtonDisabledBorderColorProperty, "SfPdfViewerSearchDialogNextSearchButtonDisabledBorderColor");
        }

        /// <summary>
        /// Common theme changes need no work here. All color handling is in OnControlThemeChanged.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion
        #region Bindable properties
        /// <summary>
        /// Each theme color property is private and OneWay, and has a fixed default color. The
        /// default applies whenever no dynamic resource value has been set.
        /// </summary>
        private static readonly BindableProperty SearchDialogBackgroundColorProperty = BindableProperty.Create("SearchDialogBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#EEE8F4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTitleTextColorProperty = BindableProperty.Create("SearchDialogTitleTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryNormalColorProperty = BindableProperty.Create("SearchDialogTextEntryNormalColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#79747E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryFocusedColorProperty = BindableProperty.Create("SearchDialogTextEntryFocusedColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#6750A4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCheckboxUncheckedColorProperty = BindableProperty.Create("SearchDialogCheckboxUncheckedColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryTextColorProperty = BindableProperty.Create("SearchDialogTextEntryTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogErrorTextColorProperty = BindableProperty.Create("SearchDialogErrorTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#B3261E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonTextColorProperty = BindableProperty.Create("SearchDialogCloseButtonTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonTextColorProperty = BindableProperty.Create("SearchDialogClearButtonTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonTextColorProperty = BindableProperty.Create("SearchDialogSearchButtonTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonTextColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonTextColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonDisabledTextColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F61"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogMatchCaseLabelTextColorProperty = BindableProperty.Create("SearchDialogMatchCaseLabelTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogStatusLabelTextColorProperty = BindableProperty.Create("SearchDialogStatusLabelTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSeparatorRectangleColorProperty = BindableProperty.Create("SearchDialogSeparatorRectangleColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#CAC4D0"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchBusyIndicatorColorProperty = BindableProperty.Create("SearchDialogSearchBusyIndicatorColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#6750A4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchBusyIndicatorBackgroundColorProperty = BindableProperty.Create("SearchDialogSearchBusyIndicatorBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#F3EDF7"), BindingMode.OneWay);
        /// <summary>
        /// Close button state defaults. Normal, disabled and border entries share one default,
        /// while hover, pressed and disabled text each have their own.
        /// </summary>
        private static readonly BindableProperty SearchDialogCloseButtonNormalBackgroundColorProperty = BindableProperty.Create("SearchDialogCloseButtonNormalBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonNormalBorderColorProperty = BindableProperty.Create("SearchDialogCloseButtonNormalBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonHoverBackgroundColorProperty = BindableProperty.Create("SearchDialogCloseButtonHoverBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonHoverTextColorProperty = BindableProperty.Create("SearchDialogCloseButtonHoverTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonHoverBorderColorProperty = BindableProperty.Create("SearchDialogCloseButtonHoverBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonPressedBackgroundColorProperty = BindableProperty.Create("SearchDialogCloseButtonPressedBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonPressedTextColorProperty = BindableProperty.Create("SearchDialogCloseButtonPressedTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonPressedBorderColorProperty = BindableProperty.Create("SearchDialogCloseButtonPressedBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#001C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonDisabledBackgroundColorProperty = BindableProperty.Create("SearchDialogCloseButtonDisabledBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonDisabledTextColorProperty = BindableProperty.Create("SearchDialogCloseButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#611C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonDisabledBorderColorProperty = BindableProperty.Create("SearchDialogCloseButtonDisabledBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        /// <summary>
        /// Clear button state defaults, the same values as the close button set.
        /// </summary>
        private static readonly BindableProperty SearchDialogClearButtonNormalBackgroundColorProperty = BindableProperty.Create("SearchDialogClearButtonNormalBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonNormalBorderColorProperty = BindableProperty.Create("SearchDialogClearButtonNormalBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonHoverBackgroundColorProperty = BindableProperty.Create("SearchDialogClearButtonHoverBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonHoverTextColorProperty = BindableProperty.Create("SearchDialogClearButtonHoverTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonHoverBorderColorProperty = BindableProperty.Create("SearchDialogClearButtonHoverBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonPressedBackgroundColorProperty = BindableProperty.Create("SearchDialogClearButtonPressedBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonPressedTextColorProperty = BindableProperty.Create("SearchDialogClearButtonPressedTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonPressedBorderColorProperty = BindableProperty.Create("SearchDialogClearButtonPressedBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#001C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonDisabledBackgroundColorProperty = BindableProperty.Create("SearchDialogClearButtonDisabledBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonDisabledTextColorProperty = BindableProperty.Create("SearchDialogClearButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#611C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonDisabledBorderColorProperty = BindableProperty.Create("SearchDialogClearButtonDisabledBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        /// <summary>
        /// Search button state defaults, in the same layout as the clear button set.
        /// </summary>
        private static readonly BindableProperty SearchDialogSearchButtonNormalBackgroundColorProperty = BindableProperty.Create("SearchDialogSearchButtonNormalBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonNormalBorderColorProperty = BindableProperty.Create("SearchDialogSearchButtonNormalBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonHoverBackgroundColorProperty = BindableProperty.Create("SearchDialogSearchButtonHoverBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonHoverTextColorProperty = BindableProperty.Create("SearchDialogSearchButtonHoverTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonHoverBorderColorProperty = BindableProperty.Create("SearchDialogSearchButtonHoverBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonPressedBackgroundColorProperty = BindableProperty.Create("SearchSearchClearButtonPressedBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonPressedTextColorProperty = BindableProperty.Create("SearchDialogSearchButtonPressedTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonPressedBorderColorProperty = BindableProperty.Create("SearchDialogSearchButtonPressedBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#001C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonDisabledBackgroundColorProperty = BindableProperty.Create("SearchDialogSearchButtonDisabledBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonDisabledBorderColorProperty = BindableProperty.Create("SearchDialogSearchButtonDisabledBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        /// <summary>
        /// Previous-button state defaults, including the disabled text color that
        /// SearchDialogPreviousSearchButtonDisabledTextColor exposes.
        /// </summary>
        private static readonly BindableProperty SearchDialogPreviousSearchButtonNormalBackgroundColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonNormalBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonNormalBorderColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonNormalBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonHoverBackgroundColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonHoverBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonHoverTextColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonHoverTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonHoverBorderColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonHoverBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonPressedBackgroundColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonPressedBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonPressedTextColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonPressedTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonPressedBorderColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonPressedBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#001C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonDisabledBackgroundColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonDisabledBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonDisabledTextColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#611C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonDisabledBorderColorProperty = BindableProperty.Create("SearchDialogPreviousSearchButtonDisabledBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        /// <summary>
        /// Next-button state defaults, value for value the same as the previous-button set.
        /// </summary>
        private static readonly BindableProperty SearchDialogNextSearchButtonNormalBackgroundColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonNormalBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonNormalBorderColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonNormalBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonHoverBackgroundColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonHoverBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonHoverTextColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonHoverTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonHoverBorderColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonHoverBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1449454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonPressedBackgroundColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonPressedBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonPressedTextColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonPressedTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonPressedBorderColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonPressedBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#001C1B1E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonDisabledBackgroundColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonDisabledBackgroundColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonDisabledTextColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#611C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonDisabledBorderColorProperty = BindableProperty.Create("SearchDialogNextSearchButtonDisabledBorderColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#00000000"), BindingMode.OneWay);
        #endregion
    }
}
