/*
 * Draws a PDF list box form field as a column of one-line labels inside a scroll view, and turns
 * taps and key presses into changes to the field's selected items. The labels are built on the
 * first size allocation. After that, changes to the field's SelectedItems collection are
 * dispatched back to the view, which repaints the highlighted rows and scrolls the first selected
 * row into view. A tap puts the view into edit mode, which turns on scrolling and arrow-key
 * navigation. The Ctrl/Windows and Shift flags, set on key down and cleared on key up, decide
 * whether a tap toggles an item, selects a range or replaces the selection.
 */
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// ListBox Widget View.
    /// </summary>
    internal class ListBoxWidgetView : FormWidgetView
    {
        #region Fields

        /// <summary>
        /// Set on key down for either Windows key or Ctrl and cleared on the matching key up; OnTap
        /// reads it to toggle one item instead of replacing the selection.
        /// </summary>
        private bool isCtrlOrCmdKeyPressed;
        /// <summary>
        /// Held true between Shift key down and key up so that OnTap selects a contiguous range of
        /// rows.
        /// </summary>
        private bool isShiftKeyPressed;
        /// <summary>
        /// Wraps stackLayout; OnSizeAllocated checks whether it is in Children to decide whether
        /// Initialize still has to run.
        /// </summary>
        private ScrollView scrollView;
        private VerticalStackLayout stackLayout;
        private bool isInEditMode;
        /// <summary>
        /// Highlight colour given to the labels of already selected items when Initialize builds
        /// them.
        /// </summary>
        private Color selectedItemColor = Color.FromArgb("#7ba5e1");

        #endregion

        #region Properties

        /// <summary>
        /// Gets or Sets a boolean value indicating whether this instance is in edit mode.
        /// </summary>
        internal bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }

            set
            {
                // The guard keeps repeated sets from pushing the same state to the field or
                // resetting the scroll settings.
                if (isInEditMode != value)
                {
                    isInEditMode = value;
                    // The field gets the same flag, so the field and the view agree on edit mode.
                    if (Widget.Field is ListBoxFormField field)
                        field.IsInEditMode = value;

                    // Scrolling and hit-testing follow edit mode; see SetScrollViewState.
                    SetScrollViewState();
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxWidgetView"/> class.
        /// </summary>
        /// <param name="widget">The widget.</param>
        internal ListBoxWidgetView(Widget widget) : base(widget)
        {
            stackLayout = new VerticalStackLayout();
            scrollView = new ScrollView();

            // Key handlers are attached here rather than in Initialize, so modifier keys are
            // tracked even before the first size allocation.
            if (Widget.Field is ListBoxFormField listBoxfield)
            {
                listBoxfield.KeyDown += ListBoxField_KeyDown;
                listBoxfield.KeyUp += ListBoxField_KeyUp;
            }
        }

        #region Methods

        /// <summary>
        /// Builds one label per field item and puts the stack into the scroll view. OnSizeAllocated
        /// calls it only while the scroll view is not yet a child, so it runs once.
        /// </summary>
        private void Initialize()
        {
            // The scroll view takes no touch input until SetScrollViewState makes it respond in
            // edit mode.
            scrollView.InputTransparent = true;
            // The border width is scaled by the page multiplier and used as padding, so the rows
            // sit inside the drawn border.
            float borderWidth = (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
            Widget.PropertyChanged += Widget_PropertyChanged;
            stackLayout.Padding = borderWidth;
            stackLayout.Spacing = 0;

            ListBoxFormField? widget = GetListBoxField();
            if (widget != null)
            {
                widget.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                // Label i stands for Items[i]; SetSelectedItems and OnTap both depend on this
                // order.
                for (int i = 0; i < widget.Items.Count; i++)
                {
                    Label itemLabel = new Label();
                    itemLabel.LineBreakMode = LineBreakMode.NoWrap;
                    // The leading space keeps the text from touching the left edge.
                    string item = " " + widget.Items[i];
                    itemLabel.Text = item;
                    // Every row has the same fixed height, and OnTap divides by the same product
                    // to map a y position to a row; the font is 75% of that height.
                    itemLabel.HeightRequest = FormConstants.DefaultItemHeight * AnnotationConstants.PageSizeMultiplier;
                    itemLabel.VerticalOptions = LayoutOptions.Center;
                    itemLabel.VerticalTextAlignment = TextAlignment.Center;
                    itemLabel.FontSize = itemLabel.HeightRequest * 0.75;
                    if (widget.SelectedItems.Contains(widget.Items[i]))
                        itemLabel.BackgroundColor = selectedItemColor;

                    // With the Widget as binding context, the text colour follows the widget's
                    // ForegroundColor.
                    itemLabel.BindingContext = Widget;
                    itemLabel.SetBinding(
                    Label.TextColorProperty,
                    BindingHelper.CreateBinding<Widget, Color>(
                    "ForegroundColor",
                    widget => widget.ForegroundColor));
                    stackLayout.Add(itemLabel);
                }
            }

            scrollView.Content = stackLayout;
            Children.Add(scrollView);
        }

        /// <summary>
        /// The background colour is reapplied on every widget property change, whatever property
        /// changed.
        /// </summary>
        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            BackgroundColor = Widget.BackgroundColor;
        }

        /// <summary>
        /// The repaint goes through DispatcherUtils, so the labels are updated via the view's
        /// dispatcher.
        /// </summary>
        private void SelectedItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                SetSelectedItems();
            });
        }

        /// <inheritdoc/>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);

            // When the field's SelectedItems property changes, the handler is attached to the
            // current collection and the labels are repainted to match it.
            if (propertyName == "SelectedItems")
            {
                if (Widget.Field is ListBoxFormField field)
                    field.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                DispatcherUtils.Dispatch(this, () =>
                {
                    SetSelectedItems();
                });
            }
        }

        /// <summary>
        /// Walks the labels by index and highlights each one whose item is selected, clearing the
        /// rest. It scrolls to the first selected row in list order when that row lies outside the
        /// visible band. Example: label height 20 and i = 5 give y = 100; with ScrollY 0 and view
        /// Height 60, 100 + 20 &gt; 60, so it scrolls to 100.
        /// </summary>
        private void SetSelectedItems()
        {
            ListBoxFormField? widget = GetListBoxField();
            // Set after the first selected row, so later selected rows never trigger a scroll.
            bool scrolled = false;
            for (int i = 0; i < stackLayout.Children.Count; i++)
            {
                if (stackLayout.Children[i] is Label itemLabel && widget != null)
                {
                    string item = widget.Items[i];
                    if (widget.SelectedItems.Contains(item))
                    {
                        itemLabel.BackgroundColor = Color.FromArgb("#7ba5e1");

                        // Uses the rendered label height, assuming all rows are equally tall.
                        double yPosition = i * itemLabel.Height;

                        // Check if the selected item is outside the visible area
                        if ((yPosition < scrollView.ScrollY || yPosition + itemLabel.Height > scrollView.ScrollY + Height) && !scrolled)
                        {
                            double currentXPosition = scrollView.ScrollX;
                            // The scroll is not awaited and runs without animation; the current
                            // horizontal offset is kept.
                            scrollView.ScrollToAsync(currentXPosition, yPosition, false);
                        }

                        scrolled = true;
                    }
                    else
                    {
                        itemLabel.BackgroundColor = Colors.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the size of the handle.
        /// </summary>
        /// <param name="width">The width of the handle.</param>
        /// <param name="height">The height of the hadnle.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only the first allocation builds content; later resizes skip Initialize.
            if (!Children.Contains(scrollView))
                Initialize();
        }

        /// <inheritdoc/>
        internal override void OnTap(Point tapPoint)
        {
            // Any tap enters edit mode before the selection is changed.
            IsInEditMode = true;

            // The scroll offset is added to turn the tap into a content position. Example: row
            // height 20, tap y 35 and ScrollY 40 give 75 / 20 = 3.75, so index 3.
            double yPosition = tapPoint.Y + scrollView.ScrollY;
            int index = (int)Math.Truncate(yPosition / (FormConstants.DefaultItemHeight * AnnotationConstants.PageSizeMultiplier));

            // Taps below the last row change nothing.
            if (index < stackLayout.Children.Count)
            {
                ListBoxFormField? listBoxField = GetListBoxField();
                if (listBoxField != null)
                {
                    // In single-select mode with a selection, the first entry is replaced in
                    // place, so the count stays at one and modifier keys are ignored.
                    if (!listBoxField.IsMultiSelect && listBoxField.SelectedItems.Count > 0)
                        listBoxField.SelectedItems[0] = listBoxField.Items[index];
                    else
                    {
                        if (isCtrlOrCmdKeyPressed)
                        {
                            if (listBoxField.SelectedItems.Contains(listBoxField.Items[index]))
                                listBoxField.SelectedItems.Remove(listBoxField.Items[index]);
                            else
                                listBoxField.SelectedItems.Add(listBoxField.Items[index]);
                        }
                        else if (isShiftKeyPressed)
                        {
                            // Shift selects from the tapped row to the far end of the current
                            // selection. DefaultIfEmpty(index) makes an empty selection give only
                            // the tapped row. Example: selected rows 2 and 6, tap 8, so rows 2 to
                            // 8 become selected.
                            IEnumerable<int> selectedIndices = listBoxField.SelectedItems.Cast<string>().Select(item => listBoxField.Items.IndexOf(item)).DefaultIfEmpty(index);
                            int minIndex = Math.Min(index, selectedIndices.Min());
                            int maxIndex = Math.Max(index, selectedIndices.Max());
                            // The selection is cleared and refilled in ascending row order, and
                            // each Add raises CollectionChanged.
                            listBoxField.SelectedItems.Clear();
                            for (int i = minIndex; i <= maxIndex; i++)
                            {
                                listBoxField.SelectedItems.Add(listBoxField.Items[i]);
                            }
                        }
                        else
                        {
                            // A plain tap leaves only the tapped item selected.
                            listBoxField.SelectedItems.Clear();
                            listBoxField.SelectedItems.Add(listBoxField.Items[index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releasing a modifier key clears its flag so that later taps act normally.
        /// </summary>
        private void ListBoxField_KeyUp(object? sender, Syncfusion.Maui.Core.Internals.KeyEventArgs args)
        {
            if (args.Key == Maui.Core.Internals.KeyboardKey.WindowsLeft || args.Key == Maui.Core.Internals.KeyboardKey.WindowsRight || args.Key == Maui.Core.Internals.KeyboardKey.Ctrl)
                isCtrlOrCmdKeyPressed = false;
            else if (args.Key == Maui.Core.Internals.KeyboardKey.LeftShift || args.Key == Maui.Core.Internals.KeyboardKey.RightShift)
                isShiftKeyPressed = false;
        }

        /// <summary>
        /// Modifier keys only set flags. Up and Down act only in edit mode and only when something
        /// is already selected.
        /// </summary>
        private void ListBoxField_KeyDown(object? sender, Syncfusion.Maui.Core.Internals.KeyEventArgs args)
        {
            ListBoxFormField? listBoxField = GetListBoxField();

            if (args.Key == Maui.Core.Internals.KeyboardKey.WindowsLeft || args.Key == Maui.Core.Internals.KeyboardKey.WindowsRight || args.Key == Maui.Core.Internals.KeyboardKey.Ctrl)
                isCtrlOrCmdKeyPressed = true;
            else if (args.Key == Maui.Core.Internals.KeyboardKey.LeftShift || args.Key == Maui.Core.Internals.KeyboardKey.RightShift)
                isShiftKeyPressed = true;
            else if (IsInEditMode)
            {
                if (args.Key == Maui.Core.Internals.KeyboardKey.Down)
                {
                    if (listBoxField != null && listBoxField.SelectedItems.Count > 0)
                    {
                        // The largest row index among the selected items.
                        int maxIndex = listBoxField.SelectedItems.Max(item => listBoxField.Items.IndexOf(item));
                        if (maxIndex <= listBoxField.Items.Count - 1)
                        {
                            // Without Shift, or in single-select mode, the selection is cleared
                            // unless it already reaches the last row; at the bottom it stays and
                            // nothing is added.
                            if (!args.IsShiftKeyPressed || !listBoxField.IsMultiSelect)
                            {
                                if (maxIndex != listBoxField.Items.Count - 1)
                                    listBoxField.SelectedItems.Clear();
                            }

                            // With Shift in multi-select mode, the last two entries in
                            // SelectedItems order show the direction. If the second-last is just
                            // below the last, the range grew upward and Down shrinks it; otherwise
                            // it grows past maxIndex. Example: added in order 5 then 4, and 5 == 4
                            // + 1, so 4 is removed.
                            if (listBoxField.SelectedItems.Count > 1)
                            {
                                int lastItemIndex = listBoxField.Items.IndexOf(listBoxField.SelectedItems[listBoxField.SelectedItems.Count - 1]);
                                int secondLastItemIndex = listBoxField.Items.IndexOf(listBoxField.SelectedItems[listBoxField.SelectedItems.Count - 2]);

                                if (secondLastItemIndex == lastItemIndex + 1)
                                {
                                    listBoxField.SelectedItems.Remove(listBoxField.Items[lastItemIndex]);
                                }
                                else
                                {
                                    if (maxIndex < listBoxField.Items.Count - 1)
                                    {
                                        // After a clear the count is 0, so single-select mode also
                                        // takes the next row. Example: row 3 selected, it is
                                        // cleared and row 4 is added.
                                        if (listBoxField.IsMultiSelect || listBoxField.SelectedItems.Count == 0)
                                            listBoxField.SelectedItems.Add(listBoxField.Items[maxIndex + 1]);
                                    }
                                }
                            }
                            else
                            {
                                if (maxIndex < listBoxField.Items.Count - 1)
                                {
                                    if (listBoxField.IsMultiSelect || listBoxField.SelectedItems.Count == 0)
                                        listBoxField.SelectedItems.Add(listBoxField.Items[maxIndex + 1]);
                                }
                            }
                        }
                    }
                }
                else if (args.Key == Maui.Core.Internals.KeyboardKey.Up)
                {
                    if (listBoxField != null && listBoxField.SelectedItems.Count > 0)
                    {
                        // Up mirrors Down, using the smallest selected row index.
                        int minIndex = listBoxField.SelectedItems.Min(item => listBoxField.Items.IndexOf(item));
                        if (minIndex >= 0)
                        {
                            if (!args.IsShiftKeyPressed || !listBoxField.IsMultiSelect)
                            {
                                if (minIndex != 0)
                                    listBoxField.SelectedItems.Clear();
                            }

                            if (listBoxField.SelectedItems.Count > 1)
                            {
                                int lastItemIndex = listBoxField.Items.IndexOf(listBoxField.SelectedItems[listBoxField.SelectedItems.Count - 1]);
                                int secondLastItemIndex = listBoxField.Items.IndexOf(listBoxField.SelectedItems[listBoxField.SelectedItems.Count - 2]);

                                // If the second-last entry is just above the last, the range grew
                                // downward and Up shrinks it. Example: order 3 then 4, and 3 == 4
                                // - 1, so 4 is removed.
                                if (secondLastItemIndex == lastItemIndex - 1)
                                {
                                    listBoxField.SelectedItems.Remove(listBoxField.Items[lastItemIndex]);
                                }
                                else
                                {
                                    if (minIndex > 0)
                                    {
                                        if (listBoxField.IsMultiSelect || listBoxField.SelectedItems.Count == 0)
                                            listBoxField.SelectedItems.Add(listBoxField.Items[minIndex - 1]);
                                    }
                                }
                            }
                            else
                            {
                                // Moves the selection or extends it up by one row unless it is
                                // already at row 0.
                                if (minIndex > 0)
                                {
                                    if (listBoxField.IsMultiSelect || listBoxField.SelectedItems.Count == 0)
                                        listBoxField.SelectedItems.Add(listBoxField.Items[minIndex - 1]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In edit mode the view scrolls vertically, shows the default scroll bar and takes input;
        /// outside it, scrolling and the bar are off and input passes through.
        /// </summary>
        private void SetScrollViewState()
        {
            scrollView.VerticalScrollBarVisibility = IsInEditMode ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
            scrollView.Orientation = IsInEditMode ? ScrollOrientation.Vertical : ScrollOrientation.Neither;
            scrollView.InputTransparent = !IsInEditMode;
        }

        /// <summary>
        /// Returns null when the widget's field is not a list box field; callers check for this.
        /// </summary>
        private ListBoxFormField? GetListBoxField()
        {
            return Widget.Field as ListBoxFormField;
        }
        #endregion
    }
}
