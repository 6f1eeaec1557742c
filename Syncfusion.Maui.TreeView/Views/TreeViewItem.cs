using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Represents the view of a row of <see cref="SfTreeView"/>: it holds the node view, indented by the node's level, and draws the selection, the mouse hover, the keyboard focus border and the drop indicator.
    /// </summary>
    public class TreeViewItem : SfContentView, ITapGestureListener
    {
        #region Fields

        /// <summary>
        /// The background of the row under the mouse.
        /// </summary>
        internal static readonly Color HoverColor = Color.FromArgb("#141C1B1F");

        /// <summary>
        /// The colour of the keyboard focus border.
        /// </summary>
        internal static readonly Color FocusBorderColor = Color.FromArgb("#1C1B1F");

        /// <summary>
        /// The colour of the line or border that shows where dragged nodes go.
        /// </summary>
        internal static readonly Color DropIndicatorColor = Color.FromArgb("#6750A4");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewItem"/> class.
        /// </summary>
        public TreeViewItem()
        {
            // Selection, hover and borders are drawn below the node view, so the content stays on
            // top of them.
            this.DrawingOrder = DrawingOrder.BelowContent;
            // The row listens to its own taps; OnTap only acts on them when FullRowSelect is on.
            this.AddGestureListener(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the information of the row.
        /// </summary>
        public TreeViewItemInfoBase? TreeViewItemInfo { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the row is being dragged.
        /// </summary>
        internal bool IsInDragging { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Puts the node view in the row, in place of the one it had.
        /// </summary>
        /// <param name="view">The node view.</param>
        internal void AddChild(View view)
        {
            // Replacing Content drops whatever node view the row held before.
            this.Content = view;
        }

        /// <summary>
        /// Takes a view out of the row.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void Remove(View view)
        {
            // Clears only when the view is the current content, so removing a view that is no
            // longer in the row does nothing.
            if (this.Content == view)
            {
                this.Content = null;
            }
        }

        /// <summary>
        /// Shows or hides the row.
        /// </summary>
        /// <param name="isVisible">Whether the row shows.</param>
        internal void SetItemVisibility(bool isVisible)
        {
            this.IsVisible = isVisible;
        }

        /// <summary>
        /// Draws the row again when its selection, hover or focus changes.
        /// </summary>
        /// <param name="propertyName">The name of the row property that changed.</param>
        internal void UpdatePropertyChanged(string propertyName)
        {
            // The property name is not used; any change redraws the whole row.
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            TreeViewItemInfoBase? info = this.TreeViewItemInfo;
            // Without FullRowSelect, taps on the row itself are ignored; taps on the node's
            // content go through ContentView instead.
            if (info?.Node != null && info.TreeView != null && info.TreeView.FullRowSelect)
            {
                info.TreeView.SelectionController?.HandleTouchInteraction(TreeViewTouchGesture.Tap, info, e.TapPoint, false);
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The node view is measured in the width left after the indent, never below zero, and
            // the indent is added back to the result.
            double indent = this.GetIndent();
            // Level 2 with Indentation 40 and a 300 constraint measures the content at 220 and
            // reports its width plus 80.
            Size size = this.Content?.Measure(Math.Max(0, widthConstraint - indent), heightConstraint) ?? Size.Zero;
            return new Size(size.Width + indent, size.Height);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            double indent = this.GetIndent();
            // The content always starts at x = indent from the left, whatever IsRTL is, and
            // shrinks by the same amount.
            this.Content?.Arrange(new Rect(indent, 0, Math.Max(0, bounds.Width - indent), bounds.Height));
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            TreeViewItemInfoBase? info = this.TreeViewItemInfo;
            SfTreeView? treeView = info?.TreeView;
            // A row without a node or a tree view draws no background, border or drop line.
            if (info?.Node == null || treeView == null)
            {
                return;
            }

            // With FullRowSelect the highlight spans the whole row; otherwise it skips the indent,
            // and in RTL it starts at 0. Width 300 and indent 80 give 80 to 300, or 0 to 220 in
            // RTL.
            float indent = treeView.FullRowSelect ? 0 : (float)this.GetIndent();
            float width = (float)this.Width - indent;
            var row = new RectF(treeView.IsRTL ? 0 : indent, 0, width, (float)this.Height);
            canvas.SaveState();
            // Selection wins over hover, so a selected row never shows the hover colour.
            if (info.IsSelectedItem)
            {
                canvas.FillColor = treeView.SelectionBackground;
                canvas.FillRectangle(row);
            }
            else if (info.IsMouseHover)
            {
                canvas.FillColor = HoverColor;
                canvas.FillRectangle(row);
            }

            // Drawn over either fill; the inset of 1 keeps the 2-wide stroke inside the row.
            if (info.IsBorderSelected)
            {
                canvas.StrokeColor = FocusBorderColor;
                canvas.StrokeSize = 2;
                canvas.DrawRectangle(row.Inflate(-1, -1));
            }

            DragAndDropController? dragController = treeView.DragAndDropController;
            // Only the target row shows the indicator, and never when it is the row being dragged.
            if (dragController != null && dragController.IsInDragging && dragController.TargetNode == info && dragController.DraggedNode != info)
            {
                canvas.StrokeColor = DropIndicatorColor;
                canvas.StrokeSize = 2;
                switch (dragController.ItemDropPosition)
                {
                    case DropPosition.DropAbove:
                        // The lines sit 1 unit in from the edge, so the 2-wide stroke is not cut
                        // off.
                        canvas.DrawLine(row.Left, 1, row.Right, 1);
                        break;
                    case DropPosition.DropBelow:
                        canvas.DrawLine(row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);
                        break;
                    case DropPosition.DropAsChild:
                        canvas.DrawRectangle(row.Inflate(-1, -1));
                        break;
                }
            }

            // Restores the colours and stroke width set above for whatever draws next.
            canvas.RestoreState();
        }

        /// <summary>
        /// Gets the indentation of the row's node.
        /// </summary>
        /// <returns>The indentation.</returns>
        private double GetIndent()
        {
            TreeViewItemInfoBase? info = this.TreeViewItemInfo;
            // The level times Indentation: level 3 at 40 gives 120. It is 0 without a node or a
            // tree view.
            return info?.Node == null || info.TreeView == null ? 0 : info.Node.Level * info.TreeView.Indentation;
        }

        #endregion
    }
}
