using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Drop-down list of a combo box widget: one fixed-height row per item, the chosen item
    /// highlighted. It is visible only while in edit mode.
    /// </summary>
    internal class ComboBoxListView : SfView
    {
        /// <summary>
        /// OnTap divides the tap position by this value to find the item, so every row must be
        /// exactly this tall.
        /// </summary>
        internal const int ItemHeight = 25;

        /// <summary>
        /// Stack layout is definied with 100% wdith and height for the stackLayout.
        /// </summary>
        private VerticalStackLayout? stackLayout;

        /// <summary>
        /// Defines the <see cref="scrollView"/> and the <see cref="listBorder"/> container the the <see cref="stackLayout"/>.
        /// </summary>
        private ScrollView? scrollView;

        /// <summary>
        /// Defines the <see cref="listBorder"/>.
        /// </summary>
        private Border? listBorder;

        /// <summary>
        /// Defines the <see cref="comboBoxField"/>.
        /// </summary>
        private ComboBoxFormField? comboBoxField;

        /// <summary>
        /// Defines the <see cref="comboBoxWidgetView"/>.
        /// </summary>
        private ComboBoxWidgetView comboBoxWidgetView;

        private bool isInEditMode = false;

        /// <summary>
        /// Gets a value indicating whether <see cref="IsInEditMode"/>.
        /// </summary>
        internal bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }

            set
            {
                // The border exists only after the first size allocation. Until then only the flag
                // is kept, and Initialize applies it when it builds the border.
                if (isInEditMode != value)
                {
                    isInEditMode = value;
                    if (this.listBorder != null)
                        this.listBorder.IsVisible = isInEditMode;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxListView"/> class.
        /// </summary>
        /// <param name="comboBoxWidgetView">Defines the <see cref="ComboBoxWidgetView"/>.</param>
        internal ComboBoxListView(ComboBoxWidgetView comboBoxWidgetView)
        {
            this.comboBoxWidgetView = comboBoxWidgetView;
            // Only a combo box field gets a list. Otherwise comboBoxField stays null, Initialize
            // builds no rows and OnTap has no scroll view to use.
            if(comboBoxWidgetView.Widget.Field is ComboBoxFormField comboBoxField)
            {
                comboBoxWidgetView.PropertyChanged += ComboBoxItemView_PropertyChanged;
                this.comboBoxField = comboBoxField;
            }
        }

        /// <summary>
        /// Itinitializes the stackLayout,scollView and the addition of text labels to the<see cref="ComboBoxListView"/> and its style configurations
        /// </summary>
        /// <param name="width">Defines the <see cref="width"/>.</param>
        /// <param name="height">Defines the <see cref="height"/>.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Every size change rebuilds the rows, so their width follows the new Width.
            Initialize();
        }

        /// <summary>
        /// Initialize the stack<see cref="stackLayout"/> with the combobox data and the<see cref="scrollView"/> and the <see cref="listBorder"/> for being container
        /// </summary>
        private void Initialize()
        {
            // Removes the previous border first; otherwise each resize would add another list to
            // the view.
            if (this.listBorder != null)
                this.Children.Remove(this.listBorder);
            this.stackLayout = new VerticalStackLayout();
            if (this.comboBoxField != null)
            {
                for (var i = 0; i < this.comboBoxField.Items.Count(); i++)
                {
                    Grid grid = new Grid();
                    grid.WidthRequest = this.Width;
                    Label label = new Label();
                    label.LineBreakMode = LineBreakMode.TailTruncation;
                    var item = comboBoxField.Items[i];
                    label.Text = item;
                    label.Padding = new Thickness(5, 0, 5, 0);
                    label.FontSize = AnnotationConstants.FontSize;
                    label.TextColor = Colors.Black;
                    label.HeightRequest = ItemHeight;
                    label.VerticalTextAlignment = TextAlignment.Center;
                    grid.Children.Add(label);
                    this.stackLayout.Add(grid);
                }
                this.scrollView = new ScrollView
                {
                    BackgroundColor = Color.FromArgb("EEE8F4"),
                    Content = this.stackLayout,
                };
                this.listBorder = new Border()
                {
                    VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.End,
                };

                
                this.listBorder.StrokeShape = new RoundRectangle()
                {
                    CornerRadius = FormConstants.ComboBoxListViewContainerPadding,
                };
                this.listBorder.StrokeThickness = 0;
                this.listBorder.Shadow = new Shadow
                {
                    Offset = new Point(1, 3),
                    Radius = 5,
                    Opacity = 0.3f
                };
                this.listBorder.Content = this.scrollView;

                // To calculate the listView height based on the zoomed viewport
                var listViewHeight = comboBoxField.Items.Count() * ItemHeight;
                // Example: 10 items need 250. Past the maximum the height is capped and the list
                // scrolls instead.
                if (listViewHeight > FormConstants.MaxComboBoxListViewHeight)
                {
                    listViewHeight = (int)FormConstants.MaxComboBoxListViewHeight;
                }

                this.listBorder.HeightRequest = listViewHeight;
                this.listBorder.IsVisible= this.isInEditMode;
                this.Children.Add(this.listBorder);
            }
            HighlightSelectedItem();
        }

        /// <summary>
        /// Handling the tap event on combo box list item
        /// </summary>
        /// <param name="tapPoint">Defines the tapped position.</param>
        internal void OnTap(Point tapPoint)
        {
            if (this.IsInEditMode && scrollView != null)
            {
                // Adds the scroll offset so the index counts from the first item, not the first
                // visible row. Example: a tap at 30 with ScrollY 50 gives 80 / 25, item 3.
                var positionValue = tapPoint.Y + scrollView.ScrollY;
                var index = (int)Math.Truncate(positionValue / ItemHeight);
                if (this.comboBoxField != null)
                {
                    this.comboBoxField.SelectedItem = comboBoxField.Items[index];
                }
                // Ending edit mode on the widget view comes back through its PropertyChanged and
                // toggles this list closed.
                this.comboBoxWidgetView.IsInEditMode = false;
            }
        }

        /// <summary>
        /// Handle the property changed event for the <see cref="ComboBoxListView"/>.
        /// </summary>
        /// <param name="sender">
        /// Defines the <see cref="object"/>.
        /// </param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/>.</param>
        internal void ComboBoxItemView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsInEditMode")
            {
                // Toggles rather than copies the widget view's state. The two flags must start
                // equal and change together to stay in step.
                IsInEditMode = !IsInEditMode;
            }
            else if (e.PropertyName == "LabelText" && this.comboBoxField != null)
            {
                // A new label text is treated as a new choice, so the rows are re-highlighted.
                HighlightSelectedItem();
            }
        }

        internal void HighlightSelectedItem()
        {
            if (this.stackLayout != null && this.comboBoxField != null)
            {
                // Each child is a Grid with its Label first, as Initialize builds them. Any other
                // child type would throw on this cast.
                foreach (Grid item in this.stackLayout.Children)
                {
                    Label? label = item.Children[0] as Label;
                    if (label != null)
                    {
                        // Ordinal match: items differing only in case stay unhighlighted, and
                        // duplicate item texts are all highlighted.
                        if (label.Text.Equals(this.comboBoxField.SelectedItem, StringComparison.Ordinal))
                        {
                            item.BackgroundColor = Color.FromArgb("#261C1B1E");
                        }
                        else
                        {
                            item.BackgroundColor = Colors.Transparent;
                        }
                    }
                }
            }
        }
    }
}
