using Color = Microsoft.Maui.Graphics.Color;
using Syncfusion.Maui.Themes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Core.Internals;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the stamp list view control in the Syncfusion .NET MAUI PDF Viewer (SfPdfViewer),
    /// displaying the available standard stamp options.
    /// </summary>
    internal class StampListView : Border, IThemeElement
    {
        #region Fields
        
        private SfListView standardStampListView;
        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the type of stamp currently selected or applied in the PDF Viewer.
        /// </summary>
        internal StampType StampType { get; set; }

        /// <summary>
        /// Gets or sets the data model containing stamp items and related properties.
        /// </summary>
        internal StampsData StampsData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stamp list view has been added to the PDF Viewer UI.
        /// </summary>
        internal bool IsAddedInView { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the associated SfPdfViewer instance.
        /// </summary>
        private SfPdfViewer pdfViewer { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StampListView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The instance of <see cref="SfPdfViewer"/> to which this stamp list view is associated.</param>
        public StampListView(SfPdfViewer pdfViewer)
        {
            ApplyDynamicStyles();
            this.StampsData = new StampsData();
            this.pdfViewer = pdfViewer;            
            // The ItemsSource binding on the list view resolves StandardStampItems against this
            // context, which it inherits once it becomes Content.
            this.BindingContext = StampsData;
            this.IsVisible = false;
            this.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4) };
            this.BackgroundColor = StampListViewBackgroundColor;
            // This is subscribed after IsVisible is set to false, so the initial hide does not
            // reach the handler.
            this.PropertyChanged += StandardStampMenu_PropertyChanged;
            this.Stroke = Color.FromArgb("#33000000");
            this.HeightRequest = 400;
            this.WidthRequest = 286;
            this.Shadow = new Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(0, 0),
                Radius = 4,
                Opacity = 0.3f,
            };
            
            standardStampListView = new SfListView
            {
                ItemSize = 40,
                BackgroundColor = StampListViewBackgroundColor,
            };
            standardStampListView.SetBinding(SfListView.ItemsSourceProperty, BindingHelper.CreateBinding("StandardStampItems", (StampsData viewModel) => viewModel.StandardStampItems, null, BindingMode.Default, null, null, null));
            standardStampListView.ItemTapped += StandardStampsListView_ItemTapped;
            // A single column, so each stamp gets its own row of ItemSize height.
            standardStampListView.ItemsLayout = new Syncfusion.Maui.ListView.GridLayout { SpanCount = 1 };
            standardStampListView.ItemTemplate = new DataTemplate(() =>
            {
                var labelBorder = new Border
                {
                    StrokeThickness = 2,
                    HorizontalOptions = LayoutOptions.Start,
                };
                labelBorder.SetBinding(Border.StrokeProperty, BindingHelper.CreateBinding("BorderColor", (StandardStamps viewModel) => viewModel.BorderColor, null, BindingMode.Default, null, null, null));
                labelBorder.SetBinding(VisualElement.HeightRequestProperty, BindingHelper.CreateBinding("BorderHeight", (StandardStamps viewModel) => viewModel.BorderHeight, null, BindingMode.Default, null, null, null));
                labelBorder.SetBinding(VisualElement.WidthRequestProperty, BindingHelper.CreateBinding("BorderWidth", (StandardStamps viewModel) => viewModel.BorderWidth, null, BindingMode.Default, null, null, null));
                labelBorder.SetBinding(VisualElement.BackgroundProperty, BindingHelper.CreateBinding("BorderBackground", (StandardStamps viewModel) => viewModel.BorderBackground, null, BindingMode.Default, null, null, null));
                var stampLabel = new Label
                {
                    CharacterSpacing = 0.1,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAutoScalingEnabled = false,
                    FontAttributes = FontAttributes.Bold,
                };
                stampLabel.SetBinding(Label.TextProperty, BindingHelper.CreateBinding("LabelText", (StandardStamps viewModel) => viewModel.LabelText, null, BindingMode.Default, null, null, null));
                stampLabel.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding("LabelTextColor", (StandardStamps viewModel) => viewModel.LabelTextColor, null, BindingMode.Default, null, null, null));
                labelBorder.Content = stampLabel;
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        Padding = new Thickness(10, 4, 10, 0),
                        Spacing = 0,
                        Children =
                        {
                            labelBorder,
                        },
                    },
                };
            });
            this.Content = standardStampListView;
        }

        /// <summary>
        /// Event handler for Syncfusion .NET MAUI ListView ItemTapped event of standard stamp types.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Item tapped event args</param>
        private void StandardStampsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // pdfViewer is null after DisposeItem.
            if (pdfViewer == null)
            {
                return;
            }
            var tappedItem = e.DataItem as StandardStamps;
            // GetStampType maps from the label text, so an item without text cannot produce a
            // stamp type.
            if (tappedItem != null && tappedItem.LabelText != null)
            {
                // Stamp mode and the chosen StampType are both set here, and the page tap that
                // follows places the stamp. The toast falls back to the literal English text when
                // no localized string is found.
                pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                StampType = tappedItem.GetStampType(tappedItem.LabelText);
                pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);
            }

            // The menu closes on every tap, including one whose item is not a StandardStamps or
            // has no LabelText. In that case AnnotationMode and StampType are left unchanged.
            this.IsVisible = false;
            //Set IsVisible flase for stampMoreOptionLayout when tapping on the slider stamp menu in desktop mode.
            if (pdfViewer.StampMoreOptionLayoutViewDesktop != null && pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible)
            {
                pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible = false;
            }
        }

        /// <summary>
        /// Event handler for the Standard Stamp menu property changed event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Property changed event args.</param>
        private void StandardStampMenu_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The list view is null while the constructor still sets Stroke, sizes and Shadow, and
            // again after DisposeItem. The selection is cleared on both hide and show, so a stamp
            // that was tapped earlier never stays highlighted.
            if (e.PropertyName == "IsVisible" && standardStampListView != null)
            {
                //Reset the SelectedItem when standardStampListView are hided.
                standardStampListView.SelectedItem = null;
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the background color of the Standard Stamp List View.
        /// </summary>
        internal Color StampListViewBackgroundColor
        {
            get { return (Color)GetValue(StampListViewBackgroundColorProperty); }
            set { SetValue(StampListViewBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the Standard Stamp List View on mouse hover.
        /// </summary>
        internal Color StampListViewMouseHoverColor
        {
            get { return (Color)GetValue(StampListViewMouseHoverColorProperty); }
            set { SetValue(StampListViewMouseHoverColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the Standard Stamp List View when pressed.
        /// </summary>
        internal Color StampListViewPressedColor
        {
            get { return (Color)GetValue(StampListViewPressedColorProperty); }
            set { SetValue(StampListViewPressedColorProperty, value); }
        }

        #endregion

        #region Dependency Property

        /// <summary>
        /// Identifies the style for the background color of the Standard Stamp List View.
        /// </summary>
        private static readonly BindableProperty StampListViewBackgroundColorProperty = BindableProperty.Create(nameof(StampListViewBackgroundColor), typeof(Color), typeof(StampListView), Color.FromArgb("#EEE8F4"), BindingMode.OneWay);
        /// <summary>
        /// Identifies the style for the background color of the Standard Stamp List View on mouse hover.
        /// </summary>
        private static readonly BindableProperty StampListViewMouseHoverColorProperty = BindableProperty.Create(nameof(StampListViewMouseHoverColor), typeof(Color), typeof(StampListView), Color.FromArgb("#141C1B1F"), BindingMode.OneWay);
        /// <summary>
        /// Identifies the style for the background color of the Standard Stamp List View when pressed.
        /// </summary>
        private static readonly BindableProperty StampListViewPressedColorProperty = BindableProperty.Create(nameof(StampListViewPressedColor), typeof(Color), typeof(StampListView), Color.FromArgb("#261C1B1E"), BindingMode.OneWay);

        #endregion

        #region IThemeElement

        /// <summary>
        /// Applies dynamic theme resources
        /// </summary>
        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Handles control theme changed event
        /// </summary>
        /// <param name="oldTheme">Old theme key</param> 
        /// <param name="newTheme">New theme key</param>
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Each color property is re-pointed to its theme key so that later resource changes
            // update it. The old and new theme keys are not used.
            SetDynamicResource(StampListViewBackgroundColorProperty, "SfPdfViewerStampListViewBackgroundColor");
            SetDynamicResource(StampListViewMouseHoverColorProperty, "SfPdfViewerStampListViewMouseHoverColor");
            SetDynamicResource(StampListViewPressedColorProperty, "SfPdfViewerStampListViewPressedColor");
        }

        /// <summary>
        /// Handles common theme changed event
        /// </summary>
        /// <param name="oldTheme">Old theme key</param>
        /// <param name="newTheme">New theme key</param>
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes the event handlers and other memory consuming objects in the class.
        /// </summary>
        internal void DisposeItem()
        {
            if(standardStampListView != null)
            {
                // The handler is detached before the items are cleared, so no tap can reach a
                // half-disposed view.
                standardStampListView.ItemTapped -= StandardStampsListView_ItemTapped;
                standardStampListView.Children.Clear();
                standardStampListView.ItemsSource = null;
                // Setting this to null makes StandardStampMenu_PropertyChanged skip its work and
                // lets a second DisposeItem call pass through this block without effect.
                standardStampListView = null;
            }
            this.StampsData = null;
            this.pdfViewer = null;
        }

        #endregion
    }
}
