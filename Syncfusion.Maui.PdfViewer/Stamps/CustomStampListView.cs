using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Themes;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Border that hosts the list of custom stamps. It picks its colors from the PDF viewer theme
    /// through IThemeElement, and it stays hidden until something sets IsVisible.
    /// </summary>
    internal class CustomStampListView : Border, IThemeElement
    {
        #region Fields

        /// <summary>
        /// Bindable property of Custom stamp list view BackGround color .
        /// </summary>
        private static readonly BindableProperty CustomStampListViewBackgroundColorProperty =
            BindableProperty.Create(nameof(CustomStampListViewBackgroundColor), typeof(Color), typeof(CustomStampListView), Color.FromArgb("#EEE8F4"), BindingMode.TwoWay);

        /// <summary>
        /// Bindable property of custom stamp list view Text color. 
        /// </summary>
        private static readonly BindableProperty CustomStampListViewTextColorProperty =
         BindableProperty.Create(nameof(CustomStampListViewTextColor), typeof(Color), typeof(CustomStampListView), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Represents a stampListView that allows a user to add CustomStamps to the document
        /// </summary>
        private SfListView? customStampListView;

        /// <summary>
        /// Stores the extended heightof the custom stamp menu.
        /// </summary>
        private int? extendedHeight = 0;
        #endregion

        #region Internal Properties

        /// <summary>
        /// Store the value of stamp type.
        /// </summary>
        internal StampType StampType { get; set; }

        /// <summary>
        /// Store the value of stamp data.
        /// </summary>
        internal StampsData StampsData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the custom stamp menu is added in view or not.
        /// </summary>
        internal bool IsAddedInView { get; set; } = false;

        /// <summary>
        /// Store the value of custom stamp data.
        /// </summary>
        internal StandardStamps? CustomStampData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating custom stamp menu tap.
        /// </summary>
        internal bool CustomStamp { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the PDF viewer.
        /// </summary>
        private SfPdfViewer? pdfViewer { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the custom stampListView class.
        /// </summary>
        public CustomStampListView(SfPdfViewer pdfViewer)
        {
            // Theme resources are set up first so the background color read below, for this border
            // and the list, comes from the theme.
            ApplyDynamicStyles();
            StampsData = new StampsData();
            // Subscribed before any item is added so the first Add already drives the height and
            // the stamp-menu icon state.
            this.StampsData.CustomStampItems!.CollectionChanged += CustomStampItems_CollectionChanged;
            this.pdfViewer = pdfViewer;
            // The inner list gets this context when it becomes Content, which lets its ItemsSource
            // binding resolve CustomStampItems.
            this.BindingContext = this.StampsData;
            this.IsVisible = false;
           
            this.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4) };
            this.BackgroundColor = CustomStampListViewBackgroundColor;
            this.PropertyChanged += CustomStampMenu_PropertyChanged;
            this.Stroke = Color.FromArgb("#33000000");
            this.Padding = new Thickness(0, 4, 0, 4);
            this.WidthRequest = 290;
            this.Shadow = new Shadow()
            {
                Brush = Colors.Black,
                Offset = new Point(0, 0),
                Radius = 4,
                Opacity = 0.3f,
            };
            // Each row is 44 high, so one row plus the 4 top and 4 bottom padding of this border
            // gives the first-item height of 52.
            customStampListView = new SfListView
            {
                ItemSize = 44,
                BackgroundColor = CustomStampListViewBackgroundColor
            };
            customStampListView.SetBinding(SfListView.ItemsSourceProperty, BindingHelper.CreateBinding<StampsData, ObservableCollection<StandardStamps>?>(nameof(StampsData.CustomStampItems), viewModel => viewModel.CustomStampItems, null, BindingMode.Default, null, null, null));
            customStampListView.ItemTapped += CustomStampListView_ItemTapped;
            customStampListView.ItemLongPress += CustomStampListView_ItemLongPress;
            // Single column, so each stamp takes its own row and the height math in the collection
            // handler holds.
            customStampListView.ItemsLayout = new GridLayout()
            {
                SpanCount = 1,
            };
            // Each row is a stamp label inside a selection border. Stroke, height, background and
            // text come from the bound StandardStamps item.
            customStampListView.ItemTemplate = new DataTemplate(() =>
            {
                var stampLabelBorder = new Border
                {
                    StrokeThickness = 2,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 10, 0)
                };
                stampLabelBorder.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding<StandardStamps, Color>(nameof(StandardStamps.BorderColor), viewModel => viewModel.BorderColor, null, BindingMode.Default, null, null, null));
                stampLabelBorder.SetBinding(HeightRequestProperty, BindingHelper.CreateBinding<StandardStamps, double?>(nameof(StandardStamps.BorderHeight), viewModel => viewModel.BorderHeight, null, BindingMode.Default, null, null, null));
                stampLabelBorder.SetBinding(BackgroundProperty, BindingHelper.CreateBinding<StandardStamps, Color>(nameof(StandardStamps.BorderBackground), viewModel => viewModel.BorderBackground, null, BindingMode.Default, null, null, null));

                var stampLabel = new Label
                {
                    CharacterSpacing = 0.1,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAutoScalingEnabled = false,
                    FontAttributes = FontAttributes.Bold
                };
                stampLabel.SetBinding(Label.TextProperty, BindingHelper.CreateBinding<StandardStamps, string>(nameof(StandardStamps.LabelText), viewModel => viewModel.LabelText, null, BindingMode.Default, null, null, null));
                stampLabel.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding<StandardStamps, Color>(nameof(StandardStamps.LabelTextColor), viewModel => viewModel.LabelTextColor, null, BindingMode.Default, null, null, null));
                stampLabelBorder.Content = stampLabel;

                var selectionBorder = new Border
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    Stroke = Colors.Transparent,
                    StrokeThickness = 0,
                    Padding = new Thickness(10, 4, 10, 4),
                    Content = stampLabelBorder
                };
                selectionBorder.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding<StandardStamps, Brush>(nameof(StandardStamps.SelectionBorderColor), viewModel => viewModel.SelectionBorderColor, null, BindingMode.Default, null, null, null));
                selectionBorder.SetBinding(Border.StrokeThicknessProperty, BindingHelper.CreateBinding<StandardStamps, double?>(nameof(StandardStamps.SelectionStrokeWidth), viewModel => viewModel.SelectionStrokeWidth, null, BindingMode.Default, null, null, null));

                var itemView = new StampListItemView(selectionBorder);

                // Every generated row gets its own delete handler; the row's binding context tells
                // which stamp to remove.
                itemView.DeleteClicked += Grid_DeleteClicked;
                return new ViewCell
                {
                    View = itemView,
                };
            });

            this.Content = customStampListView;
            this.pdfViewer = pdfViewer;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Handles the click event of the delete button in the custom stamp list view.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Grid_DeleteClicked(object? sender, EventArgs e)
        {
            // A stamp is removed only when the sender is a Grid bound to a StandardStamps item.
            if (sender is Grid grid && grid.BindingContext is StandardStamps stampData)
            {
                // The viewer's CreatedCustomStamp is cleared first so it does not keep pointing at
                // a stamp that is no longer in the list.
                if (pdfViewer?.CreatedCustomStamp == stampData)
                {
                    pdfViewer.CreatedCustomStamp = null;
                }
                StampsData?.CustomStampItems?.Remove(stampData);
            }
            // The menu hides once the list is empty, because there is nothing left to pick.
            if (StampsData?.CustomStampItems != null && StampsData?.CustomStampItems?.Count <= 0)
            {
                this.IsVisible = false;
            }
        }

        #endregion

        /// <summary>
        /// Handles the collection changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomStampItems_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The custom-stamp icon in the stamp context menu is enabled only while at least one
            // custom stamp exists.
            if (pdfViewer?.StampContextMenu?.CustomStampIcon != null)
            {
                if ((sender as ObservableCollection<StandardStamps>)?.Count > 0)
                {
                    pdfViewer!.StampContextMenu.CustomStampIcon.IsEnabled = true;
                }
                else
                {
                    pdfViewer!.StampContextMenu.CustomStampIcon.IsEnabled = false;
                }
            }

            // The menu grows by 47 per added stamp until it reaches two thirds of the viewer
            // height. For a 600-high viewer the cap is 400, giving 52, 99, 146 … Past the cap,
            // height stops growing and the overflow is counted in extendedHeight.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && pdfViewer != null)
            {
                if (this.HeightRequest < pdfViewer.Bounds.Height / 1.5)
                {
                    // HeightRequest is -1 while unset, so the first stamp sets the base height
                    // instead of adding to it.
                    if (this.HeightRequest <= 0)
                    {
                        this.HeightRequest = 52;
                    }
                    else
                    {
                        this.HeightRequest = this.HeightRequest + 47;
                    }
                }
                else
                {
                    extendedHeight = extendedHeight + 47;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // On removal, overflow counted past the cap is used up before the visible height
                // shrinks. This keeps the menu at the cap while rows still exceed it.
                if (extendedHeight is not null && extendedHeight > 0)
                {
                    extendedHeight = extendedHeight - 47;
                }
                else
                {
                    extendedHeight = 0;
                    this.HeightRequest = this.HeightRequest - 47;
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Handles the item tapped event of the custom stamps list view.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomStampListView_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            // Stamp mode is set before the chosen stamp is stored, so the next tap on the page
            // places this stamp.
            if (pdfViewer != null)
                pdfViewer.AnnotationMode = AnnotationMode.Stamp;
            // The tapped item must be a StandardStamps; the cast throws otherwise.
            CustomStampData = (StandardStamps)e.DataItem;
            CustomStamp = true;
            this.IsVisible = false;
            // Falls back to the English text when no localized string is found.
            pdfViewer?.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);
            // On desktop the stamp more-options layout is closed as well, so no menu stays open
            // over the page.
            if (pdfViewer?.StampMoreOptionLayoutViewDesktop != null && pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible)
            {
                pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible = false;
            }
        }

        /// <summary>
        /// Handles the property change events of the custom stamp menu.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomStampMenu_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any change of visibility clears the selection, so the last tapped stamp is not shown
            // as selected the next time the menu opens.
            if (e.PropertyName == "IsVisible" && customStampListView != null)
            {
                customStampListView.SelectedItem = null;
            }
        }

        /// <summary>
        /// Handles the item long press event of the custom stamp list view.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomStampListView_ItemLongPress(object? sender, ItemLongPressEventArgs e)
        {
        }
        #endregion

        #region Dynamic styles

        /// <summary>
        /// Gets or sets a value that indicates the background color of the custom stamp listview in the context menu of stamp
        /// </summary>
        internal Color CustomStampListViewBackgroundColor
        {
            get { return (Color)GetValue(CustomStampListViewBackgroundColorProperty); }
            set { SetValue(CustomStampListViewBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the text color of the custom stamp listview in the context menu of stamp
        /// </summary>
        internal Color CustomStampListViewTextColor
        {
            get { return (Color)GetValue(CustomStampListViewTextColorProperty); }
            set { SetValue(CustomStampListViewTextColorProperty, value); }
        }

        /// <summary>
        /// Applies the dynamic styles to the stamp menu.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Binds both colors to theme resource keys, so they follow later theme changes rather than
        /// keeping fixed values.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            SetDynamicResource(CustomStampListViewBackgroundColorProperty, "SfPdfViewerStampListViewBackgroundColor");
            SetDynamicResource(CustomStampListViewTextColorProperty, "SfPdfViewerStampListViewTextColor");
        }

        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        /// <summary>
        /// Method that disposes things used by the custom stamp item.
        /// </summary>
        internal void DisposeItem()
        {
            // Releases the chosen stamp, the list handlers, the items and the viewer reference.
            // Afterwards StampsData and pdfViewer are null, so later handler calls act only
            // through their null-conditional checks.
            CustomStampData = null;
            if (customStampListView != null)
            {
                customStampListView.ItemTapped -= this.CustomStampListView_ItemTapped;
                customStampListView.ItemLongPress -= this.CustomStampListView_ItemLongPress;
                customStampListView.Children.Clear();
                customStampListView.ItemsSource = null;
                customStampListView = null;
            }
            this.StampsData = null;
            pdfViewer = null;
        }
    }
}
