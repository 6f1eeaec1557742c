using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents what the shape, text and custom view annotations share: a box in fractions of the layer's size that
    /// is selected, moved and resized by touch, turned and flipped with the image, and recorded for undo.
    /// </summary>
    internal abstract class AnnotationView : SfView, IAnnotationView
    {
        #region Fields

        /// <summary>The distance from which a touch reaches an annotation or a handle.</summary>
        protected const double TouchMargin = 12;

        /// <summary>The radius of a resize handle.</summary>
        private const float HandleRadius = 5;

        /// <summary>The last id given to an annotation.</summary>
        private static int lastId;

        /// <summary>The handle being dragged: a corner (0 to 3, clockwise from the top left) or, on a line, an end (0, 1).</summary>
        private int pressedHandle = -1;

        /// <summary>Whether the annotation is being dragged.</summary>
        private bool isMoving;

        /// <summary>The last touch point of a drag.</summary>
        private Point lastPoint;

        /// <summary>The state when the editing started.</summary>
        private AnnotationCache? editStart;

        /// <summary>Whether the annotation was added and is not yet in the undo stack.</summary>
        private bool isNew;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationView"/> class.
        /// </summary>
        /// <param name="layer">The annotation layer.</param>
        /// <param name="imageEditor">The editor.</param>
        /// <param name="toolbarActions">The editor's actions.</param>
        /// <param name="settings">The settings, copied.</param>
        /// <param name="cache">The state to take, or null for a new annotation.</param>
        protected AnnotationView(AnnotationsLayout layer, IImageEditor imageEditor, IToolbarActions toolbarActions, ImageEditorAnnotationSettings settings, AnnotationCache? cache)
        {
            this.Layer = layer;
            this.ImageEditor = imageEditor;
            this.ToolbarActions = toolbarActions;
            // A restored annotation keeps its recorded id, so undo and redo entries still match
            // it; a new one takes the next number, starting at 1.
            this.AnnotationId = cache?.AnnotationId ?? ++lastId;
            // The settings are cloned, so changes to this annotation do not reach the object it
            // was given.
            this.Settings = CloneSettings(cache?.AnnotationSettings ?? settings);
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public abstract AnnotationShape AnnotationShape { get; }

        /// <inheritdoc/>
        public object AnnotationId { get; }

        /// <summary>Gets the settings of the annotation.</summary>
        internal ImageEditorAnnotationSettings Settings { get; private set; }

        /// <summary>Gets or sets the box in fractions of the layer's size; a line goes from its top left to its bottom right.</summary>
        internal Rect Box { get; set; }

        /// <summary>Gets a value indicating whether the annotation is being edited.</summary>
        internal bool IsEditing { get; private set; }

        /// <summary>Gets the layer.</summary>
        protected AnnotationsLayout Layer { get; }

        /// <summary>Gets the editor.</summary>
        protected IImageEditor ImageEditor { get; }

        /// <summary>Gets the editor's actions.</summary>
        protected IToolbarActions ToolbarActions { get; }

        /// <summary>Gets or sets a value indicating whether the annotation changed since its editing started.</summary>
        protected bool IsChanged { get; set; }

        /// <summary>Gets the size of the layer.</summary>
        protected Size LayerSize => this.Layer.Width > 0 ? new Size(this.Layer.Width, this.Layer.Height) : this.ImageEditor.ImageRenderedSize;

        /// <summary>Gets the kind of edit the undo stack records for the annotation.</summary>
        protected abstract ToolbarAction EditorAction { get; }

        /// <summary>Gets a value indicating whether the annotation's box is a line from one end to the other.</summary>
        protected virtual bool IsLine => false;

        /// <summary>Gets a value indicating whether the annotation keeps its size and stays upright when the image turns.</summary>
        protected virtual bool KeepsUpright => false;

        /// <summary>Gets a value indicating whether the annotation has nothing to show and goes when its editing ends.</summary>
        protected virtual bool IsEmpty => false;

        #endregion

        #region IAnnotationView

        /// <inheritdoc/>
        public virtual bool OnTouch(PointerEventArgs e)
        {
            // In right-to-left layout the point is mirrored across the layer's width before any
            // hit test.
            Point point = ImageHelper.GetActualTouchPoint(e.TouchPoint, this.ImageEditor.IsRTL, this.LayerSize.Width);
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    // A handle is tested before the body, so a press on a handle resizes rather
                    // than moves.
                    this.pressedHandle = this.GetHandleAt(point);
                    this.isMoving = this.pressedHandle < 0 && this.ContainsTouchPoint(point);
                    this.lastPoint = point;
                    // True only when the press hits neither a handle nor the annotation.
                    return this.pressedHandle < 0 && !this.isMoving;
                case PointerActions.Moved:
                    Rect before = this.Box;
                    if (this.pressedHandle < 0 && !this.isMoving && this.ContainsTouchPoint(point))
                    {
                        // The press that selected the annotation went to the layer: the drag moves it from here on.
                        this.isMoving = true;
                        this.lastPoint = point;
                    }

                    if (this.pressedHandle >= 0)
                    {
                        this.Resize(this.pressedHandle, point);
                    }
                    else if (this.isMoving)
                    {
                        Size size = this.LayerSize;
                        // The box is in fractions, so the drag in layer units is divided by the
                        // layer's size: 40 units across a layer 400 wide moves the box by 0.1.
                        this.Box = this.Box.Offset((point.X - this.lastPoint.X) / size.Width, (point.Y - this.lastPoint.Y) / size.Height);
                    }

                    // IsChanged only ever becomes true here; it is cleared when the edit is
                    // committed or reset.
                    this.IsChanged |= this.Box != before;
                    this.lastPoint = point;
                    this.OnBoxChanged();
                    return false;
                // A release or cancel only ends the drag; the edit is recorded when the editing
                // ends.
                default:
                    this.pressedHandle = -1;
                    this.isMoving = false;
                    return false;
            }
        }

        /// <inheritdoc/>
        public virtual void OnDoubleTap()
        {
        }

        /// <inheritdoc/>
        public virtual bool ContainsTouchPoint(Point point)
        {
            Rect rect = this.GetActualBox();
            if (!this.IsLine)
            {
                // Normalised first, because a rectangle with a negative size would contain no
                // point.
                return Normalize(rect).Inflate(TouchMargin, TouchMargin).Contains(point);
            }

            return DistanceToSegment(point, rect.Location, new Point(rect.Right, rect.Bottom)) <= TouchMargin;
        }

        /// <inheritdoc/>
        public virtual AnnotationCache GetAnnotationDetails()
        {
            return new AnnotationCache
            {
                AnnotationId = this.AnnotationId,
                ShapeType = this.AnnotationShape,
                AnnotationSettings = CloneSettings(this.Settings),
                Bounds = this.Box,
                NewViewSize = this.LayerSize,
            };
        }

        /// <inheritdoc/>
        public bool ResetEdit(AnnotationCache? cache)
        {
            // With no state given, a new annotation returns true unchanged; an older one goes back
            // to the state its editing started with and returns false.
            if (cache == null)
            {
                if (this.isNew)
                {
                    return true;
                }

                if (this.editStart != null)
                {
                    this.ApplyCache(this.editStart);
                    this.IsChanged = false;
                }

                return false;
            }

            this.ApplyCache(cache);
            return true;
        }

        /// <inheritdoc/>
        public void RaiseAnnotationSelectedEvents(bool isSelected)
        {
            this.ImageEditor.RaiseAnnotationSelected(this, this.Settings, isSelected);
        }

        /// <inheritdoc/>
        public void PushRemoveUndoAction()
        {
            if (this.isNew)
            {
                // It was never in the undo stack.
                return;
            }

            AnnotationCache cache = this.GetAnnotationDetails();
            // The current state is recorded, so undoing the removal brings the annotation back as
            // it was.
            cache.CacheAction = AnnotationCacheAction.Remove;
            this.ToolbarActions.PushUndoStack(new EditorAction { Action = this.EditorAction, AnnotationCache = cache }, false);
        }

        /// <inheritdoc/>
        public void TransformView(double rotation, ImageFlipDirection? flipDirection)
        {
            // The angle is rounded to quarter turns and wrapped to 0 to 3; adding 4 before the
            // second modulo handles negative angles: -90 gives 3 turns, 450 gives 1.
            int turns = (((int)Math.Round(rotation / 90) % 4) + 4) % 4;
            Size size = this.LayerSize;
            for (int turn = 0; turn < turns; turn++)
            {
                // A quarter turn clockwise in fractions: the top left (0, 0) goes to the top right
                // (1, 0).
                this.TransformBox(point => new Point(1 - point.Y, point.X));
                // The width and height are rebuilt from the other side and the layer's
                // proportions, about the same centre; a zero height skips this.
                if (this.KeepsUpright && size.Height > 0)
                {
                    // The layer's sides swap; the annotation keeps its size on the screen.
                    this.Box = new Rect(this.Box.Center.X - (this.Box.Height * size.Height / size.Width / 2), this.Box.Center.Y - (this.Box.Width * size.Width / size.Height / 2), this.Box.Height * size.Height / size.Width, this.Box.Width * size.Width / size.Height);
                }

                // Each quarter turn swaps the layer's sides, so the next turn uses the swapped
                // size.
                size = new Size(size.Height, size.Width);
            }

            if (flipDirection != null)
            {
                // Any flip is applied after the turns.
                this.TransformBox(point => flipDirection == ImageFlipDirection.Horizontal ? new Point(1 - point.X, point.Y) : new Point(point.X, 1 - point.Y));
            }

            this.OnBoxChanged();
        }

        /// <inheritdoc/>
        public virtual void EnableEditing(bool isEditing, bool isAdd, bool isSelectShape, bool isSaveEdit = false)
        {
            if (isEditing)
            {
                if (!this.IsEditing)
                {
                    // Taken only when the editing starts, not on repeated calls, so the undo entry
                    // holds the state before the whole session.
                    this.editStart = this.GetAnnotationDetails();
                    // The z-index is kept, so a change of order alone also counts as an edit.
                    this.editStart.OldZIndex = ((IAnnotationLayout)this.Layer).GetCurrentZIndex(this);
                    this.IsChanged = false;
                }

                this.IsEditing = true;
                // Once added, the annotation stays new until its edit is committed.
                this.isNew |= isAdd;
            }
            else if (this.IsEditing)
            {
                this.IsEditing = false;
                // The edit is committed only when the editing changes from on to off.
                this.CommitEdit();
            }

            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        public virtual void UpdateAnnotationSettingsChange(string propertyName, object value)
        {
            // Only opacity is copied here; any other property only marks the annotation as
            // changed.
            if (propertyName == nameof(ImageEditorAnnotationSettings.Opacity) && value is double opacity)
            {
                this.Settings.Opacity = opacity;
            }

            this.IsChanged = true;
            this.InvalidateDrawable();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Copies settings, with a copy of a text style.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>The copy.</returns>
        protected static ImageEditorAnnotationSettings CloneSettings(ImageEditorAnnotationSettings settings)
        {
            // Shape and text settings are copied member by member; any other settings keep only
            // the opacity.
            return settings switch
            {
                ImageEditorShapeSettings shape => new ImageEditorShapeSettings { Opacity = shape.Opacity, Color = shape.Color, IsFilled = shape.IsFilled, StrokeThickness = shape.StrokeThickness },
                ImageEditorTextSettings text => new ImageEditorTextSettings { Opacity = text.Opacity, TextStyle = ImageHelper.GetTextStyle(text.TextStyle, (float)text.TextStyle.FontSize), TextAlignment = text.TextAlignment, Background = text.Background },
                _ => new ImageEditorAnnotationSettings { Opacity = settings.Opacity },
            };
        }

        /// <summary>
        /// Gets a rectangle with a positive width and height.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        /// <returns>The rectangle.</returns>
        protected static Rect Normalize(Rect rect)
        {
            // A rectangle at (0.6, 0.4) sized (-0.2, -0.1) becomes one at (0.4, 0.3) sized (0.2,
            // 0.1).
            return new Rect(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom), Math.Abs(rect.Width), Math.Abs(rect.Height));
        }

        /// <summary>
        /// Gets a box centred in the layer with a size in the layer's units.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>The box in fractions of the layer's size.</returns>
        protected Rect GetCenteredBox(double width, double height)
        {
            Size size = this.LayerSize;
            // With no layer size yet, each side falls back to 0.3 of the layer. On a layer of 400
            // by 200, a box of 100 by 50 is 0.25 by 0.25 at (0.375, 0.375).
            double fractionWidth = size.Width > 0 ? width / size.Width : 0.3;
            double fractionHeight = size.Height > 0 ? height / size.Height : 0.3;
            return new Rect((1 - fractionWidth) / 2, (1 - fractionHeight) / 2, fractionWidth, fractionHeight);
        }

        /// <summary>
        /// Gets the box in the layer's units.
        /// </summary>
        /// <returns>The box.</returns>
        protected Rect GetActualBox()
        {
            Size size = this.LayerSize;
            // On a layer of 400 by 200, a box of (0.5, 0.5, 0.25, 0.25) gives (200, 100, 100, 50).
            return new Rect(this.Box.X * size.Width, this.Box.Y * size.Height, this.Box.Width * size.Width, this.Box.Height * size.Height);
        }

        /// <summary>
        /// Takes a recorded state.
        /// </summary>
        /// <param name="cache">The state.</param>
        protected virtual void ApplyCache(AnnotationCache cache)
        {
            // The settings are replaced only when the state holds some; the box always is.
            this.Box = cache.Bounds;
            if (cache.AnnotationSettings != null)
            {
                this.Settings = CloneSettings(cache.AnnotationSettings);
            }

            this.OnBoxChanged();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Moves a handle to a point.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="point">The point in the layer's units.</param>
        protected virtual void Resize(int handle, Point point)
        {
            Size size = this.LayerSize;
            Point fraction = new Point(point.X / size.Width, point.Y / size.Height);
            Rect box = this.Box;
            if (this.IsLine)
            {
                // Handle 0 moves the start and keeps the end; any other handle moves the end. The
                // size may go negative, so the line keeps its direction.
                this.Box = handle == 0 ? new Rect(fraction.X, fraction.Y, box.Right - fraction.X, box.Bottom - fraction.Y) : new Rect(box.X, box.Y, fraction.X - box.X, fraction.Y - box.Y);
                return;
            }

            Point[] corners = { new Point(box.Left, box.Top), new Point(box.Right, box.Top), new Point(box.Right, box.Bottom), new Point(box.Left, box.Bottom) };
            // Handles run clockwise from the top left, so +2 mod 4 is the diagonal corner, which
            // stays fixed. Dragging past it flips the box, and the handle indices then change with
            // it.
            Point opposite = corners[(handle + 2) % 4];
            this.Box = new Rect(Math.Min(opposite.X, fraction.X), Math.Min(opposite.Y, fraction.Y), Math.Abs(opposite.X - fraction.X), Math.Abs(opposite.Y - fraction.Y));
        }

        /// <summary>
        /// Transforms the box, and whatever lies in it, by a mapping of points in fractions of the layer's size.
        /// </summary>
        /// <param name="transform">The mapping.</param>
        protected virtual void TransformBox(Func<Point, Point> transform)
        {
            Point start = transform(this.Box.Location);
            Point end = transform(new Point(this.Box.Right, this.Box.Bottom));
            Rect box = new Rect(start.X, start.Y, end.X - start.X, end.Y - start.Y);
            // A line keeps its signed size so its two ends stay in order; a box is normalised.
            this.Box = this.IsLine ? box : Normalize(box);
        }

        /// <summary>
        /// Called when the box changes.
        /// </summary>
        protected virtual void OnBoxChanged()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Draws the selection frame and its handles.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        protected void DrawSelection(ICanvas canvas)
        {
            if (!this.IsEditing)
            {
                return;
            }

            Rect rect = this.GetActualBox();
            canvas.SaveState();
            canvas.StrokeColor = Color.FromArgb("#6750A4");
            canvas.StrokeSize = 1;
            canvas.FillColor = Colors.White;
            if (!this.IsLine)
            {
                // Only a box gets the dashed frame; a line shows just its end handles. The dash is
                // cleared so the handle circles are drawn solid.
                canvas.StrokeDashPattern = new float[] { 3, 3 };
                canvas.DrawRectangle(Normalize(rect));
                canvas.StrokeDashPattern = null;
            }

            foreach (Point handle in this.GetHandles(rect))
            {
                canvas.FillCircle((float)handle.X, (float)handle.Y, HandleRadius);
                canvas.DrawCircle((float)handle.X, (float)handle.Y, HandleRadius);
            }

            canvas.RestoreState();
        }

        #endregion

        #region Private methods

        /// <summary>Gets the distance from a point to a segment.</summary>
        private static double DistanceToSegment(Point point, Point start, Point end)
        {
            double length = start.Distance(end);
            // A line of zero length is a point.
            if (length == 0)
            {
                return point.Distance(start);
            }

            // The point is projected onto the segment and clamped to its ends. For (0, 0) to (10,
            // 0) and the point (15, 3), t is 1.5 clamped to 1, giving about 5.83.
            double t = Math.Clamp((((point.X - start.X) * (end.X - start.X)) + ((point.Y - start.Y) * (end.Y - start.Y))) / (length * length), 0, 1);
            return point.Distance(new Point(start.X + (t * (end.X - start.X)), start.Y + (t * (end.Y - start.Y))));
        }

        /// <summary>Gets the handles of a box in the layer's units.</summary>
        private Point[] GetHandles(Rect rect)
        {
            if (this.IsLine)
            {
                return new[] { rect.Location, new Point(rect.Right, rect.Bottom) };
            }

            rect = Normalize(rect);
            return new[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
        }

        /// <summary>Gets the handle at a point, or -1.</summary>
        private int GetHandleAt(Point point)
        {
            // A pen annotation has no handles.
            if (this.AnnotationShape == AnnotationShape.Pen)
            {
                return -1;
            }

            Point[] handles = this.GetHandles(this.GetActualBox());
            // When handles overlap on a small box, the lowest index wins.
            for (int index = 0; index < handles.Length; index++)
            {
                if (handles[index].Distance(point) <= TouchMargin)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>Records the edit that ends: a new annotation's addition, or the change of an old one.</summary>
        private void CommitEdit()
        {
            // A new annotation is recorded as an addition; one with nothing to show is removed
            // without any undo entry.
            if (this.isNew)
            {
                this.isNew = false;
                if (this.IsEmpty)
                {
                    this.Layer.Remove(this);
                    return;
                }

                AnnotationCache added = this.GetAnnotationDetails();
                added.CacheAction = AnnotationCacheAction.Add;
                this.ToolbarActions.PushUndoStack(new EditorAction { Action = this.EditorAction, AnnotationCache = added }, false);
            }
            else if (this.editStart != null)
            {
                int zIndex = ((IAnnotationLayout)this.Layer).GetCurrentZIndex(this);
                // An older annotation is recorded only if it changed or its z-index moved; the
                // entry holds the starting state along with the new z-index.
                if (this.IsChanged || zIndex != this.editStart.OldZIndex)
                {
                    this.editStart.CacheAction = AnnotationCacheAction.Edit;
                    this.editStart.CurrentZIndex = zIndex;
                    this.ToolbarActions.PushUndoStack(new EditorAction { Action = this.EditorAction, AnnotationCache = this.editStart }, false);
                }
            }

            this.editStart = null;
            this.IsChanged = false;
        }

        #endregion
    }
}
