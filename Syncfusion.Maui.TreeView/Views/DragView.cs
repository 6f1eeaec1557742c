using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.TreeView
{
    /// <summary>
    /// Represents the popup that follows the pointer during a drag: the dragged node's content, the invalid-drop icon and the count of dragged nodes.
    /// </summary>
    internal class DragView : SfView
    {
        /// <summary>
        /// The background of the popup.
        /// </summary>
        internal static readonly Color PopupColor = Color.FromArgb("#F3EDF7");

        /// <summary>
        /// Initializes a new instance of the <see cref="DragView"/> class.
        /// </summary>
        internal DragView()
        {
            // BelowContent makes OnDraw paint the rounded background under the grid's children
            // instead of over them.
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.DragPopupGrid = new SfGrid();
        }

        /// <summary>
        /// Gets or sets the grid that holds the invalid-drop icon and the dragged node's content.
        /// </summary>
        internal SfGrid? DragPopupGrid { get; set; }

        /// <summary>
        /// Gets or sets the icon that shows when the nodes cannot be dropped where the pointer is.
        /// </summary>
        internal Label? InvalidDropLabel { get; set; }

        /// <summary>
        /// Gets or sets the label of the number of dragged nodes.
        /// </summary>
        internal Label? DraggingItemsCountLabel { get; set; }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Only a solid brush with a colour is painted; any other brush, or none, leaves the
            // popup unfilled.
            if (this.Background is SolidColorBrush brush && brush.Color != null)
            {
                canvas.SaveState();
                canvas.FillColor = brush.Color;
                // Covers the whole view with corner radius 4, whatever part the dirty rectangle
                // names.
                canvas.FillRoundedRectangle(new RectF(0, 0, (float)this.Width, (float)this.Height), 4);
                canvas.RestoreState();
            }
        }
    }
}
