using System;
using Syncfusion.Maui.Buttons;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Places and draws the parts of an item view: the editor, its border, and a group header's text and icon.
    /// </summary>
    internal static class DataFormItemViewHelper
    {
        #region Fields

        /// <summary>
        /// The half width of the expand and collapse icon of a group header.
        /// </summary>
        private const float IconHalfSize = 6;

        #endregion

        #region Methods

        /// <summary>
        /// Gives the editor of an item view the focus.
        /// </summary>
        internal static void SetFocus(DataFormItemTextInputLayout? textInputLayout, DataFormItemView? dataFormItemView)
        {
            // A text input layout's item focuses its editor view. Otherwise, including a layout
            // whose item is a group, the item view itself takes focus.
            if (textInputLayout?.DataFormItemBase is DataFormItem dataFormItem)
            {
                dataFormItem.DataFormEditorView?.Focus();
            }
            else
            {
                dataFormItemView?.Focus();
            }
        }

        /// <summary>
        /// Gets the bounds of an item's editor: right of its label column, or under its label.
        /// </summary>
        internal static Rect GetEditorBounds(Rect bounds, DataFormItem dataFormItem, DataFormLabelPosition labelPosition, DataFormGroupItem? groupParent)
        {
            Thickness padding = DataFormViewHelper.GetItemPadding(dataFormItem);
            double left = padding.Left + (groupParent?.ItemsPadding.Left ?? 0);
            double right = padding.Right + (groupParent?.ItemsPadding.Right ?? 0);
            double top = padding.Top;
            double labelHeight = DataFormViewHelper.GetLabelHeight(dataFormItem, bounds.Width);
            // With the label on top, the editor moves down by the label height plus 4. With the
            // label on the left, the editor starts where the label column ends, and that replaces
            // the padding and the group padding on the left.
            if (labelHeight > 0 && labelPosition == DataFormLabelPosition.Top)
            {
                top += labelHeight + DataFormViewHelper.Spacing;
            }
            else if (labelHeight > 0)
            {
                // For example, a width of 500 with label and editor shares of 2 and 3 puts the
                // editor's left edge at 200.
                left = DataFormViewHelper.GetActualLabelWidth(dataFormItem, bounds.Width, labelPosition);
            }

            // The width is clamped at 0 so a narrow item never gets a negative width.
            return new Rect(left, top, Math.Max(0, bounds.Width - left - right), DataFormViewHelper.GetEditorHeight(dataFormItem));
        }

        /// <summary>
        /// Draws the line under an item's editor in the colour of its state: not valid, disabled or read-only, focused, or normal.
        /// </summary>
        internal static void DrawEditorBorder(ICanvas canvas, RectF dirtyRect, DataFormItem dataFormItem, DataFormLabelPosition labelPosition, DataFormGroupItem? groupParent, FlowDirection flowDirection, IDataFormItemInfo dataFormItemInfo)
        {
            View? editor = dataFormItem.DataFormEditorView;
            IDataFormInfo? info = dataFormItem.DataFormInfo;
            // A check box has no underline. Without a view or form info, nothing is drawn.
            if (editor == null || editor is SfCheckBox || info == null)
            {
                return;
            }

            // The state order is: not valid wins over disabled or read-only, which wins over
            // focused.
            Color color = !dataFormItem.IsValid ? DataFormViewHelper.GetValidationLabelTextStyle(dataFormItem).TextColor
                : !editor.IsEnabled || DataFormViewHelper.GetItemReadOnly(dataFormItem) ? info.DisabledEditorBorderColor
                : editor.IsFocused ? info.FocusedBorderColor : info.EditorBorderColor;
            Rect bounds = editor.Bounds;
            canvas.SaveState();
            canvas.StrokeColor = color;
            // A focused editor's line is 2 wide; any other line is 1.
            canvas.StrokeSize = editor.IsFocused ? 2 : 1;
            canvas.DrawLine((float)bounds.Left, (float)bounds.Bottom, (float)bounds.Right, (float)bounds.Bottom);
            canvas.RestoreState();
        }

        /// <summary>
        /// Draws the name of a group in its header, beside the icon.
        /// </summary>
        internal static void DrawGroupLabelText(ICanvas canvas, RectF dirtyRect, DataFormGroupItem dataFormGroupItem, FlowDirection flowDirection, Thickness padding)
        {
            // The icon's space is its width of 12 plus the right padding; with a padding of 12
            // that is 24. Without expand and collapse, the text takes the whole width.
            double iconWidth = dataFormGroupItem.AllowExpandCollapse ? (2 * IconHalfSize) + padding.Right : 0;
            bool isRightToLeft = flowDirection == FlowDirection.RightToLeft;
            // In right-to-left the icon sits on the left, so the text starts after it.
            double x = isRightToLeft ? padding.Left + iconWidth : padding.Left;
            var rect = new Rect(x, 0, Math.Max(0, dirtyRect.Width - padding.HorizontalThickness - iconWidth), dirtyRect.Height);
            HorizontalAlignment alignment = isRightToLeft ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            Syncfusion.Maui.Graphics.Internals.CanvasExtensions.DrawText(canvas, dataFormGroupItem.Name, rect, alignment, VerticalAlignment.Center, dataFormGroupItem.HeaderTextStyle);
        }

        /// <summary>
        /// Draws the expand and collapse icon of a group header: up when expanded, down when collapsed.
        /// </summary>
        internal static void DrawGroupIcon(ICanvas canvas, RectF dirtyRect, DataFormGroupItem dataFormGroupItem, FlowDirection flowDirection, Thickness padding)
        {
            if (!dataFormGroupItem.AllowExpandCollapse)
            {
                return;
            }

            // The icon's centre is half its width inside the padding: on the right in
            // left-to-right, on the left in right-to-left.
            float centerX = flowDirection == FlowDirection.RightToLeft ? (float)padding.Left + IconHalfSize : dirtyRect.Width - (float)padding.Right - IconHalfSize;
            float centerY = dirtyRect.Height / 2;
            // The offset's sign flips the chevron. When expanded, the ends sit 3 below the centre
            // and the apex 3 above it, so the chevron points up; when collapsed, it points down.
            // The icon is 12 wide and 6 tall.
            float offset = dataFormGroupItem.IsExpanded ? -IconHalfSize / 2 : IconHalfSize / 2;
            canvas.SaveState();
            canvas.StrokeColor = dataFormGroupItem.HeaderTextStyle.TextColor;
            canvas.StrokeSize = 2;
            canvas.DrawLine(centerX - IconHalfSize, centerY - offset, centerX, centerY + offset);
            canvas.DrawLine(centerX, centerY + offset, centerX + IconHalfSize, centerY - offset);
            canvas.RestoreState();
        }

        #endregion
    }
}
