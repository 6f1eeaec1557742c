using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Toolbar;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
	using Color = Microsoft.Maui.Graphics.Color;

	/// <summary>
	/// A mobile search bar for SfPdfViewer. Items are found by their key name, and the clear and
	/// navigation items follow IsTextEntered and the search progress.
	/// </summary>
	internal class SearchToolbar : Toolbar, INotifyPropertyChanged
	{     
		/// <summary>
		/// A string representing the currently searched text.
		/// </summary>
		string currentSearchText = "";
		/// <summary>
		/// A boolean representing whether the match case option is selected or not.
		/// </summary>
		bool isMatchCase = false;
		/// <summary>
		/// An integer representing the previous total number of pages.
		/// </summary>
		int previousTotalPages = -1;
		private bool _isMoreOptionsVisible = false;
		private bool isTextEntered = false;
		/// <summary>
		/// Gets or sets a boolean value that represents whether the more options are visible or not.
		/// </summary>
		public bool IsMoreOptionsVisible { get { return _isMoreOptionsVisible; } set { _isMoreOptionsVisible = value; OnPropertyChanged("IsMoreOptionsVisible" ); } }
		/// <summary>
		/// Gets or sets a boolean value that represents whether the text is entered or not.
		/// </summary>
		public bool IsTextEntered
		{
			get
			{
				return isTextEntered;
			}

			set
			{
				isTextEntered = value;
				OnPropertyChanged("IsTextEntered");
			}
		}
		/// <summary>
		/// Gets or sets a boolean value that represents whether the match case is entered or not.
		/// </summary>
		public bool IsMatchCase
		{
			get
			{
				return isMatchCase;
			}

			set
			{
				// Re-searching happens only on an actual change, but the notification is raised
				// either way.
				if (isMatchCase != value)
				{
					isMatchCase = value;
					// To reset the current search string if the search options are changed
					currentSearchText = "";
                    // SearchText ignores null or empty entry text, so toggling the option with an
                    // empty entry only resets the remembered text.
                    if(searchEntry != null) 
						SearchText(searchEntry.Text);
                }

				OnPropertyChanged("IsMatchCase");
			}
		}
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            // This runs on every notification, not only IsTextEntered. Any property change
            // re-applies the clear and navigation visibility from the current IsTextEntered. When
            // no text is entered, the previous and next buttons are hidden as well.
            if (IsTextEntered)
            {
				SetItemVisibility("ClearSearch", true);
				SetItemVisibility("ClearSeparator", true);
            }

            else if (!IsTextEntered)
            {
				SetItemVisibility("ClearSearch", false);
				SetItemVisibility("ClearSeparator", false);

				SetItemVisibility("PreviousSearch", false);
				SetItemVisibility("NextSearch", false);
			}

			// Setting IsMoreOptionsVisible re-enters this method with a different name, so the
			// recursion stops after one level.
			if (name.Equals("IsMatchCase") && IsMoreOptionsVisible)
                IsMoreOptionsVisible = false;
        }
		/// <summary>
		/// Occurs when a property value is changed.
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;


        /// <summary>
        /// Represent the bindable entry for the find toolbar.
        /// </summary>
        internal CustomizedEntry? searchEntry;
        /// <summary>
        /// Represent the PDF viewer that hosts this toolbar.
        /// </summary>
        SfPdfViewer pdfViewer;
        /// <summary>
        /// Represents the visual element of the toolbar icon that was last touched.
        /// </summary>
        View? iconView;
        /// <summary>
        /// Represent the visual element for the previous search button.
        /// </summary>
        View? previousSearch;
        /// <summary>
        /// Represent the visual element for the next search button.
        /// </summary>
        View? nextSearch;
		/// <summary>
		/// Represent the busy indicator to show during text search.
		/// </summary>
        ActivityIndicator? SearchBusyIndicator;
		/// <summary>
		/// Handles the text search result.
		/// </summary>
        TextSearchResult? SearchResult;
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchToolbar"/> class.
		/// </summary>
		/// <param name="pdfviewer">An instance of SfPdfViewer</param>
		public SearchToolbar(SfPdfViewer pdfviewer)
		{
			this.pdfViewer = pdfviewer;
			Name = "SearchToolbar";

			var LeadingItems = new Dictionary<string, (string, Color)>()
			{
				{"SearchBackIcon", (ToolbarMaterialFontName.BackIcon, null!)},
				{"SearchEntry",("SearchEntry",null!)}
			};

			AddItems(LeadingItems, true);

			var TrailingItems = new Dictionary<string, (string, Color)>()
			{
				{"SearchBusyIndicator", ("SearchBusyIndicator",null!)},
				{"ClearSearch", (ToolbarMaterialFontName.Close,null!)},
				{"ClearSeparator", ("Separator",null!)},
				{"PreviousSearch", (ToolbarMaterialFontName.LeftArrow,null!)},
				{"NextSearch", (ToolbarMaterialFontName.RightArrow,null!)},
				{"MoreOption", (ToolbarMaterialFontName.MoreOption,null!)}
			};
			Items = new ToolbarItemCollection(this);
			AddItems(TrailingItems, false);
			if (ScrollableToolbar != null)
			{
				ScrollableToolbar.AutomationId = Name;
				ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
				ScrollableToolbar.Tapped += Toolbar_Tapped;
				ScrollableToolbar.ItemTouchInteraction += Toolbar_Touch;
				ScrollableToolbar.ItemLongPressed += Toolbar_LongPressed;
				ScrollableToolbar.PropertyChanged += Toolbar_PropertyChanged;
			}
		}

		/// <summary>
		/// Gets the view of the toolbar item with the given name.
		/// </summary>
		/// <param name="itemName">Name of the toolbar item.</param>
		/// <returns>The view of the item, or null if it is not found.</returns>
		private View? GetItemView(string itemName)
		{
			return ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == itemName)?.View;
		}

		/// <summary>
		/// Sets the visibility of the toolbar item with the given name.
		/// </summary>
		/// <param name="itemName">Name of the toolbar item.</param>
		/// <param name="isVisible">Whether the item should be visible.</param>
		private void SetItemVisibility(string itemName, bool isVisible)
		{
			var view = GetItemView(itemName);
			if (view != null)
				view.IsVisible = isVisible;
		}

		/// <summary>
		/// Handles the property change event of the custom toolbar to hide the clear and navigation items when the toolbar becomes visible.
		/// </summary>
		/// <param name="sender">Event source as sender.</param>
		/// <param name="e">Event Args.</param>
		private void Toolbar_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsVisible":
					// Each time the toolbar becomes visible, the clear and navigation items are
					// hidden regardless of the entry's text.
					if (ScrollableToolbar != null && ScrollableToolbar.IsVisible && searchEntry is not null)
					{
						SetItemVisibility("ClearSearch", false);
						SetItemVisibility("ClearSeparator", false);
						SetItemVisibility("PreviousSearch", false);
						SetItemVisibility("NextSearch", false);
					}
					break;
			}
		}

		/// <summary>
		/// Focuses the mobile view text search bar.
		/// </summary>
		internal void FocusEntry()
		{
            searchEntry?.Focus();
        }

        /// <summary>
        /// Unfocus the mobile view text search bar.
        /// </summary>
        internal void UnfocusEntry()
        {
            searchEntry?.Unfocus();
        }

        /// <summary>
        /// Triggered when a item in the toolbar gets long pressed.
        /// </summary>
        private void Toolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
		{
		}

		/// <summary>
		/// Triggered when a item in the toolbar gets some touch interaction.
		/// </summary>
		private void Toolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
		{
			// The previously touched icon is reset first, so only one icon shows the pressed
			// colour.
			if (iconView != null)
			{
				iconView.BackgroundColor = Colors.Transparent;
			}
			iconView = e?.ToolbarItem?.View ?? null;
			if (iconView != null && e?.PointerActions == ToolbarItemPointerActions.Pressed)
			{
				iconView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
			}
			else if (iconView != null)
			{
				iconView.BackgroundColor = Colors.Transparent;
			}
		}

		/// <summary>
		/// Triggered when the search toolbar need to be unloaded.
		/// </summary>
		internal void HideSearchToolbar()
		{
            // Results, entry text and the popups are cleared so the next opening starts without an
            // old search.
            SearchResult?.Clear();          
			if (searchEntry != null)
			{
				searchEntry.Text = string.Empty;
				currentSearchText = "";            
			}
			if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
				pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
			if (pdfViewer.MatchCaseToolbarLayoutMobile != null)
                pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible = false;
            if(pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
			{
				pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
			}			
			if (ScrollableToolbar != null && ScrollableToolbar.IsVisible)
			{
				ScrollableToolbar.IsVisible = false;
			}
		}

		/// <summary>
		/// Triggered when the item in the toolbar gets tapped.
		/// </summary>
		private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
		{
			var isRTL = pdfViewer.FlowDirection == FlowDirection.RightToLeft;
			string? selectedItem = e.NewToolbarItem?.Name;
			if (selectedItem != null && pdfViewer != null && e.NewToolbarItem != null)
			{
				if (e.NewToolbarItem.View != null)
				{
                    e.NewToolbarItem.View.SetAccessibility(selectedItem);
                }
				if (selectedItem.Equals("SearchBackIcon") && searchEntry != null)
				{
					// Any selected annotation and annotation mode are reset before the toolbar
					// closes.
					pdfViewer.DeselectAnnotation(pdfViewer.SelectedAnnotation);
					pdfViewer.AnnotationMode = AnnotationMode.None;
					HideSearchToolbar();
				}
				// Clearing the remembered text means retyping the same words starts a new search.
				// Focus returns to the entry so typing can continue.
				if (selectedItem.Equals("ClearSearch") && searchEntry?.Text != null)
				{
					currentSearchText = string.Empty;
                    searchEntry.Text = string.Empty;
                    IsTextEntered = false;
					searchEntry.Focus();
				}
				if (selectedItem.Equals("PreviousSearch"))
				{
					this.GoToPreviousMatch();
				}
				if (selectedItem.Equals("NextSearch"))
				{
					this.GoToNextMatch();
				}
				if (selectedItem.Equals("MoreOption"))
				{
					// The popup is built, positioned and added to the grid only on the first tap.
					// Later taps only toggle its visibility, keeping the first margin.
					if (pdfViewer.MatchCaseToolbarLayoutMobile == null)
					{
						pdfViewer.MatchCaseToolbarLayoutMobile = new MoreOptionToolbarLayout();
						pdfViewer.MatchCaseToolbarLayoutMobile.Content = new MatchCaseToolbar(pdfViewer);
						pdfViewer.MatchCaseToolbarLayoutMobile.HeightRequest = ToolbarConstants.MatchCaseMenuHeight;
						pdfViewer.MatchCaseToolbarLayoutMobile.VerticalOptions = LayoutOptions.Start;
                        pdfViewer.MatchCaseToolbarLayoutMobile.HorizontalOptions = LayoutOptions.Center;

						if (e is not null && e.NewToolbarItem is not null && e.NewToolbarItem.View is not null && ScrollableToolbar is not null) 
						{
							// In right-to-left layout the icon's X is mirrored so it is measured
							// from the right edge. For example, width 400, X 340 and icon width 40
							// give 20. Adding half the width, 20, puts the popup margin at 40, the
							// icon's centre.
							var XPosition = isRTL ? ScrollableToolbar.Width - e.NewToolbarItem.View.X - e.NewToolbarItem.View.Width : e.NewToolbarItem.View.X; // To get the X position in RTL mode.

							pdfViewer.MatchCaseToolbarLayoutMobile.Margin = new Thickness(
								XPosition + e.NewToolbarItem.View.Width / 2, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0); // To position the popup at the center of the clicked icon. 
								
						}
                        pdfViewer.ToolbarGridView?.Children.Add(pdfViewer.MatchCaseToolbarLayoutMobile);
					}
					else
					{
                        pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible = !pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible;
                    }
				}
			}
		}
		#region Search Toolbar       

		/// <summary>
		/// Add items in the search Toolbar
		/// </summary>
		/// <param name="ToolbarIconsItems"></param>
		/// <param name="isLeadingItems"></param>
		internal void AddItems(Dictionary<string, (string, Color)> ToolbarIconsItems, bool isLeadingItems)
		{
			foreach (KeyValuePair<string, (string, Color)> item in ToolbarIconsItems)
			{
				View logicalView;
				// The glyph value selects the view. "Separator", "SearchEntry" and
				// "SearchBusyIndicator" get dedicated views, and anything else becomes an icon
				// button.
				if (item.Value.Item1.Equals("Separator"))
				{
					logicalView = new SeparatorView(true);
					logicalView.Background = pdfViewer.MobileSeparatorColor;
					logicalView.Margin = new Thickness(0, 20.5, 0, 20.5);
				}                 
				else if(item.Value.Item1.Equals("SearchEntry"))
				{
					searchEntry = new CustomizedEntry();
					searchEntry.HandlerChanged += SearchEntry_HandlerChanged;
                    searchEntry.Margin = new Thickness(0, 13, 8, 12);
					searchEntry.TextColor = pdfViewer.MobileToolbarTextColor;
					searchEntry.IsTextPredictionEnabled = false;
					searchEntry.FontSize = 16;
					searchEntry.BackgroundColor = Colors.Transparent;
					searchEntry.TextChanged += SearchEntry_TextChanged;
					searchEntry.Completed += SearchEntry_Completed;
                    searchEntry.Placeholder = SfPdfViewerResources.GetLocalizedString("SearchPlaceholder");
                    searchEntry.FontAutoScalingEnabled = false;
                    searchEntry.PlaceholderColor = pdfViewer.MobileToolbarTextColor;
                    searchEntry.SetAccessibility("", "Enter search text here");
                    logicalView = searchEntry;
				}
				else if(item.Value.Item1.Equals("SearchBusyIndicator"))
				{
					this.SearchBusyIndicator = new ActivityIndicator { IsRunning = false, Color = pdfViewer.MobileSearchBusyIndicatorColor };
					SearchBusyIndicator.WidthRequest = 20;
					SearchBusyIndicator.HeightRequest = 20;
                    logicalView = SearchBusyIndicator;
				}
				else
				{
					logicalView = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2);
                    logicalView.Margin = new Thickness(4, 12, 4, 12);
                }

				if (isLeadingItems)
				{
					ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = logicalView, Alignment = ToolbarItemAlignment.Start, Name = item.Key });

					if (item.Key.Equals("SearchBackIcon"))
					{
						// The back arrow is rotated only when items are built, so a later
						// FlowDirection change does not rotate it.
						if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
						{
							logicalView.Rotation = 180;
						}
					}
				}
				else
				{
					ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = logicalView, Alignment = ToolbarItemAlignment.End, Name = item.Key });
					// These items start hidden and are shown later by typing, the search progress
					// or navigation.
					if (item.Key.Equals("SearchBusyIndicator") || item.Key.Equals("ClearSearch") || item.Key.Equals("ClearSeparator") || item.Key.Equals("PreviousSearch") || item.Key.Equals("NextSearch"))
					{
						logicalView.IsVisible = false;
					}
				}
				// For example, the key "NextSearch" gives the id "SearchToolbarNextSearch", which
				// is also used as the semantic description.
				string automationId = Name + item.Key;
				logicalView.AutomationId = automationId;
				SemanticProperties.SetDescription(logicalView, automationId);
				var toolbaritem = new ToolbarItem(logicalView, item.Key);
				Items?.AddExistingItem(toolbaritem);
			}
		}

		private void SearchEntry_HandlerChanged(object? sender, EventArgs e)
		{
		}
		/// <summary>
        /// Invoked when the search text is passed to the text search.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchEntry_Completed(object? sender, EventArgs e)
        {
            if (sender is CustomizedEntry customizedEntry)
                SearchText(customizedEntry.Text);
        }

        /// <summary>
        /// Invoked when the text entry is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
	        // IsTextEntered becomes false only when the text goes from non-empty to empty. Every
	        // other change sets it to true.
	        if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
	        {
		        IsTextEntered = false;               
	        }else
				IsTextEntered = true;
		}

        /// <summary>
        /// Identifies the current search text ann initiates the search.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        private void SearchText(string text)
        {
            // Empty text does nothing. Text equal to the last searched text navigates to the next
            // match instead of searching again.
            if (!string.IsNullOrEmpty(text))
            {
                // Searches the paragraph if the search string is changed
                if (currentSearchText != text)
                {
                    this.Search(text);
                    currentSearchText = text;
                }
                else
                {
					// The navigation buttons are forced visible and then hidden again with a "no
					// matches" toast when the previous result had zero matches.
					var previousView = GetItemView("PreviousSearch");
					if (previousView != null)
						previousView.IsVisible = true;
					var nextView = GetItemView("NextSearch");
					if (nextView != null)
						nextView.IsVisible = true;
					if (previousView != null && nextView != null && previousView.IsVisible 
					&& nextView.IsVisible && this.SearchResult?.TotalMatchesCount == 0)
					{
						this.pdfViewer.ShowToast(
					    SfPdfViewerResources.GetLocalizedString("NoMatchesWereFoundToastMessage"),
					    LayoutOptions.End
				        );
						previousView.IsVisible = false;
						nextView.IsVisible = false;
					}
					// Called even when there are zero matches. It also shows the "no more matches"
					// toast when the index reaches the last match.
					this.GoToNextMatch();
                }
            }
        }     

        /// <summary>
        /// Invoked when goint to next matches after text search.
        /// </summary>
        private void GoToNextMatch()
        {
            this.SearchResult?.GoToNextMatch();
            DispatcherUtils.Dispatch(pdfViewer, () =>
            {
                this.ToastMessage();
                // CurrentMatchIndex is zero-based. With 5 matches, index 4 is the last one, and
                // the "no more matches" toast follows the "5 / 5" toast.
                if(this.SearchResult != null && this.SearchResult.CurrentMatchIndex + 1 == this.SearchResult.TotalMatchesCount)
                {
                    this.pdfViewer.ShowToast(
                    SfPdfViewerResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage"),
                    LayoutOptions.End
                );
                }
            });
        }

        /// <summary>
        /// Invoked when  goint to previous search results.
        /// </summary>
        private void GoToPreviousMatch()
        {
            this.SearchResult?.GoToPreviousMatch();
            DispatcherUtils.Dispatch(pdfViewer, () =>
            {
                this.ToastMessage();
                // Index 0 is the first match, so moving back onto it reports that there are no
                // earlier matches.
                if (this.SearchResult != null && this.SearchResult.CurrentMatchIndex == 0)
                {
                    this.pdfViewer.ShowToast(
                    SfPdfViewerResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage"),
                    LayoutOptions.End
                );
                }
            });
        }

        /// <summary>
        /// Invoked when perform search with search string.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        private async void Search(string text)
        {
            // The entry loses focus and the busy indicator starts before the search begins.
            DispatcherUtils.Dispatch(pdfViewer, () =>
            {
				searchEntry?.Unfocus();
                this.ShowBusyIndicator();
            });

            var searchOptions = TextSearchOptions.None;
            if (this.IsMatchCase) searchOptions |= TextSearchOptions.MatchCase;
            if (pdfViewer != null )
            {
                // Reset to -1 so the first update with more than one match always shows the count
                // toast. No match count can equal -1.
                previousTotalPages = -1;
                // The handler is attached before awaiting and is detached only in the progress
                // handler, once TotalPagesSearched reaches PageCount.
                pdfViewer.TextSearchProgress += this.SearchHelperTextSearchProgress;
                await pdfViewer.SearchTextAsync(text, searchOptions);
            }
        }

        /// <summary>
        /// Triggered when the search progress got changed for non-progress text search.
        /// </summary>
        /// <param name="sender">Event source as sender.</param>
        /// <param name="e">Event Args.</param>
        private void SearchHelperTextSearchProgress(object? sender, TextSearchProgressEventArgs e)
        {
            if (e is null) return;
            var totalMatches = e.SearchResult.TotalMatchesCount;
            // SearchResult is taken only from the event for the first searched page, and later
            // progress events keep using that reference. Any search that never reports a first
            // page leaves the previous result in place.
            if (e.TotalPagesSearched == 1)
            {
                this.SearchResult = e.SearchResult;
            }

            // The busy indicator is hidden as soon as one match exists, while later pages may
            // still be searched.
            if (this.SearchResult?.TotalMatchesCount >= 1)
            {
                DispatcherUtils.Dispatch(pdfViewer, () =>
                {
                    this.HideBusyIndicator();
                });
            }

            if (pdfViewer != null && e.TotalPagesSearched == pdfViewer.PageCount)
            {
                previousTotalPages = -1;
                pdfViewer.TextSearchProgress -= this.SearchHelperTextSearchProgress;
                // This uses the count from the final event, not SearchResult. The "no matches"
                // toast therefore depends only on the last page's report.
                if (totalMatches == 0)
                {
                    DispatcherUtils.Dispatch(pdfViewer, () =>
                    {
                        this.HideBusyIndicator();
                        this.pdfViewer.ShowToast(
                    SfPdfViewerResources.GetLocalizedString("NoMatchesWereFoundToastMessage"),
                    LayoutOptions.End
                );
                    });
                }
            }
            // The navigation buttons appear only for more than one match. With exactly one match
            // they stay hidden.
            if (totalMatches > 1 && pdfViewer != null)
            {
                DispatcherUtils.Dispatch(pdfViewer, () =>
                {
                    // The views are looked up once and cached for later progress events.
                    this.previousSearch ??= this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "PreviousSearch")?.View;
                    if (this.previousSearch != null)
                    {
                        this.previousSearch.IsVisible = true;
                    }

                    this.nextSearch ??= this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "NextSearch")?.View;
                    if (this.nextSearch != null)
                    {
                        this.nextSearch.IsVisible = true;
                    }
                    // previousTotalPages holds a match count, not a page count. The count toast is
                    // shown only when the count has changed since the last dispatched update, so
                    // pages that add no matches do not repeat the same toast.
                    if (previousTotalPages != totalMatches)
                        this.ToastMessage();
                    previousTotalPages = e.SearchResult.TotalMatchesCount;
                });
            }
        }

        /// <summary>
        /// Displays the text search results as a toast message.
        /// </summary>
        private void ToastMessage()
        {
            // Shows a one-based position, for example index 2 of 10 gives "3 / 10". Nothing is
            // shown when there are no matches.
            if (this.SearchResult?.TotalMatchesCount > 0)
            {
                this.pdfViewer.ShowToast(
                    (this.SearchResult?.CurrentMatchIndex + 1).ToString() + " / " + this.SearchResult?.TotalMatchesCount.ToString(),
                    LayoutOptions.End
                );
            }
        }

        #region Busy indicator
        /// <summary>
        /// Invoked when show the busy indicator.
        /// </summary>
        private void ShowBusyIndicator()
        {
            if (this.SearchBusyIndicator != null)
            {
                // Each property is set only when it differs, avoiding redundant change
                // notifications.
                if (!this.SearchBusyIndicator.IsVisible) this.SearchBusyIndicator.IsVisible = true;
                if (!this.SearchBusyIndicator.IsRunning) this.SearchBusyIndicator.IsRunning = true;
            }
        }

        /// <summary>
        /// Invoked when hide the busy indicator.
        /// </summary>
        private void HideBusyIndicator()
        {
            if (this.SearchBusyIndicator != null)
            {
                if (this.SearchBusyIndicator.IsRunning) this.SearchBusyIndicator.IsRunning = false;
                if (this.SearchBusyIndicator.IsVisible) this.SearchBusyIndicator.IsVisible = false;
            }
        }
        #endregion
		#endregion

		#region Public Override Methods
        /// <summary>
        /// Changes the visibility of toolbar.
        /// </summary>
        /// <param name="isVisible">isVisible is used to make toolbar visible or not.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            if (ScrollableToolbar != null)
                ScrollableToolbar.IsVisible = isVisible;
            if (pdfViewer?.ToolbarGridView != null)
            {
                // Hiding also removes the toolbar from the grid. Showing only sets visibility and
                // does not add it back.
                if (!isVisible)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(ScrollableToolbar);
                }
            }
        }

        /// <summary>
        /// Add items to SearchToolbar in the specific index position
        /// </summary>
        /// <param name="toolbarItem">Item to add to the toolbar</param>
        /// <param name="index">Index to place the custom item on the toolbar</param>
		internal override void AddItemInToolbar(ToolbarItem toolbarItem, int index)
		{
			if (ScrollableToolbar?.Items == null)
				return;

			// Items are copied, changed and written back as a new collection rather than edited in
			// place.
			var items = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();

			int leadingCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Start);
			int centerCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Default);

			var newItem = new SfToolbarItem
			{
				View = toolbarItem.View,
				Name = toolbarItem.Name
			};

			// The index is compared against the counts of leading and centre items. With 2 leading
			// and 0 centre items, indexes 0 and 1 become Start and anything from 2 becomes End.
			// The index must not exceed the current item count, or Insert throws.
			if (index >= 0)
			{
				if (index < leadingCount)
				{
					newItem.Alignment = ToolbarItemAlignment.Start;
					items.Insert(index, newItem);
				}
				else if (index < leadingCount + centerCount)
				{
					newItem.Alignment = ToolbarItemAlignment.Default;
					items.Insert(index, newItem);
				}
				else
				{
					newItem.Alignment = ToolbarItemAlignment.End;
					items.Insert(index, newItem);
				}
			}
			else
			{
				// Index not specified, so we add it to the center
				newItem.Alignment = ToolbarItemAlignment.Default;
				// A negative index appends the item at the end of the list with Default alignment.
				items.Add(newItem);
			}

			// Convert List<SfToolbarItem> to ObservableCollection<BaseToolbarItem>
			ScrollableToolbar.Items = new ObservableCollection<BaseToolbarItem>(items);
		}
		#endregion
	}
}
