/*
 * Hosts one row of a data form on a drawn canvas: either a group header or a field item with its
 * label, editor and optional leading view. The constructor picks the header path or the label path
 * and registers the view as its own gesture and keyboard listener. OnDraw paints the field
 * background, the validation message under the editor and the editor border, or the group label
 * and icon when no templated header exists. ArrangeContent positions children through
 * AbsoluteLayout bounds. The view shares state with its item through LabelView, DataFormEditorView
 * and the group's CustomView, and uses the form-level context to move focus on Tab or Enter.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormItemView : Core.SfView, ITapGestureListener, IGestureListener, ITouchListener, IDataFormItemView, IKeyboardListener
    {
        /// <summary>
        /// Form-level context used to look up a group by name, expand or collapse groups, find the
        /// next focusable editor and scroll to it.
        /// </summary>
        IDataFormItemInfo? dataFormItemInfo;

        internal DataFormItemView(DataFormViewItem dataFormItemBase, IDataFormItemInfo? dataFormItemInfo)
        {
            this.DataFormItemBase = dataFormItemBase;
            this.dataFormItemInfo = dataFormItemInfo;
            // Drawing below content keeps the background, validation text and borders painted in
            // OnDraw beneath the label and editor child views.
            this.DrawingOrder = Core.DrawingOrder.BelowContent;
            // Visibility is read from the item once, when the view is built.
            this.IsVisible = dataFormItemBase.IsVisible;
            // Group items get a header (templated or drawn) and no label; every other item gets a
            // label view instead.
            if (this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormGroupItem dataFormGroupItem)
            {
                this.InitializeGroupHeaderView(dataFormGroupItem);
            }
            else
            {
                this.AddLabelView();
            }

            // Tap and keyboard listeners are added for every row; the touch listener for hover
            // effects is added only for group headers in InitializeGroupHeaderView.
            this.AddGestureListener(this);
            this.AddKeyboardListener(this);
        }

        public DataFormViewItem DataFormItemBase { get; set; }

        /// <summary>
        /// Sets focus to the editor inside items.
        /// </summary>
        /// <returns>Returns true if focus is set to the editor view.</returns>
        public new bool Focus()
        {
            // Tries the item's editor first and falls back to focusing this view when the item is
            // a group, has no editor, or the editor refuses focus.
            DataFormItem? item = null;
            bool focus = false;
            if (!this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormItem)
            {
                item = this.DataFormItemBase as DataFormItem;
                if (item!.DataFormEditorView != null)
                {
                    focus = item.DataFormEditorView!.Focus();
                }
            }

            if (!focus)
            {
                return base.Focus();
            }

            return true;
        }

        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // Only groups that allow expand and collapse toggle here; the redraw lets the header
            // reflect the new state, and every tap then tries to take focus.
            if (this.DataFormItemBase is DataFormGroupItem dataFormGroupItem && dataFormGroupItem.AllowExpandCollapse)
            {
                dataFormItemInfo!.ExpandCollapseGroup(dataFormGroupItem);
                this.InvalidateDrawable();
            }

            this.Focus();
        }

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // Hover feedback applies only to group headers, and Entered is ignored so the
            // highlight starts on the first hover or move event.
            if (e.Action != PointerActions.Entered && this.DataFormItemBase.IsGroup &&
                this.DataFormItemBase is DataFormGroupItem dataFormGroupItem)
            {
                if (e.Action == PointerActions.Hover || e.Action == PointerActions.Moved)
                {
                    if (dataFormGroupItem.CustomView == null)
                    {
                        base.Background = dataFormGroupItem.HoverGroupHeaderBackground;
                    }
                    else
                    {
                        // A templated header is highlighted only when a non-transparent header
                        // background is set, so a transparent templated header stays
                        // unhighlighted.
                        if (dataFormGroupItem.HeaderBackground != Brush.Transparent)
                        {
                            base.Background = dataFormGroupItem.HoverGroupHeaderBackground;
                        }
                    }
                }
                else if (e.Action == PointerActions.Exited || e.Action == PointerActions.Cancelled ||
                         e.Action == PointerActions.Released)
                {
                    // Leaving, cancelling or releasing restores the header background, or
                    // transparent when a template supplies the header.
                    if (dataFormGroupItem.CustomView == null)
                    {
                        base.Background = dataFormGroupItem.HeaderBackground;
                    }
                    else
                    {
                        base.Background = Brush.Transparent;
                    }
                }
            }
        }

        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            // Tab always moves focus and Shift+Tab moves backward; Enter moves focus too, except
            // on multiline items, where it is left to the editor.
            if (!args.Handled && ((args.Key == KeyboardKey.Tab) || (args.Key == KeyboardKey.Enter && !(this.DataFormItemBase is DataFormMultilineItem))))
            {
                var nextItem = DataFormViewHelper.GetNextFocusableEditor(dataFormItemInfo!, this.DataFormItemBase, args.IsShiftKeyPressed);
                // When there is no next editor, the event stays unhandled and other listeners can
                // still process the key.
                if (nextItem != null)
                {
                    // Scrolls first so the target editor is in view before it receives focus, then
                    // marks the key as consumed.
                    dataFormItemInfo!.UpdateScrollOnKeyDown(nextItem);
                    args.Handled = true;
                    // Text input layouts and plain item views are focused through different
                    // argument slots of the same helper.
                    if (nextItem is DataFormItemTextInputLayout dataFormTextInput)
                    {
                        DataFormItemViewHelper.SetFocus(dataFormTextInput, null);
                    }
                    else if (nextItem is DataFormItemView dataFormItemView)
                    {
                        DataFormItemViewHelper.SetFocus(null, dataFormItemView);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the editor view to the container.
        /// </summary>
        /// <param name="editorView">Editor view</param>
        internal void AddView(View editorView)
        {
            // The editor is only added here; its position is set later in ArrangeContent through
            // AbsoluteLayout bounds.
            this.Children.Add(editorView);
        }

        /// <summary>
        /// Adds label view to the container.
        /// </summary>
        internal void AddLabelView()
        {
            if (!this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormItem dataFormItem)
            {
                var labelPosition = DataFormViewHelper.GetLabelPosition(dataFormItem);
                // Text style depends on the label position, so the position is resolved first.
                var labelTextStyle = DataFormViewHelper.GetLabelTextStyle(dataFormItem, labelPosition);
                var flowDirection = DataFormViewHelper.GetEffectiveFlowDirection(this);

                Label labelView = new Label()
                {
                    Text = dataFormItem.LabelText,
                    FontSize = labelTextStyle.FontSize,
                    FontFamily = labelTextStyle.FontFamily,
                    FontAttributes = labelTextStyle.FontAttributes,
                    TextColor = labelTextStyle.TextColor,

                    // Support for right to left
                    HorizontalTextAlignment = flowDirection == FlowDirection.RightToLeft ? TextAlignment.End : TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start
                };

                // The label is stored on the item even when it is not added as a child, so later
                // layout and removal can find it.
                dataFormItem.LabelView = labelView;
                // Because && binds tighter than ||, the label is added when the item has neither
                // leading nor trailing view, or when either of them is hidden; with both set and
                // both shown, the label is not added here.
                if (dataFormItem.LeadingView == null && dataFormItem.TrailingView == null
                || (!dataFormItem.ShowLeadingView || !dataFormItem.ShowTrailingView))
                {
                    if (dataFormItem.ShowLabel)
                    {
                        this.Children.Add(labelView);
                    }
                }
            }
        }

        /// <summary>
        /// Removes or hides the label view from the container.
        /// </summary>
        internal void RemoveLabelView()
        {
            if (!this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormItem dataFormItem)
            {
                // Clearing the reference after removal makes ArrangeContent skip the label and
                // lets AddLabelView create a new one.
                if (dataFormItem.LabelView != null)
                {
                    this.Children.Remove(dataFormItem.LabelView);
                    dataFormItem.LabelView = null;
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(Microsoft.Maui.Graphics.ICanvas canvas, Microsoft.Maui.Graphics.RectF dirtyRect)
        {
            // A zero width or height leaves nothing to paint, so drawing stops early.
            if (dirtyRect.Width == 0 || dirtyRect.Height == 0)
            {
                return;
            }

            var flowDirection = DataFormViewHelper.GetEffectiveFlowDirection(this);
            if (!this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormItem dataFormItem)
            {
                // The fill is wrapped in SaveState and RestoreState so its fill color does not
                // carry over into the validation text and border drawing.
                if (dataFormItem.Background != null && dataFormItem.Background != Brush.Default)
                {
                    canvas.SaveState();
                    canvas.FillColor = DataFormViewHelper.BrushToColorConverter(dataFormItem.Background);
                    Microsoft.Maui.Graphics.CanvasExtensions.FillRectangle(canvas, dirtyRect);
                    canvas.RestoreState();
                }
                DataFormLabelPosition labelPosition = DataFormViewHelper.GetLabelPosition(dataFormItem);
                DataFormGroupItem? groupParent = null;

                // The group parent is looked up only for grouped items; its padding feeds the
                // border geometry.
                if (!string.IsNullOrEmpty(dataFormItem.GroupName))
                {
                    groupParent = DataFormViewHelper.GetDataFormGroupItem(dataFormItemInfo!, dataFormItem?.GroupName!);
                }

                this.DrawValidationText(canvas, dirtyRect, dataFormItem!, flowDirection);
                DataFormItemViewHelper.DrawEditorBorder(canvas, dirtyRect, dataFormItem!, labelPosition, groupParent, flowDirection, dataFormItemInfo!);
            }
            else if (this.DataFormItemBase is DataFormGroupItem dataFormGroupItem)
            {
                // Templated headers render their own content, so only headers without a custom
                // view get the drawn label and expand icon.
                if (dataFormGroupItem.CustomView == null)
                {
                    this.Background = dataFormGroupItem.HeaderBackground;
                    Thickness defaultPadding = DataFormViewHelper.GetDataFormPadding();
                    DataFormItemViewHelper.DrawGroupLabelText(canvas, dirtyRect, dataFormGroupItem, flowDirection, defaultPadding);
                    DataFormItemViewHelper.DrawGroupIcon(canvas, dirtyRect, dataFormGroupItem, flowDirection, defaultPadding);
                }
            }
        }

        protected override Size ArrangeContent(Rect bounds)
        {
            if (!this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormItem dataFormItem)
            {
                var labelPosition = DataFormViewHelper.GetLabelPosition(dataFormItem);
                DataFormGroupItem? groupParent = null;
                if (!string.IsNullOrEmpty(dataFormItem.GroupName))
                {
                    groupParent = DataFormViewHelper.GetDataFormGroupItem(dataFormItemInfo!, dataFormItem?.GroupName!);
                }

                // Stays an empty rectangle when there is no editor, so the label height below is
                // never stretched to match an editor.
                Rect editorBounds = default;
                if (dataFormItem?.DataFormEditorView != null)
                {
                    editorBounds = DataFormItemViewHelper.GetEditorBounds(bounds, dataFormItem, labelPosition, groupParent);
                    AbsoluteLayout.SetLayoutBounds(dataFormItem!.DataFormEditorView!, editorBounds);
                }

                // Example: item padding left 10 and right 10, group ItemsPadding left 5 and right
                // 5, Top label position and a helper width of 200 give x = 15 and width 200 - 5 -
                // 10 - 15 = 170; Math.Max keeps the width from going negative on narrow rows.
                if (dataFormItem!.ShowLeadingView && dataFormItem.LeadingView != null)
                {
                    double itemWidth = DataFormViewHelper.GetActualLabelWidth(dataFormItem, bounds.Width, labelPosition);
                    double itemHeight = DataFormViewHelper.GetLabelHeight(dataFormItem, bounds.Width);
                    Thickness defaultPadding = DataFormViewHelper.GetItemPadding(dataFormItem);
                    double x;
                    if (groupParent != null)
                    {
                        x = defaultPadding.Left + groupParent.ItemsPadding.Left;
                        if (labelPosition == DataFormLabelPosition.Top)
                        {
                            itemWidth = itemWidth - groupParent.ItemsPadding.Right;
                        }
                    }
                    else
                    {
                        x = defaultPadding.Left;
                    }

                    if (labelPosition == DataFormLabelPosition.Top)
                    {
                        itemWidth = itemWidth - defaultPadding.Right;
                    }

                    itemWidth = Math.Max(0, itemWidth - x);
                    Rect leadingViewBounds = new Rect(x, defaultPadding.Top, itemWidth, itemHeight);
                    AbsoluteLayout.SetLayoutBounds(dataFormItem.LeadingView, leadingViewBounds);
                }

                // Uses the same geometry as the leading view, so when both are shown they receive
                // the same rectangle.
                if (dataFormItem.ShowLabel && dataFormItem.LabelView != null)
                {
                    double itemWidth = DataFormViewHelper.GetActualLabelWidth(dataFormItem, bounds.Width, labelPosition);
                    double itemHeight = DataFormViewHelper.GetLabelHeight(dataFormItem, bounds.Width);
                    Thickness defaultPadding = DataFormViewHelper.GetItemPadding(dataFormItem);
                    double x;
                    if (groupParent != null)
                    {
                        x = defaultPadding.Left + groupParent.ItemsPadding.Left;
                        if (labelPosition == DataFormLabelPosition.Top)
                        {
                            itemWidth = itemWidth - groupParent.ItemsPadding.Right;
                        }
                    }
                    else
                    {
                        x = defaultPadding.Left;
                    }

                    if (labelPosition == DataFormLabelPosition.Top)
                    {
                        itemWidth = itemWidth - defaultPadding.Right;
                    }
                    else
                    {
                        // For label positions other than Top, the label is at least as tall as the
                        // editor so both line up in the same row.
                        if (itemHeight < editorBounds.Height)
                        {
                            itemHeight = editorBounds.Height;
                        }
                    }

                    itemWidth = Math.Max(0, itemWidth - x);
                    Rect labelBounds = new Rect(x, defaultPadding.Top, itemWidth, itemHeight);
                    AbsoluteLayout.SetLayoutBounds(dataFormItem.LabelView, labelBounds);
                }
            }
            else if (this.DataFormItemBase.IsGroup && this.DataFormItemBase is DataFormGroupItem dataFormGroupItem)
            {
                if (dataFormGroupItem?.CustomView != null)
                {
                    // A templated group header fills the whole view.
                    var customViewBounds = new Rect(0, 0, bounds.Width, bounds.Height);
                    AbsoluteLayout.SetLayoutBounds(dataFormGroupItem!.CustomView!, customViewBounds);
                }
            }

            // The base arrangement lays out the children using the bounds set above.
            return base.ArrangeContent(bounds);
        }

        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();
        }

        /// <summary>
        /// Draws the validation text.
        /// </summary>
        /// <param name="canvas">The canvas to draw on.</param>
        /// <param name="dirtyRect">The area of the item view.</param>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="flowDirection">The effective flow direction.</param>
        private void DrawValidationText(ICanvas canvas, RectF dirtyRect, DataFormItem dataFormItem, FlowDirection flowDirection)
        {
            // Draws only when an editor exists, at least one of the two messages has text, and the
            // label for the current state (valid or error) is enabled.
            if (dataFormItem.DataFormEditorView != null && !(string.IsNullOrEmpty(dataFormItem.ValidMessage) && string.IsNullOrEmpty(dataFormItem.ErrorMessage))
                                && (dataFormItem.IsValid && dataFormItem.ShowValidMessageLabel || !dataFormItem.IsValid && dataFormItem.ShowErrorLabel))
            {
                canvas.SaveState();
                double widthOffset = 0;
                double width;
                Thickness defaultPadding = DataFormViewHelper.GetItemPadding(dataFormItem);
                var horizontalAlignment = Microsoft.Maui.Graphics.HorizontalAlignment.Left;
                double xOffset;

                if (!string.IsNullOrEmpty(dataFormItem.GroupName))
                {
                    var groupParent = DataFormViewHelper.GetDataFormGroupItem(dataFormItemInfo!, dataFormItem?.GroupName!);
                    if (groupParent != null)
                    {
                        widthOffset += groupParent.ItemsPadding.Right;
                    }
                }

                // The right-side inset is the item's right padding plus the group's right items
                // padding for grouped items.
                widthOffset += defaultPadding.Right;
                // Right to left: example width 300, editor left 20 and inset 15 give x = 15 and
                // width 300 - 20 - 15 = 265. Left to right: editor left 100 gives x = 100 and
                // width 200, so the text starts under the editor.
                if (flowDirection == FlowDirection.RightToLeft)
                {
                    xOffset = widthOffset;
                    horizontalAlignment = Microsoft.Maui.Graphics.HorizontalAlignment.Right;
                    width = dirtyRect.Width - dataFormItem!.DataFormEditorView!.Bounds.Left - xOffset;
                }
                else
                {
                    horizontalAlignment = Microsoft.Maui.Graphics.HorizontalAlignment.Left;
                    xOffset = dataFormItem!.DataFormEditorView!.Bounds.Left;
                    width = dirtyRect.Width - xOffset;
                }

                double editorViewBottom = dataFormItem!.DataFormEditorView!.Bounds.Bottom;
                // The text area runs from the editor's bottom edge to the bottom of the view, and
                // the text is centered vertically inside it.
                var targetRect = new Rect(xOffset, editorViewBottom, width, dirtyRect.Height - editorViewBottom);

                var textStyle = DataFormViewHelper.GetValidationLabelTextStyle(dataFormItem);
                // The valid message is shown for valid items and the error message otherwise.
                var text = dataFormItem.IsValid ? dataFormItem.ValidMessage : dataFormItem.ErrorMessage;
                Syncfusion.Maui.Graphics.Internals.CanvasExtensions.DrawText(canvas, text!, targetRect, horizontalAlignment, Microsoft.Maui.Graphics.VerticalAlignment.Center, textStyle);
                canvas.RestoreState();
            }
        }

        /// <summary>
        /// Initializes group header view
        /// </summary>
        /// <param name="dataFormGroupItem">The data form group item.</param>
        private void InitializeGroupHeaderView(DataFormGroupItem dataFormGroupItem)
        {
            // With a group header template, the header content comes from a templated view;
            // otherwise the header background is set here for drawn headers.
            if (dataFormGroupItem.DataFormInfo?.GroupHeaderTemplate != null)
            {
                this.AddGroupView(dataFormGroupItem);
            }
            else
            {
                this.Background = dataFormGroupItem.HeaderBackground;
            }

            // Leaves a one-unit gap below each group header.
            this.Margin = new Thickness(0, 0, 0, 1);

            this.AddTouchListener(this);
        }

        /// <summary>
        /// Adds group view.
        /// </summary>
        private void AddGroupView(DataFormGroupItem dataFormGroupItem)
        {
            // Guard so the method does nothing when no group header template is configured.
            if (dataFormGroupItem.DataFormInfo?.GroupHeaderTemplate == null)
            {
                return;
            }

            var template = dataFormGroupItem.DataFormInfo!.GroupHeaderTemplate!;
            View? view;
            var flowDirection = DataFormViewHelper.GetEffectiveFlowDirection(this);
            // A template selector resolves a concrete template for this group item before the view
            // is created.
            if (template is DataTemplateSelector dataTemplateSelector)
            {
                var selectedTemplate = dataTemplateSelector.SelectTemplate(dataFormGroupItem, this);
                view = DataFormViewHelper.CreateTemplateView(selectedTemplate, dataFormGroupItem, flowDirection);
            }
            else
            {
                view = DataFormViewHelper.CreateTemplateView(template, dataFormGroupItem, flowDirection);
            }

            // CustomView is set only when a view was created; OnDraw, OnTouch and ArrangeContent
            // check it to tell templated headers from drawn ones.
            if (view != null)
            {
                this.Add(view);
                dataFormGroupItem.CustomView = view;
            }
        }
    }

    /// <summary>
    /// Supplies default keyboard members so implementers need only handle key down.
    /// </summary>
    internal interface IDataFormItemView : IKeyboardListener
    {
        DataFormViewItem DataFormItemBase { get; }
        /// <summary>
        /// Defaults to false; implementers that host text input can return true.
        /// </summary>
        public bool IsTextInputView => false;

        /// <summary>
        /// Allows the view to take keyboard focus so key events reach OnKeyDown.
        /// </summary>
        bool IKeyboardListener.CanBecomeFirstResponder => true;

        /// <summary>
        /// Key up is ignored by default.
        /// </summary>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }
    }
}
