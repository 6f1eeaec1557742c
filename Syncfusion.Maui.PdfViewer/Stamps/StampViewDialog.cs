/*
 * Builds and runs the stamp picker of the PDF viewer: a swipe-up panel with two tabs, one listing
 * the standard stamps and one listing custom stamps with a floating button. Both list views get
 * their items by binding to a single StampsData object that is set as the binding context. A tap
 * writes the chosen stamp into StampType, or into CustomStampData and CustomStamp, and then hides
 * the panel. A long press on a custom stamp starts a delete state held in EditableStamp, which the
 * floating button, a list tap or a tab tap ends. Theme colors live in bindable properties that
 * OnControlThemeChanged ties to theme resources, and DisposeItem takes the view tree apart.
 */
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Themes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the StampViewDialog with a tab view containing standard stamps and custom stamps.
    /// </summary>
    internal class StampViewDialog : SwipeUpView, IThemeElement
    {
        #region Internal Properties

        /// <summary>
        /// Gets or sets the stamp list view.
        /// </summary>
        internal SfListView? StandardStampListView { get; set; }

        /// <summary>
        /// Gets or sets the custom stamp list view.
        /// </summary>
        internal SfListView? CustomStampListView { get; set; }

        /// <summary>
        /// Gets or sets the stamps data.
        /// </summary>
        internal StampsData? StampsData { get; set; }

        /// <summary>
        /// Gets or sets the custom stamp selected by a long press, which can then be deleted.
        /// </summary>
        internal StandardStamps? EditableStamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsAddedInView.
        /// </summary>
        internal bool IsAddedInView { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the stampType.
        /// </summary>
        internal StampType StampType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the customStampData.
        /// </summary>
        internal StandardStamps? CustomStampData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the customStamp is in tapped state or not.
        /// </summary>
        internal bool CustomStamp { get; set; }

        #endregion

        #region Fields
        /// <summary>
        /// The tab headers are localized when the instance is created, and the English text is used
        /// when the resource lookup returns null.
        /// </summary>
        private string standardStampText = SfPdfViewerResources.GetLocalizedString("StandardStamps") ?? "Standard Stamps";
        private string customStampText = SfPdfViewerResources.GetLocalizedString("CustomStamps") ?? "Custom Stamps";
        /// <summary>
        /// Kept in a field so DisposeItem can clear its items and detach its handler.
        /// </summary>
        private SfTabView? tabView;
        /// <summary>
        /// Holds the outer selection border of each realized custom stamp cell, so that a size
        /// change of the custom tab can re-run AdjustCustomStampSize on every one of them. Entries
        /// are added by the item template and removed when their item disappears.
        /// </summary>
        private List<Border> customStampBorders = [];
        /// <summary>
        /// A single button serves two roles. It opens the custom stamp dialog normally and deletes
        /// EditableStamp while a long press has selected one, and its glyph and background change
        /// with that state.
        /// </summary>
        private Button? createStampButton;
        private SfPdfViewer? pdfViewer;
        /// <summary>
        /// Prefix for every automation id built by CreateAutomationId. It is assigned in the
        /// constructor before the controls are built.
        /// </summary>
        private string name;

        // Represents the normal background color of this instance.
        internal Color StampViewDialogBackgroundColor
        {
            // Read when the tab view is created, so the background is taken from whatever value
            // the property holds at that moment.
            get => (Color)GetValue(StampViewDialogBackgroundColorProperty);
            set => SetValue(StampViewDialogBackgroundColorProperty, value);
        }

        // Represents the color text color of this instance.
        internal Color StampViewDialogTextColor
        {
            get => (Color)GetValue(StampViewDialogTextColorProperty);
            set => SetValue(StampViewDialogTextColorProperty, value);
        }

        // Represents the color background color create stamp button of this instance.
        internal Color CreateStampButtonBackgroundColor
        {
            // Copied into the create button at construction, and copied again each time the button
            // leaves the delete state.
            get => (Color)GetValue(CreateStampButtonBackgroundColorProperty);
            set => SetValue(CreateStampButtonBackgroundColorProperty, value);
        }

        // Represents the text color create stamp button color of this instance.
        internal Color CreateStampButtonTextColor
        {
            get => (Color)GetValue(CreateStampButtonTextColorProperty);
            set => SetValue(CreateStampButtonTextColorProperty, value);
        }

        // Represents the color background create stamp button longpressed of this instance.
        internal Color CreateStampButtonLongPressedBackgroundColor
        {
            // Background of the create button while a custom stamp is selected for deletion,
            // applied in CustomStampListView_ItemLongPress.
            get => (Color)GetValue(CreateStampButtonLongPressedBackgroundColorProperty);
            set => SetValue(CreateStampButtonLongPressedBackgroundColorProperty, value);
        }

        // Represents the selected item color of the stamp listview of this instance.
        internal Color StampListViewSelectedItemBackgroundColor
        {
            get => (Color)GetValue(StampListViewSelectedItemBackgroundColorProperty);
            set => SetValue(StampListViewSelectedItemBackgroundColorProperty, value);
        }

        // Represents the color of the selected tab text of tab view in stamp view of this instance.
        internal Color StampViewTabViewSelectedTabTextColor
        {
            // Used as the value of the "Selected" visual state setter in the tab item style, which
            // is built once in CreateStampViewDialog.
            get => (Color)GetValue(StampViewTabViewSelectedTabTextColorProperty);
            set => SetValue(StampViewTabViewSelectedTabTextColorProperty, value);
        }

        // Represents the color of the normal tab text of tab view in stamp view of this instance.
        internal Color StampViewTabViewNormalTabTextColor
        {
            get => (Color)GetValue(StampViewTabViewNormalTabTextColorProperty);
            set => SetValue(StampViewTabViewNormalTabTextColorProperty, value);
        }

        // Represents the selection border color of the editable stamp of this instance.
        internal Color StampViewEditableStampSelectionBorderColor
        {
            // Stroke placed on the selection border of a long-pressed custom stamp, by setting it
            // on the item's SelectionBorderColor.
            get => (Color)GetValue(StampViewEditableStampSelectionBorderColorProperty);
            set => SetValue(StampViewEditableStampSelectionBorderColorProperty, value);
        }

        /// <summary>
        /// These defaults apply until OnControlThemeChanged binds the property to a theme resource.
        /// After that, SetDynamicResource makes the value follow that resource.
        /// </summary>
        private static readonly BindableProperty StampViewDialogBackgroundColorProperty =
            BindableProperty.Create(nameof(StampViewDialogBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#EEE8F4"));

        private static readonly BindableProperty StampViewDialogTextColorProperty =
           BindableProperty.Create(nameof(StampViewDialogTextColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#49454F"));

        private static readonly BindableProperty StampViewTabViewSelectedTabTextColorProperty =
           BindableProperty.Create(nameof(StampViewTabViewSelectedTabTextColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#6750A4"));

        private static readonly BindableProperty StampViewTabViewNormalTabTextColorProperty =
           BindableProperty.Create(nameof(StampViewTabViewNormalTabTextColorProperty), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#49454F"));

        private static readonly BindableProperty CreateStampButtonBackgroundColorProperty =
           BindableProperty.Create(nameof(CreateStampButtonBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#6750A4"));

        private static readonly BindableProperty CreateStampButtonTextColorProperty =
           BindableProperty.Create(nameof(CreateStampButtonTextColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#FFFFFF"));

        private static readonly BindableProperty StampListViewSelectedItemBackgroundColorProperty =
           BindableProperty.Create(nameof(StampListViewSelectedItemBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#1C1B1F1F"));

        private static readonly BindableProperty CreateStampButtonLongPressedBackgroundColorProperty =
           BindableProperty.Create(nameof(CreateStampButtonLongPressedBackgroundColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#B3261E"));

        private static readonly BindableProperty StampViewEditableStampSelectionBorderColorProperty =
           BindableProperty.Create(nameof(StampViewEditableStampSelectionBorderColor), typeof(Color), typeof(StampViewDialog), Color.FromArgb("#1C1B1F"));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StampViewDialog"/> class.
        /// </summary>
        /// <param name="pdfviewer">PdfViewer control</param>
        internal StampViewDialog(SfPdfViewer pdfviewer)
        {
            // Theme resources are initialized first because CreateStampViewDialog copies the
            // current color property values into the tab view, tab style and button only once, as
            // plain values rather than bindings.
            ApplyDynamicStyles();
            StampsData = new StampsData();
            // Child views inherit this binding context, and the ItemsSource bindings of both list
            // views resolve against it, which gives StandardStampItems and CustomStampItems.
            BindingContext = StampsData;
            pdfViewer = pdfviewer;
            // Must be set before CreateStampViewDialog, because the automation ids built there
            // start with this prefix.
            name = "StampDialog";
            CreateStampViewDialog();
            // Subscribed after the controls exist, so that later IsVisible changes can hide or
            // restore the viewer's scroll indicators.
            PropertyChanged += StampViewDialog_PropertyChanged;
        }

        /// <summary>
        /// Responds only to IsVisible changes. While the dialog is shown, both scrollable
        /// indicators of the viewer are hidden, and when it is hidden they are shown again. Nothing
        /// happens unless both indicators exist.
        /// </summary>
        private void StampViewDialog_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IsVisible):
                    if (IsVisible)
                    {
                        // Setting the scrollable indicator visibility to false when the stamp dialog is visible
                        if (pdfViewer?.ScrollableIndicatorStart is not null && pdfViewer.ScrollableIndicatorEnd is not null)
                        {
                            pdfViewer.ScrollableIndicatorStart.IsVisible = false;
                            pdfViewer.ScrollableIndicatorEnd.IsVisible = false;
                        }
                    }
                    else
                    {
                        // Setting the scrollable indicator visibility to true when the stamp dialog is hidden
                        if (pdfViewer?.ScrollableIndicatorStart is not null && pdfViewer.ScrollableIndicatorEnd is not null)
                        {
                            // Both indicators are restored in every case except one: when the
                            // start indicator is already hidden and the end indicator is visible.
                            if (pdfViewer.ScrollableIndicatorStart.IsVisible || !pdfViewer.ScrollableIndicatorEnd.IsVisible)
                            {
                                pdfViewer.ScrollableIndicatorStart.IsVisible = true;
                                pdfViewer.ScrollableIndicatorEnd.IsVisible = true;
                            }
                        }
                    }

                    break;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the view tree once. The tree is a tab view with a standard tab and a custom tab.
        /// The standard tab holds a two-column list. The custom tab holds a grid containing a
        /// two-column list and the floating create button. The method wires the event handlers and
        /// finally adds the tab view as the content of this panel.
        /// </summary>
        private void CreateStampViewDialog()
        {
            // Create the TabView (SfTabView)
            tabView = new SfTabView
            {
                BackgroundColor = StampViewDialogBackgroundColor,
                TabBarHeight = ToolbarConstants.StampTabBarHeight,
                EnableSwiping = false,
            };

            // One style is shared by both tab items. Its visual states switch the header text
            // color between the selected and normal colors. Because the values are read here,
            // later changes to those properties do not reach this style.
            Style tabItemStyle = new Style(typeof(SfTabItem))
            {
                Setters =
                    {
                        new Setter
                        {
                            Property = VisualStateManager.VisualStateGroupsProperty,
                            Value = new VisualStateGroupList
                            {
                                new VisualStateGroup
                                {
                                    States =
                                    {
                                        new VisualState
                                        {
                                            Name = "Selected",
                                            Setters =
                                            {
                                                new Setter
                                                {
                                                    Property = SfTabItem.TextColorProperty,
                                                    Value = StampViewTabViewSelectedTabTextColor
                                                }
                                            }
                                        },
                                        new VisualState
                                        {
                                            Name = "Normal",
                                            Setters =
                                            {
                                                new Setter
                                                {
                                                    Property = SfTabItem.TextColorProperty,
                                                    Value = StampViewTabViewNormalTabTextColor
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
            };

            // Create the first TabItem for standard stamps
            var standardStampTabItem = new SfTabItem { Header = standardStampText, AutomationId = CreateAutomationId("StandardStampsTabItem") };

            // Create the ListView 
            StandardStampListView = new SfListView()
            {
                ItemSize = 40,
                HeightRequest = 295
            };

            // Bind properties to DialogViewModel instance (stampsData)
            StandardStampListView.SetBinding(SfListView.ItemsSourceProperty, BindingHelper.CreateBinding<StampsData, List<StandardStamps>>("StandardStampItems",
                (StampsData viewModel) => viewModel.StandardStampItems));

            // Event handlers
            StandardStampListView.ItemTapped += StandardStampsListView_ItemTapped;

            // ListView Properties
            StandardStampListView.ItemsLayout = new GridLayout() { SpanCount = 2 };
            // The factory runs for each realized cell. It builds a bordered, bold, centred label
            // whose stroke, size, background, text and text color are all bound to the
            // StandardStamps item, so every stamp supplies its own look.
            StandardStampListView.ItemTemplate = new DataTemplate(() =>
            {
                Border border = new()
                {
                    StrokeThickness = 2,
                };

                // Each binding reads a property of the cell's StandardStamps item, which the list
                // view supplies as the cell's binding context.
                border.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding<StandardStamps, Color>("BorderColor",
                    (StandardStamps viewModel) => viewModel.BorderColor));

                border.SetBinding(HeightRequestProperty, BindingHelper.CreateBinding<StandardStamps, double?>("BorderHeight",
                    (StandardStamps viewModel) => viewModel.BorderHeight));

                border.SetBinding(WidthRequestProperty, BindingHelper.CreateBinding<StandardStamps, double?>("BorderWidth",
                    (StandardStamps viewModel) => viewModel.BorderWidth));

                border.SetBinding(BackgroundProperty, BindingHelper.CreateBinding<StandardStamps, Color>("BorderBackground",
                    (StandardStamps viewModel) => viewModel.BorderBackground));

                Label label = new()
                {
                    CharacterSpacing = 0.1,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Roboto",
                    FontAutoScalingEnabled = false,
                };

                // Binding properties to the label
                label.SetBinding(Label.TextProperty, BindingHelper.CreateBinding<StandardStamps, string>("LabelText",
                    (StandardStamps viewModel) => viewModel.LabelText!));

                label.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding<StandardStamps, Color>("LabelTextColor",
                    (StandardStamps viewModel) => viewModel.LabelTextColor));

                border.Content = label;

                StandardStampListView.SelectedItem = StampListViewSelectedItemBackgroundColor;

                // The horizontal padding of 19 and start alignment keep each stamp at its bound
                // width inside its grid column instead of stretching to fill the column.
                return new ViewCell()
                {
                    View = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        Padding = new Thickness(19, 4, 19, 0),
                        Spacing = 0,
                        Children = { border },
                    },
                };
            });

            // The list becomes the tab content directly, with no grid and no button, because
            // standard stamps can only be picked.
            standardStampTabItem.Content = StandardStampListView;
            standardStampTabItem.Style = tabItemStyle;

            // Tapping anywhere on this tab item cancels a pending delete selection through
            // TapGestureRecognizer_Tapped.
            var customStampTabItem = new SfTabItem { Header = customStampText, AutomationId = CreateAutomationId("CustomStampsTabItem"), Style = tabItemStyle };

            // Event Registration
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            // The recognizer is attached to the tab item, so it reacts to taps on the custom tab
            // as a whole.
            customStampTabItem.GestureRecognizers.Add(tapGestureRecognizer);

            // Created grid view to group list view and button.
            var stampGridView = new Grid()
            {
                Padding = new Thickness(0, 4, 0, 0)
            };

            // Create the Stamps (list view)
            this.CustomStampListView = new SfListView()
            {
                ItemSize = 40,
                HeightRequest = 295
            };

            // Bind properties to DialogViewModel instance (stampsData)
            this.CustomStampListView.SetBinding(SfListView.ItemsSourceProperty, BindingHelper.CreateBinding<StampsData, ObservableCollection<StandardStamps>>("CustomStampItems",
                (StampsData viewModel) => viewModel.CustomStampItems));

            // Event handlers
            this.CustomStampListView.ItemTapped += CustomStampListView_ItemTapped;
            // A long press selects a custom stamp for deletion, unlike ItemTapped, which picks it
            // for placement.
            this.CustomStampListView.ItemLongPress += CustomStampListView_ItemLongPress;

            // ListView Properties
            this.CustomStampListView.ItemsLayout = new GridLayout() { SpanCount = 2 };
            // This template differs from the standard one in two ways. The label truncates at its
            // tail, and the stamp border is wrapped in an outer selection border. Each selection
            // border is also recorded so its size can be limited when the width of the tab
            // changes.
            this.CustomStampListView.ItemTemplate = new DataTemplate(
                () =>
                {
                    // The margin and start alignment let the inner border keep its bound width
                    // inside the outer border.
                    Border border = new()
                    {
                        StrokeThickness = 2,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 4, 0, 4),
                    };

                    border.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding<StandardStamps, Color>("BorderColor",
                        (StandardStamps viewModel) => viewModel.BorderColor));

                    border.SetBinding(HeightRequestProperty, BindingHelper.CreateBinding<StandardStamps, double?>("BorderHeight",
                        (StandardStamps viewModel) => viewModel.BorderHeight));

                    border.SetBinding(WidthRequestProperty, BindingHelper.CreateBinding<StandardStamps, double?>("BorderWidth",
                        (StandardStamps viewModel) => viewModel.BorderWidth));

                    border.SetBinding(BackgroundProperty, BindingHelper.CreateBinding<StandardStamps, Color>("BorderBackground",
                        (StandardStamps viewModel) => viewModel.BorderBackground));

                    // Label shown inside the inner border
                    Label? label = new()
                    {
                        CharacterSpacing = 0.1,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Fill,
                        FontFamily = "Roboto",
                        LineBreakMode = LineBreakMode.TailTruncation,
                    };

                    // Binding properties to the label
                    label.SetBinding(Label.TextProperty, BindingHelper.CreateBinding<StandardStamps, string>("LabelText",
                        (StandardStamps viewModel) => viewModel.LabelText!));

                    label.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding<StandardStamps, Color>("LabelTextColor",
                        (StandardStamps viewModel) => viewModel.LabelTextColor));

                    // The label is the only child of the inner border, and AdjustCustomStampSize
                    // relies on that exact shape: selection border, then inner border, then label.
                    border.Content = label;

                    // The outer border starts with no stroke. Its stroke and thickness are bound
                    // below to the item's selection values, so changing those values on the item
                    // highlights the cell.
                    Border selectionBorder = new()
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        Stroke = Colors.Transparent,
                        StrokeThickness = 0,
                        Padding = new Thickness(5, 4, 5, 4),
                        Content = border,
                    };

                    // Every realized cell adds its outer border here, which is how the tab's
                    // SizeChanged handler can reach all cells.
                    customStampBorders.Add(selectionBorder);

                    // The inner border's width comes from its binding, so after each resize the
                    // width is checked against half of the viewer width.
                    border.SizeChanged += (s, e) =>
                    {
                        AdjustCustomStampSize(selectionBorder);
                    };

                    // These bindings are what the long-press and tap handlers drive when they set
                    // SelectionBorderColor and SelectionStrokeWidth on an item.
                    selectionBorder.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding<StandardStamps, Brush?>("SelectionBorderColor",
                    (StandardStamps viewModel) => viewModel.SelectionBorderColor));

                    selectionBorder.SetBinding(Border.StrokeThicknessProperty, BindingHelper.CreateBinding<StandardStamps, double?>("SelectionStrokeWidth",
                    (StandardStamps viewModel) => viewModel.SelectionStrokeWidth));

                    return new ViewCell()
                    {
                        View = selectionBorder
                    };
                });

            // When an item's cell disappears, for example after Button_Clicked removes the item
            // from CustomStampItems, its tracked border is found by binding context and dropped
            // from customStampBorders.
            this.CustomStampListView.ItemDisappearing += (s, e) =>
            {
                var deletedStamp = e.DataItem as StandardStamps;
                if (deletedStamp != null)
                {
                    // Takes the first border bound to that exact item, so one border is removed
                    // per disappearing item.
                    var matchingBorder = customStampBorders.FirstOrDefault(border => border.BindingContext == deletedStamp);
                    if (matchingBorder != null)
                    {
                        customStampBorders.Remove(matchingBorder);
                    }
                }
            };

            // Create the Button
            createStampButton = new Button()
            {
                Text = "\uE70D",
                TextColor = CreateStampButtonTextColor,
                HeightRequest = 56,
                WidthRequest = 56,
                BackgroundColor = CreateStampButtonBackgroundColor,
                Margin = new Thickness(0, 0, 16, 16),
                FontFamily = "MauiMaterialAssets",
                FontSize = 24,
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = DeviceInfo.Platform == DevicePlatform.iOS ? 28 : 100,
                AutomationId = CreateAutomationId("CustomStampCreateButton"),
            };

            // Adding event to handle Create custom stamp button in toolbar
            createStampButton.Clicked += Button_Clicked;

            // Add the Grid to the Parent (grid view) layout
            stampGridView.Children.Add(this.CustomStampListView);
            // Added after the list, so the button is drawn over the bottom-right corner of the
            // list because of its End alignment and margins of 16.
            stampGridView.Children.Add(createStampButton);

            // Grid order matters here: the list comes first and the button lies on top.
            customStampTabItem.Content = stampGridView;

            // The standard tab is added first, so it is the first tab shown.
            tabView.Items.Add(standardStampTabItem);
            tabView.Items.Add(customStampTabItem);

            // When the custom tab changes size, every tracked stamp border is checked again,
            // because the half-width limit depends on the viewer width.
            customStampTabItem.SizeChanged += (s, e) =>
            {
                foreach (var border in customStampBorders)
                {
                    if (border is not null)
                    {
                        AdjustCustomStampSize(border);
                    }
                }
            };

            // Hands the finished tab view to the inherited AddContent of the swipe-up base view.
            AddContent(tabView, this);
        }

        /// <summary>
        /// To adjust the stamp size in custom dialog view.
        /// </summary>
        /// <param name="selectionBorder">Selection border refers to then Parent border of the content.</param>
        /// <param name="isTestMode">Different approach to automation check test mode.</param>
        internal void AdjustCustomStampSize(Border selectionBorder, bool isTestMode = false)
        {
            // The limit is half the viewer width, because the list shows two stamps per row. A
            // missing viewer gives a width of 0.
            var pdfViewerWidth = pdfViewer?.Width ?? 0;
            var widthHeight = pdfViewerWidth / 2;

            // Example: with a viewer 400 wide, widthHeight is 200 and maxWidth is 190. If the
            // inner border measures 250, it is set to 190, and the label is set to 190 minus 2
            // times the stroke of 2, which is 186.
            var margin = 5.0;
            var maxWidth = widthHeight - margin * 2;

            // Only cells shaped as a selection border, then an inner border, then a label are
            // changed. A stamp that already fits within half the viewer width is left unchanged.
            if (selectionBorder?.Content is Border contentBorder
                && contentBorder.Width > widthHeight && contentBorder.Content is Label stampText)
            {
                // Makes the label narrower by both stroke edges, so its tail truncation cuts the
                // text inside the border.
                stampText.WidthRequest = maxWidth - contentBorder.StrokeThickness * 2;
                contentBorder.WidthRequest = maxWidth;
            }
        }

        /// <summary>
        /// Tap event to cancel the condition to edit the selected custom stamp.
        /// </summary>
        /// <param name="sender">call the method.</param>
        /// <param name="e">event args.</param>
        private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
        {
            // Ends the delete state when the custom tab is tapped. It removes the highlight from
            // the selected item, forgets it, and returns the button to its create glyph and color.
            // It does nothing when no stamp is selected.
            if (EditableStamp is not null && createStampButton is not null)
            {
                EditableStamp.SelectionBorderColor = Colors.Transparent;
                EditableStamp.SelectionStrokeWidth = 0;
                EditableStamp = null;
                createStampButton.Text = "\uE70D";
                createStampButton.BackgroundColor = CreateStampButtonBackgroundColor;
            }
        }

        /// <summary>
        /// Set the condition to edit the custom stamp.
        /// </summary>
        /// <param name="sender">call the method.</param>
        /// <param name="e">event args.</param>
        private void CustomStampListView_ItemLongPress(object? sender, ItemLongPressEventArgs e)
        {
            // Any previously selected stamp is un-highlighted first, so at most one custom stamp
            // carries the selection stroke.
            if (EditableStamp is not null)
            {
                EditableStamp.SelectionBorderColor = Colors.Transparent;
                EditableStamp.SelectionStrokeWidth = 0;
                EditableStamp = null;
            }

            if (e?.DataItem is not null && createStampButton is not null)
            {
                // Looks the pressed item up in CustomStampItems, so EditableStamp refers to an
                // entry that Button_Clicked can later remove from that collection.
                this.EditableStamp = this.StampsData?.CustomStampItems?.FirstOrDefault(i => i == e.DataItem as StandardStamps);

                if (EditableStamp is not null)
                {
                    // Setting these item values shows the highlight through the selection border
                    // bindings in the custom item template.
                    this.EditableStamp.SelectionBorderColor = StampViewEditableStampSelectionBorderColor;
                    this.EditableStamp.SelectionStrokeWidth = 2;
                }

                // Switches the button to its delete appearance. From this point a click removes
                // the selected stamp instead of opening the create dialog.
                createStampButton.Text = "\uE70F";
                createStampButton.BackgroundColor = CreateStampButtonLongPressedBackgroundColor;
            }
        }

        /// <summary>
        /// Opens the custom stamp dialog, or deletes the selected custom stamp, when the create stamp button is clicked.
        /// </summary>
        /// <param name="sender">call the method.</param>
        /// <param name="e">event args.</param>
        private void Button_Clicked(object? sender, EventArgs e)
        {
            // Every path below needs the viewer, so a disposed dialog, whose pdfViewer is null,
            // ignores clicks.
            if (pdfViewer is null)
            {
                return;
            }

            // In the delete state, the click removes the selected stamp from CustomStampItems and
            // resets the button, and the dialog stays open. ItemDisappearing then drops that
            // item's tracked border.
            if (EditableStamp is not null && createStampButton is not null)
            {
                this.StampsData?.CustomStampItems?.Remove(this.EditableStamp);
                EditableStamp = null;
                createStampButton.Text = "\uE70D";
                createStampButton.TextColor = CreateStampButtonTextColor;
                createStampButton.BackgroundColor = CreateStampButtonBackgroundColor;
                return;
            }

            // The stamp picker is hidden before the custom stamp dialog is raised, so the two
            // dialogs are not shown together.
            this.IsVisible = false;

            // Passes the event to the viewer so a handler can set Cancel and stop the built-in
            // dialog from opening.
            AnnotationModalViewAppearingEventArgs eventArgs = new AnnotationModalViewAppearingEventArgs(null);
            pdfViewer.OnCustomStampModalViewAppearing(eventArgs);

            // If nothing cancelled the event, the tablet dialog is used on tablets when it exists.
            // Otherwise the mobile dialog is used.
            if (!eventArgs.Cancel)
            {
                if (this.pdfViewer.CustomStampViewDialog != null && DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    // On the first use the dialog is added to the viewer's children and
                    // IsAddedInView is marked, so the dialog is never added twice. Later clicks
                    // only toggle its visibility.
                    if (!this.pdfViewer.CustomStampViewDialog.IsAddedInView)
                    {
                        this.pdfViewer.CustomStampViewDialog.IsAddedInView = true;
                        this.pdfViewer.Children.Add(this.pdfViewer.CustomStampViewDialog);
                        this.pdfViewer.CustomStampViewDialog.IsVisible = true;
                    }
                    else
                    {
                        this.pdfViewer.CustomStampViewDialog.IsVisible = !this.pdfViewer.CustomStampViewDialog.IsVisible;
                    }
                }
                else if (this.pdfViewer.CustomStampViewDialogMobile != null)
                {
                    if (!this.pdfViewer.CustomStampViewDialogMobile.IsAddedInView)
                    {
                        this.pdfViewer.CustomStampViewDialogMobile.IsAddedInView = true;
                        this.pdfViewer.Children.Add(this.pdfViewer.CustomStampViewDialogMobile);
                        // On the first show of the mobile dialog, focus moves to its text entry so
                        // typing can start right away.
                        this.pdfViewer.CustomStampViewDialogMobile?.customStampDialogLayout?.CustomEntry?.Focus();
                    }
                    else
                    {
                        this.pdfViewer.CustomStampViewDialogMobile.IsVisible = !this.pdfViewer.CustomStampViewDialogMobile.IsVisible;
                    }
                }
            }
            else if (this.pdfViewer != null)
            {
                // A cancelled event leaves no dialog open, so annotation mode is turned off rather
                // than staying in stamp mode.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
            }
        }

        /// <summary>
        /// Picking a standard stamp turns its label text into a StampType and shows a toast asking
        /// the user to tap the page. The picker closes after any tap, even when the tapped item is
        /// not a usable stamp.
        /// </summary>
        private void StandardStampsListView_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            // Clears the selection highlight so the tapped cell does not stay shaded.
            if (sender is SfListView sfListView)
                sfListView.SelectionBackground = Colors.Transparent;

            if (e.DataItem is StandardStamps standardStamp && standardStamp.LabelText is not null)
            {
                // StampType is the result other code reads after the dialog closes. It is set only
                // when the item has label text.
                this.StampType = standardStamp.GetStampType(standardStamp.LabelText);

                pdfViewer?.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);
            }

            IsVisible = false;
        }

        /// <summary>
        /// While a custom stamp is selected for deletion, a tap only cancels that selection and
        /// returns. Only a later tap actually picks a stamp.
        /// </summary>
        private void CustomStampListView_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            if (sender is SfListView sfListView)
                sfListView.SelectionBackground = Colors.Transparent;

            if (EditableStamp is not null && createStampButton is not null)
            {
                EditableStamp.SelectionBorderColor = Colors.Transparent;
                EditableStamp.SelectionStrokeWidth = 0;
                EditableStamp = null;
                createStampButton.Text = "\uE70D";
                createStampButton.TextColor = CreateStampButtonTextColor;
                createStampButton.BackgroundColor = CreateStampButtonBackgroundColor;
                return;
            }

            // The cast expects every item in the custom list to be a StandardStamps. CustomStamp
            // marks that the pick came from the custom list rather than from StampType.
            CustomStampData = (StandardStamps)e.DataItem;
            CustomStamp = true;
            pdfViewer?.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);

            // Closing the picker also restores the viewer's scroll indicators through
            // StampViewDialog_PropertyChanged.
            IsVisible = false;
        }

        /// <summary>
        /// Applies dynamic styles by setting up resource dictionaries based on the current theme.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            // Registers this element for the "SfPdfViewerTheme" theme resources.
            // OnControlThemeChanged then maps the color properties to the individual resource
            // keys.
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Update the dynamic color based on the theme.
        /// </summary>
        /// <param name="oldTheme">Gets the old theme.</param>
        /// <param name="newTheme">Gets the new theme.</param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Each call links one color property to one theme resource key, so the property
            // follows that resource. Controls that were given a copied value at construction keep
            // the copy.
            this.SetDynamicResource(StampViewDialogBackgroundColorProperty, "SfPdfViewerStampListViewBackgroundColor");
            this.SetDynamicResource(StampViewDialogTextColorProperty, "SfPdfViewerStampListViewTextColor");
            this.SetDynamicResource(CreateStampButtonBackgroundColorProperty, "SfPdfViewerCreateStampButtonBackgroundColor");
            this.SetDynamicResource(CreateStampButtonTextColorProperty, "SfPdfViewerCreateStampButtonTextColor");
            this.SetDynamicResource(CreateStampButtonLongPressedBackgroundColorProperty, "SfPdfViewerCreateStampButtonLongPressedBackgroundColor");
            this.SetDynamicResource(StampListViewSelectedItemBackgroundColorProperty, "SfPdfViewerStampListViewSelectedItemBackgroundColor");
            this.SetDynamicResource(StampViewTabViewNormalTabTextColorProperty, "SfPdfViewerStampViewTabViewNormalTabTextColor");
            this.SetDynamicResource(StampViewTabViewSelectedTabTextColorProperty, "SfPdfViewerStampViewTabViewSelectedTabTextColor");
            this.SetDynamicResource(StampViewEditableStampSelectionBorderColorProperty, "SfPdfViewerStampViewEditableStampSelectionBorderColor");
        }

        /// <summary>
        /// Update the dynamic color based on the theme.
        /// </summary>
        /// <param name="oldTheme">Gets the old theme.</param>
        /// <param name="newTheme">Gets the new theme.</param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Method to create automation id for the view.
        /// </summary>
        /// <param name="viewName">view name.</param>
        /// <returns>automation name.</returns>
        private string CreateAutomationId(string viewName)
        {
            // Joins the dialog prefix and the view name and strips spaces. For example,
            // "StampDialog" and "StandardStampsTabItem" give "StampDialogStandardStampsTabItem".
            return (this.name + viewName).Replace(" ", "");
        }

        /// <summary>
        /// This method releases all the allocated resources in the view.
        /// </summary>
        internal void DisposeItem()
        {
            // Clears the tab items and detaches the handler before dropping the reference, so the
            // native views can be released.
            if (tabView is not null)
            {
                tabView.Items.Clear();
                tabView.ItemsSource?.Clear();
                tabView.ItemsSource = null;
                tabView.Handler = null;
                tabView = null;
            }

            if (StandardStampListView is not null)
            {
                StandardStampListView.Clear();
                StandardStampListView.Handler = null;
                StandardStampListView = null;
            }

            if (CustomStampListView is not null)
            {
                CustomStampListView.Clear();
                CustomStampListView.Handler = null;
                CustomStampListView = null;
            }

            // Drops both item collections before dropping the data object itself.
            if (StampsData is not null)
            {
                StampsData.StandardStampItems = null;
                StampsData.CustomStampItems = null;
                StampsData = null;
            }

            // Clears every remaining reference, including the viewer, after which Button_Clicked
            // returns early.
            EditableStamp = null;
            createStampButton = null;
            pdfViewer = null;
            CustomStampData = null;

            // Removes the children from the last to the first, so the index of each child still to
            // be removed stays valid while the collection shrinks.
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                this.Children.RemoveAt(i);
            }
        }

        #endregion
    }
}
