using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the image editor: it shows an image between its toolbars and crops, turns, flips and colours it,
    /// draws shapes, texts and views over it, undoes and redoes the edits, and saves the result.
    /// </summary>
    public class SfImageEditor : SfView, IImageEditor, IToolbarActions, ITouchListener, IKeyboardListener
    {
        #region Bindable properties

        /// <summary>Identifies the <see cref="Source"/> bindable property.</summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null, propertyChanged: OnSourceChanged);

        /// <summary>Identifies the <see cref="ToolbarSettings"/> bindable property.</summary>
        public static readonly BindableProperty ToolbarSettingsProperty = BindableProperty.Create(nameof(ToolbarSettings), typeof(ImageEditorToolbarSettings), typeof(SfImageEditor), null, defaultValueCreator: bindable => new ImageEditorToolbarSettings(), propertyChanged: OnToolbarSettingsChanged);

        /// <summary>Identifies the <see cref="ZoomLevel"/> bindable property.</summary>
        public static readonly BindableProperty ZoomLevelProperty = BindableProperty.Create(nameof(ZoomLevel), typeof(double), typeof(SfImageEditor), 1d, propertyChanged: (bindable, oldValue, newValue) => ((SfImageEditor)bindable).SetZoom((double)newValue));

        /// <summary>Identifies the <see cref="MaximumZoomLevel"/> bindable property.</summary>
        public static readonly BindableProperty MaximumZoomLevelProperty = BindableProperty.Create(nameof(MaximumZoomLevel), typeof(double), typeof(SfImageEditor), 4d);

        #endregion

        #region Fields

        /// <summary>The distance from which a touch reaches a corner of the crop selection.</summary>
        private const double CropHandleMargin = 16;

        /// <summary>The smallest side of the crop selection, in fractions of the image.</summary>
        private const double MinimumCropFraction = 0.05;

        /// <summary>The edits to undo.</summary>
        private readonly Stack<EditorAction> undoStack = new Stack<EditorAction>();

        /// <summary>The edits to redo.</summary>
        private readonly Stack<EditorAction> redoStack = new Stack<EditorAction>();

        /// <summary>The layouts of the toolbars, in the order of the toolbars.</summary>
        private readonly List<ToolbarLayout> toolbarLayouts = new List<ToolbarLayout>();

        /// <summary>The layout of the image and its annotations.</summary>
        private readonly ImageLayout imageLayout;

        /// <summary>The tooltip of the toolbar items.</summary>
        private readonly SfTooltip tooltip;

        /// <summary>The toolbars.</summary>
        private List<ImageEditorToolbar> toolbars;

        /// <summary>Whether the toolbars are the built-in ones.</summary>
        private bool isDefaultToolbars = true;

        /// <summary>The current zoom level.</summary>
        private double currentZoom = 1;

        /// <summary>Whether zooming is allowed (not while an annotation is edited).</summary>
        private bool isZoomEnabled = true;

        /// <summary>The edit that the tick saves or the back item cancels.</summary>
        private ToolbarAction? currentAction;

        /// <summary>Whether the crop selection is shown.</summary>
        private bool isCropping;

        /// <summary>The crop type of the selection.</summary>
        private ImageCropType cropType;

        /// <summary>The width to height ratio the selection keeps, in pixels; 0 for none.</summary>
        private double cropAspect;

        /// <summary>The drag on the crop selection: -1 none, 4 a move, 0 to 3 a corner clockwise from the top left.</summary>
        private int cropDrag = -1;

        /// <summary>The last touch point of a crop drag.</summary>
        private Point cropLastPoint;

        /// <summary>The toolbar layout whose items the keyboard goes through.</summary>
        private int keyboardToolbarIndex;

        /// <summary>Whether the editor itself, not a toolbar item, holds the keyboard focus.</summary>
        private bool hasKeyboardFocus = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfImageEditor"/> class.
        /// </summary>
        public SfImageEditor()
        {
            // The crop selection is drawn in OnDraw. Drawing above the content keeps it over the
            // image layout instead of under it.
            this.DrawingOrder = DrawingOrder.AboveContent;
            // The image layout is the first child. Toolbar layouts are inserted after it and
            // before the tooltip.
            this.imageLayout = new ImageLayout(this, this);
            this.Children.Add(this.imageLayout);
            this.tooltip = new SfTooltip { Content = new Label { TextColor = Colors.White, FontSize = 14 }, Background = new SolidColorBrush(Color.FromArgb("#313033")) };
            this.toolbars = this.CreateDefaultToolbars();
            // The tooltip is not a child yet, so BuildToolbarLayouts appends the layouts. Adding
            // the tooltip afterwards keeps it last, so it draws over the toolbars.
            this.BuildToolbarLayouts();
            this.Children.Add(this.tooltip);
            // The default settings come from the default value creator, which does not run
            // OnToolbarSettingsChanged, so they are subscribed here.
            this.ToolbarSettings.PropertyChanged += this.OnToolbarSettingsPropertyChanged;
            this.AddTouchListener(this);
            this.AddKeyboardListener(this);
        }

        #endregion

        #region Events

        /// <summary>Occurs when the image has been loaded.</summary>
        public event EventHandler<EventArgs>? ImageLoaded;

        /// <summary>Occurs when a toolbar item is tapped; cancel it to stop the item's action.</summary>
        public event EventHandler<ToolbarItemSelectedEventArgs>? ToolbarItemSelected;

        /// <summary>Occurs when an annotation is selected.</summary>
        public event EventHandler<AnnotationSelectedEventArgs>? AnnotationSelected;

        #endregion

        #region Properties

        /// <summary>Gets or sets the source of the image.</summary>
        public ImageSource? Source { get => (ImageSource?)this.GetValue(SourceProperty); set => this.SetValue(SourceProperty, value); }

        /// <summary>Gets or sets the settings of the toolbars.</summary>
        public ImageEditorToolbarSettings ToolbarSettings { get => (ImageEditorToolbarSettings)this.GetValue(ToolbarSettingsProperty); set => this.SetValue(ToolbarSettingsProperty, value); }

        /// <summary>Gets or sets the zoom level the editor shows the image at, and goes back to on reset.</summary>
        public double ZoomLevel { get => (double)this.GetValue(ZoomLevelProperty); set => this.SetValue(ZoomLevelProperty, value); }

        /// <summary>Gets or sets the largest zoom level.</summary>
        public double MaximumZoomLevel { get => (double)this.GetValue(MaximumZoomLevelProperty); set => this.SetValue(MaximumZoomLevelProperty, value); }

        /// <summary>Gets or sets the toolbars; by default a header and a footer.</summary>
        public List<ImageEditorToolbar> Toolbars
        {
            get => this.toolbars;
            set
            {
                // The given toolbars are treated as custom from now on. Settings changes rebuild
                // their layouts but never replace the list.
                this.toolbars = value;
                this.isDefaultToolbars = false;
                this.BuildToolbarLayouts();
            }
        }

        /// <summary>Gets or sets a value indicating whether there is an edit not saved with the tick yet.</summary>
        internal bool HasUnsavedEdits { get; set; }

        /// <summary>Gets the layout of the image.</summary>
        internal ImageLayout ImageLayout => this.imageLayout;

        /// <summary>Gets the layouts of the toolbars.</summary>
        internal IReadOnlyList<ToolbarLayout> ToolbarLayouts => this.toolbarLayouts;

        /// <summary>Gets the tooltip of the toolbar items.</summary>
        internal SfTooltip Tooltip => this.tooltip;

        /// <summary>Gets the crop selection in the image layout's units, or null when none is shown.</summary>
        internal Rect? CropSelection => this.isCropping ? this.CropRect : null;

        /// <summary>Gets the number of edits to undo and to redo.</summary>
        internal (int Undo, int Redo) UndoRedoCount => (this.undoStack.Count, this.redoStack.Count);

        /// <summary>Gets the current zoom level.</summary>
        internal double CurrentZoom => this.currentZoom;

        /// <summary>Gets or sets the crop selection in fractions of the image.</summary>
        internal Rect CropFraction { get; set; }

        /// <inheritdoc/>
        bool IImageEditor.IsRTL => !this.ShouldArrangeLeftToRight();

        /// <inheritdoc/>
        Size IImageEditor.ImageRenderedSize => this.imageLayout.GetContentSize();

        /// <inheritdoc/>
        Brush IImageEditor.EditorBackground => this.Background ?? new SolidColorBrush(Colors.White);

        /// <inheritdoc/>
        ImageFileType IToolbarActions.ImageFileType => this.ImageView?.SourceFileType ?? ImageFileType.Png;

        /// <inheritdoc/>
        bool IToolbarActions.HasUnsavedEdits { get => this.HasUnsavedEdits; set => this.HasUnsavedEdits = value; }

        /// <inheritdoc/>
        bool IToolbarActions.HasUnsavedDrawnAnnotations { get; set; }

        /// <summary>Gets the image view.</summary>
        private ImageViewExt? ImageView => this.imageLayout.Children.OfType<ImageViewExt>().FirstOrDefault();

        /// <summary>Gets the crop selection in the image layout's units.</summary>
        private Rect CropRect
        {
            get
            {
                // Scale the fractions by the rendered content size. For example, (0.1, 0.2, 0.5,
                // 0.5) on 400×300 gives (40, 60, 200, 150).
                Size size = this.imageLayout.GetContentSize();
                return new Rect(this.CropFraction.X * size.Width, this.CropFraction.Y * size.Height, this.CropFraction.Width * size.Width, this.CropFraction.Height * size.Height);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves the edited image, annotations merged, to a file in a folder (by default the pictures folder).
        /// </summary>
        /// <param name="fileType">The file type.</param>
        /// <param name="filePath">The folder.</param>
        /// <param name="fileName">The file name without extension (by default "ImageEditor").</param>
        /// <param name="imageSize">The pixel size to save at; by default the image's.</param>
        /// <returns>The task.</returns>
        public Task Save(ImageFileType fileType = ImageFileType.Png, string? filePath = null, string? fileName = null, Size? imageSize = null)
        {
            return this.imageLayout.Save(fileType, filePath, fileName, imageSize);
        }

        /// <summary>
        /// Gets the edited image, annotations merged, encoded in the source's file type.
        /// </summary>
        /// <returns>The encoded image.</returns>
        public Task<Stream?> GetImageStream()
        {
            return this.imageLayout.GetImageStream();
        }

        /// <summary>
        /// Shows the crop selection of a type, or of a width to height ratio; <see cref="SaveEdit"/> crops.
        /// </summary>
        /// <param name="cropType">The crop type.</param>
        /// <param name="cropRatio">The ratio as width and height, or none.</param>
        public void Crop(ImageCropType cropType = ImageCropType.Free, Point cropRatio = default)
        {
            Size size = this.imageLayout.GetContentSize();
            // Nothing is rendered yet, so no selection is shown. This also keeps a zero height out
            // of the Original ratio and GetCropFraction.
            if (size.Width <= 0 || size.Height <= 0)
            {
                return;
            }

            this.imageLayout.ClearSelection();
            // A ratio counts only when both sides are positive. Otherwise the crop type decides
            // the aspect.
            bool hasRatio = cropRatio.X > 0 && cropRatio.Y > 0;
            // A ratio passed with Free is treated as a Ratio crop.
            this.cropType = hasRatio && cropType == ImageCropType.Free ? ImageCropType.Ratio : cropType;
            // The aspect is width over height in pixels: 16:9 gives about 1.78, Square and Circle
            // give 1, and Original gives the content's own ratio. Every other type gets 0, which
            // means no ratio is kept.
            this.cropAspect = hasRatio ? cropRatio.X / cropRatio.Y : cropType is ImageCropType.Square or ImageCropType.Circle ? 1 : cropType == ImageCropType.Original ? size.Width / size.Height : 0;
            this.CropFraction = GetCropFraction(size, this.cropAspect);
            this.isCropping = true;
            this.currentAction = ToolbarAction.Crop;
            this.HasUnsavedEdits = true;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Turns the image by 90 degrees clockwise.
        /// </summary>
        public void Rotate()
        {
            // The area is read now, from the current size, because the rotation itself runs later
            // on the dispatcher.
            Rect area = ToolbarHelper.GetImageSize(this.Toolbars, this.Width, this.Height);
            this.Dispatcher.Dispatch(() => this.imageLayout.RotateImage(90, area.Width, area.Height));
            // The reset item is enabled at once, without waiting for the dispatched rotation.
            this.EnableReset();
        }

        /// <summary>
        /// Flips the image.
        /// </summary>
        /// <param name="flipDirection">The direction.</param>
        public void Flip(ImageFlipDirection flipDirection)
        {
            this.Dispatcher.Dispatch(() => this.imageLayout.FlipImage(flipDirection));
            this.EnableReset();
        }

        /// <summary>
        /// Adds a shape annotation, selected; a pen annotation takes the touches until its edit is saved.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="settings">The settings, or null for the defaults.</param>
        public void AddShape(AnnotationShape shape, ImageEditorShapeSettings? settings = null)
        {
            this.imageLayout.AddShape(shape, settings);
        }

        /// <summary>
        /// Adds a text annotation, selected; an empty text opens its editor.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="settings">The settings, or null for the defaults.</param>
        public void AddText(string text, ImageEditorTextSettings? settings = null)
        {
            this.imageLayout.AddText(text, settings);
        }

        /// <summary>
        /// Adds a view as an annotation, selected.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="settings">The settings, or null for the defaults.</param>
        public void AddCustomAnnotationView(View view, ImageEditorAnnotationSettings? settings = null)
        {
            this.imageLayout.AddCustomView(view, settings);
        }

        /// <summary>
        /// Selects the annotation of an id.
        /// </summary>
        /// <param name="annotationId">The id.</param>
        public void SelectAnnotation(object annotationId)
        {
            this.imageLayout.SelectAnnotation(annotationId);
        }

        /// <summary>
        /// Deletes the selected annotation.
        /// </summary>
        public void DeleteAnnotation()
        {
            this.imageLayout.DeleteAnnotation(true);
        }

        /// <summary>
        /// Removes every annotation.
        /// </summary>
        public void ClearAnnotations()
        {
            this.imageLayout.ClearAnnotations();
        }

        /// <summary>Moves the selected annotation one step up the order.</summary>
        public void BringForward() => this.imageLayout.UpdateZIndex(true, true);

        /// <summary>Moves the selected annotation to the top of the order.</summary>
        public void BringToFront() => this.imageLayout.UpdateZIndex(true, false);

        /// <summary>Moves the selected annotation one step down the order.</summary>
        public void SendBackward() => this.imageLayout.UpdateZIndex(false, true);

        /// <summary>Moves the selected annotation to the bottom of the order.</summary>
        public void SendToBack() => this.imageLayout.UpdateZIndex(false, false);

        /// <summary>
        /// Undoes the last edit, after saving the annotation being edited.
        /// </summary>
        public void Undo()
        {
            // The selection is cleared even when there is nothing to undo.
            this.imageLayout.ClearSelection();
            if (this.undoStack.Count == 0)
            {
                return;
            }

            EditorAction action = this.undoStack.Pop();
            // The undone edit moves straight to the redo stack. PushUndoStack is not used here, so
            // the rest of the redo stack is kept.
            this.UndoRedo(action, true);
            this.redoStack.Push(action);
            this.UpdateUndoRedoState();
        }

        /// <summary>
        /// Redoes the last undone edit.
        /// </summary>
        public void Redo()
        {
            this.imageLayout.ClearSelection();
            if (this.redoStack.Count == 0)
            {
                return;
            }

            EditorAction action = this.redoStack.Pop();
            this.UndoRedo(action, false);
            // The edit goes straight back on the undo stack, without clearing the remaining redo
            // edits.
            this.undoStack.Push(action);
            this.UpdateUndoRedoState();
        }

        /// <summary>
        /// Goes back to the source image: no edits, no annotations, the first zoom level.
        /// </summary>
        public void Reset()
        {
            this.isCropping = false;
            this.currentAction = null;
            this.imageLayout.ClearSelection();
            this.imageLayout.ResetView(false);
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.HasUnsavedEdits = false;
            // The zoom returns to ZoomLevel, not to 1, clamped by SetZoom.
            this.SetZoom(this.ZoomLevel);
            foreach (IToolbarLayoutActions layout in this.toolbarLayouts)
            {
                layout.Reset();
            }

            // This runs after the toolbars are reset, so the undo, redo and reset items show the
            // emptied stacks.
            this.UpdateUndoRedoState();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Saves the current edit: crops to the selection, keeps the effects, or ends the annotation's editing.
        /// </summary>
        public void SaveEdit()
        {
            // The action is read before currentAction is cleared, because each toolbar layout
            // still needs it below.
            ToolbarAction? action = this.currentAction;
            if (this.isCropping)
            {
                // This is cleared first so OnDraw stops drawing the selection.
                this.isCropping = false;
                // The selection, area and type are captured before dispatching. Later touches or a
                // new Crop may change them before the crop runs.
                Rect selection = this.CropRect;
                Rect area = ToolbarHelper.GetImageSize(this.Toolbars, this.Width, this.Height);
                ImageCropType type = this.cropType;
                this.Dispatcher.Dispatch(async () => await this.imageLayout.CropImageView(selection, type, area.Width, area.Height));
            }
            else if (action == ToolbarAction.Effect)
            {
                this.Dispatcher.Dispatch(() => this.imageLayout.EndEffect(true));
            }
            else
            {
                // Neither a crop nor an effect was in progress, so an annotation's edit is ended
                // by this call.
                this.imageLayout.ClearSelection(true);
            }

            this.currentAction = null;
            this.HasUnsavedEdits = false;
            foreach (IToolbarLayoutActions layout in this.toolbarLayouts)
            {
                layout.SaveEditActions(action);
                // Only a crop sends the toolbars back to their first items. Other saved edits
                // leave them where they are.
                if (action == ToolbarAction.Crop)
                {
                    // The crop is done: the toolbars go back to their first items.
                    layout.Reset();
                }
            }

            this.InvalidateDrawable();
        }

        /// <summary>
        /// Cancels the current edit: hides the crop selection, drops the effects, or ends the annotation's editing.
        /// </summary>
        public void CancelEdit()
        {
            ToolbarAction? action = this.currentAction;
            if (this.isCropping)
            {
                // CropFraction is left as it is. The next Crop computes a new one.
                this.isCropping = false;
            }
            else if (action == ToolbarAction.Effect)
            {
                this.Dispatcher.Dispatch(() => this.imageLayout.EndEffect(false));
            }

            this.currentAction = null;
            this.HasUnsavedEdits = false;
            foreach (IToolbarLayoutActions layout in this.toolbarLayouts)
            {
                layout.CancelEditActions(action);
            }

            this.InvalidateDrawable();
        }

        /// <summary>
        /// Saves the annotations (not the custom views) to a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void SaveAnnotations(Stream stream)
        {
            this.imageLayout.ClearSelection();
            this.imageLayout.GetSerializeData(stream);
        }

        /// <summary>
        /// Loads annotations saved by <see cref="SaveAnnotations"/> onto the image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void LoadAnnotations(Stream stream)
        {
            var copy = new MemoryStream();
            // The stream must support seeking. Rewinding it means a stream just written is read
            // from its start.
            stream.Position = 0;
            // The copy lets the caller close or reuse the stream before the dispatched load runs.
            stream.CopyTo(copy);
            this.Dispatcher.Dispatch(() => this.imageLayout.DeserializeData(copy));
        }

        #endregion

        #region IImageEditor

        /// <inheritdoc/>
        void IImageEditor.RaiseImageLoaded()
        {
            // The loaded image's size decides the layout, so measure again.
            this.InvalidateMeasure();
            this.ImageLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        bool IImageEditor.RaiseToolbarItemSelectedEvent(ToolbarItemSelectedEventArgs e)
        {
            this.ToolbarItemSelected?.Invoke(this, e);
            // When a handler cancels, the caller does not run the item's action.
            return e.Cancel;
        }

        /// <inheritdoc/>
        void IImageEditor.RaiseAnnotationSelected(IAnnotationView annotation, ImageEditorAnnotationSettings settings, bool isSelected)
        {
            // The footer, which holds the shape, text and pen items, shows the selected annotation's items.
            IToolbarLayoutActions? footer = this.toolbarLayouts.Cast<IToolbarLayoutActions>().FirstOrDefault(layout => layout.ContainsToolbarItem("Shape") || layout.ContainsToolbarItem("Text") || layout.ContainsToolbarItem("Pen"));
            // On deselection, nulls clear the footer's annotation items. currentAction is set only
            // on selection, never cleared here.
            footer?.UpdateSelectedAnnotation(isSelected ? annotation : null, isSelected ? settings : null);
            if (isSelected)
            {
                this.currentAction = annotation.AnnotationShape == AnnotationShape.Text ? ToolbarAction.Text : ToolbarAction.Shape;
                this.AnnotationSelected?.Invoke(this, new AnnotationSelectedEventArgs(annotation.AnnotationId, settings));
            }
        }

        /// <inheritdoc/>
        void IImageEditor.SetKeyboardFocus(bool isFocus)
        {
            // True when a toolbar's items ran out and the focus came back to the editor; false when a toolbar item took it.
            this.hasKeyboardFocus = isFocus;
        }

        /// <inheritdoc/>
        void IImageEditor.SetFocus()
        {
            this.Focus();
        }

        /// <inheritdoc/>
        void IImageEditor.ShowTooltip(string text, Rect rect, TooltipPosition position)
        {
            ((Label)this.tooltip.Content!).Text = text;
            this.tooltip.Position = position;
            // The tooltip is placed within the editor's whole bounds, around the item's rect.
            this.tooltip.Show(new Rect(0, 0, this.Width, this.Height), rect, true);
            // It is arranged now because ArrangeContent only arranges it on the next layout pass.
            this.tooltip.Arrange(this.tooltip.TooltipRect);
        }

        /// <inheritdoc/>
        void IImageEditor.HideTooltip()
        {
            this.tooltip.Hide(true);
        }

        #endregion

        #region IToolbarActions

        /// <inheritdoc/>
        void IToolbarActions.PushUndoStack(EditorAction action, bool isRedo)
        {
            this.undoStack.Push(action);
            if (!isRedo)
            {
                // A new edit makes the undone edits unreachable, so they are dropped. A redone
                // edit keeps the rest.
                this.redoStack.Clear();
            }

            this.UpdateUndoRedoState();
        }

        /// <inheritdoc/>
        void IToolbarActions.UpdateImageSizeChange()
        {
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void IToolbarActions.EnableOrDisableZoom(bool isEnabled)
        {
            this.isZoomEnabled = isEnabled;
        }

        /// <inheritdoc/>
        double IToolbarActions.GetCurrentZoomLevel() => this.currentZoom;

        /// <inheritdoc/>
        bool IToolbarActions.GetUndoStackStatus() => this.undoStack.Count > 0;

        /// <inheritdoc/>
        void IToolbarActions.ClearSelection() => this.imageLayout.ClearSelection();

        /// <inheritdoc/>
        void IToolbarActions.DeleteAnnotaion() => this.DeleteAnnotation();

        /// <inheritdoc/>
        async void IToolbarActions.ShowImagePicker()
        {
            // Exceptions are caught because any that escaped this async void method could not be
            // observed by a caller.
            try
            {
                FileResult? file = await MediaPicker.PickPhotoAsync();
                if (file != null)
                {
                    // Setting Source runs OnSourceChanged, which drops all edits.
                    this.Source = ImageSource.FromFile(file.FullPath);
                }
            }
            catch (Exception)
            {
                // The picker could not open or pick: the image stays as it is.
            }
        }

        /// <inheritdoc/>
        void IToolbarActions.ZoomTo(double zoomLevel)
        {
            // While an annotation is being edited, zoom requests are ignored.
            if (this.isZoomEnabled)
            {
                this.SetZoom(zoomLevel);
            }
        }

        /// <inheritdoc/>
        void IToolbarActions.Save()
        {
            // The task is not awaited. The toolbar saves in the source's file type.
            _ = this.Save(((IToolbarActions)this).ImageFileType);
        }

        /// <inheritdoc/>
        void IToolbarActions.RotateImage() => this.Rotate();

        /// <inheritdoc/>
        void IToolbarActions.FlipImage(ImageFlipDirection flipDirection) => this.Flip(flipDirection);

        /// <inheritdoc/>
        void IToolbarActions.StartEffect()
        {
            this.currentAction = ToolbarAction.Effect;
            this.Dispatcher.Dispatch(() => this.imageLayout.StartEffect());
        }

        /// <inheritdoc/>
        void IToolbarActions.ApplyEffect(ImageEffect effect, double value)
        {
            // The file type is read now, not when the dispatched effect runs.
            ImageFileType fileType = ((IToolbarActions)this).ImageFileType;
            this.Dispatcher.Dispatch(() => this.imageLayout.ApplyEffects(effect, value, fileType));
        }

        #endregion

        #region ITouchListener

        /// <inheritdoc/>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // Touches are only used to drag the crop selection.
            if (!this.isCropping)
            {
                return;
            }

            // The point in the image layout's units.
            Point point = new Point(e.TouchPoint.X - this.imageLayout.X, e.TouchPoint.Y - this.imageLayout.Y);
            Rect rect = this.CropRect;
            if (e.Action == PointerActions.Pressed)
            {
                // The corners are listed in the same order as cropDrag 0 to 3. FindIndex takes the
                // first one in reach, so on a tiny selection the top left wins.
                Point[] corners = { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
                this.cropDrag = Array.FindIndex(corners, corner => corner.Distance(point) <= CropHandleMargin);
                // A press inside the selection but away from every corner is a move. A press
                // outside leaves -1, so the moves that follow are ignored.
                this.cropDrag = this.cropDrag < 0 && rect.Contains(point) ? 4 : this.cropDrag;
                this.cropLastPoint = point;
            }
            else if (e.Action == PointerActions.Moved && this.cropDrag >= 0)
            {
                this.CropFraction = this.cropDrag == 4 ? this.MoveCrop(point) : this.ResizeCrop(point);
                // MoveCrop works from the distance since the previous point, so the last point is
                // updated on every move.
                this.cropLastPoint = point;
                this.InvalidateDrawable();
            }
            else if (e.Action is PointerActions.Released or PointerActions.Cancelled)
            {
                this.cropDrag = -1;
            }
        }

        #endregion

        #region IKeyboardListener

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            // The keyboard index points into this list of visible layouts only.
            List<IToolbarLayoutActions> layouts = this.toolbarLayouts.Where(layout => layout.IsVisible).Cast<IToolbarLayoutActions>().ToList();
            if (layouts.Count == 0)
            {
                return;
            }

            // Clamp the index because layouts may have been hidden or rebuilt since the last key.
            this.keyboardToolbarIndex = Math.Clamp(this.keyboardToolbarIndex, 0, layouts.Count - 1);
            if (args.Key == KeyboardKey.Enter)
            {
                // Enter acts only when a toolbar item, not the editor itself, holds the focus.
                args.Handled = !this.hasKeyboardFocus && layouts[this.keyboardToolbarIndex].HandleEnter();
            }
            else if (args.Key == KeyboardKey.Tab)
            {
                // Tab goes through the items of a toolbar, then on to the next toolbar; Shift+Tab goes back.
                for (int step = 0; step <= layouts.Count; step++)
                {
                    // Each layout is tried once, and the starting one a second time after its
                    // focus reset. If no layout takes an item, Tab is left unhandled.
                    if (layouts[this.keyboardToolbarIndex].SetKeyboardSelectedItem(args.IsShiftKeyPressed))
                    {
                        this.hasKeyboardFocus = false;
                        args.Handled = true;
                        return;
                    }

                    layouts[this.keyboardToolbarIndex].ResetFocus();
                    // Adding Count - 1 steps back by one without a negative remainder. For
                    // example, index 0 of 3 becomes 2.
                    this.keyboardToolbarIndex = (this.keyboardToolbarIndex + (args.IsShiftKeyPressed ? layouts.Count - 1 : 1)) % layouts.Count;
                }
            }
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Override methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            foreach (ToolbarLayout layout in this.toolbarLayouts)
            {
                bool isHorizontal = ((IToolbarLayoutActions)layout).GetImageEditorToolbar()?.Orientation != ToolbarOrientation.Vertical;
                // Horizontal toolbars are bounded by width and free in height, and vertical
                // toolbars the other way round.
                layout.Measure(isHorizontal ? widthConstraint : double.PositiveInfinity, isHorizontal ? double.PositiveInfinity : heightConstraint);
            }

            // The image gets the area the toolbars leave.
            Rect area = ToolbarHelper.GetImageSize(this.Toolbars, widthConstraint, heightConstraint);
            this.imageLayout.UpdateAvailableSize(area.Size);
            this.imageLayout.Measure(area.Width, area.Height);
            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            Rect area = ToolbarHelper.GetImageSize(this.Toolbars, bounds.Width, bounds.Height);
            double x = 0;
            double y = 0;
            IToolbarLayoutActions? previous = null;
            // Toolbars are arranged in list order. x and y carry each toolbar's position on to the
            // next, and hidden ones are skipped.
            foreach (ImageEditorToolbar toolbar in this.Toolbars)
            {
                if (toolbar.ToolbarView is ToolbarLayout layout && layout.IsVisible)
                {
                    ToolbarHelper.ArrangeToolbar(layout, bounds.Width, bounds.Height, ref x, ref y, area, layout, previous!);
                    previous = layout;
                }
            }

            Size content = this.imageLayout.DesiredSize;
            // Centre the content in the area. For example, area (0, 56, 400, 500) with content
            // 400×300 puts it at y = 56 + 100 = 156.
            this.imageLayout.Arrange(new Rect(area.X + ((area.Width - content.Width) / 2), area.Y + ((area.Height - content.Height) / 2), content.Width, content.Height));
            if (this.tooltip.IsVisible)
            {
                this.tooltip.Arrange(this.tooltip.TooltipRect);
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (!this.isCropping)
            {
                return;
            }

            // The crop selection: the image outside it dimmed, its frame and corners.
            Rect image = this.imageLayout.Bounds;
            // CropRect is relative to the image layout, so it is moved by the layout's position.
            Rect rect = this.CropRect.Offset(image.X, image.Y);
            canvas.SaveState();
            // Black at alpha 128 of 255 dims the image to about half.
            canvas.FillColor = Color.FromRgba(0, 0, 0, 128);
            var outside = new PathF();
            outside.AppendRectangle(image);
            if (this.cropType is ImageCropType.Circle or ImageCropType.Ellipse)
            {
                outside.AppendEllipse(rect);
            }
            else
            {
                outside.AppendRectangle(rect);
            }

            // With even-odd filling, the selection inside the image rect is left unfilled, so only
            // the part outside it is dimmed.
            canvas.FillPath(outside, WindingMode.EvenOdd);
            canvas.StrokeColor = Colors.White;
            canvas.StrokeSize = 2;
            // The frame and corner dots are always rectangular, even for circle and ellipse crops.
            canvas.DrawRectangle(rect);
            foreach (Point corner in new[] { rect.Location, new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) })
            {
                canvas.FillColor = Colors.White;
                canvas.FillCircle((float)corner.X, (float)corner.Y, 5);
            }

            canvas.RestoreState();
        }

        #endregion

        #region Private methods

        /// <summary>Takes the new source: shows it and drops the edits.</summary>
        private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfImageEditor editor = (SfImageEditor)bindable;
            editor.isCropping = false;
            editor.currentAction = null;
            // A new source drops the crop state, edits, zoom and toolbar positions, the same way
            // Reset does.
            editor.imageLayout.ResetView(true);
            editor.undoStack.Clear();
            editor.redoStack.Clear();
            editor.SetZoom(editor.ZoomLevel);
            foreach (IToolbarLayoutActions layout in editor.toolbarLayouts)
            {
                layout.Reset();
            }

            editor.UpdateUndoRedoState();
            editor.InvalidateMeasure();
        }

        /// <summary>Follows the toolbar settings that replace the old ones.</summary>
        private static void OnToolbarSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfImageEditor editor = (SfImageEditor)bindable;
            if (oldValue is ImageEditorToolbarSettings oldSettings)
            {
                oldSettings.PropertyChanged -= editor.OnToolbarSettingsPropertyChanged;
            }

            if (newValue is ImageEditorToolbarSettings newSettings)
            {
                newSettings.PropertyChanged += editor.OnToolbarSettingsPropertyChanged;
            }

            // Rebuild so the toolbars take the new settings' items and colours.
            editor.RebuildToolbars();
        }

        /// <summary>Gets the largest crop selection of a pixel ratio (none: the whole image), centred, in fractions of the image.</summary>
        private static Rect GetCropFraction(Size size, double aspect)
        {
            // With no ratio, the selection covers the whole image.
            if (aspect <= 0)
            {
                return new Rect(0, 0, 1, 1);
            }

            // Take the widest box of the aspect that fits. For example, 400×300 at aspect 1 gives
            // 300×300, which is (0.125, 0, 0.75, 1). At 16:9 it gives 400×225, which is (0, 0.125,
            // 1, 0.75).
            double width = Math.Min(size.Width, size.Height * aspect);
            double height = width / aspect;
            return new Rect((1 - (width / size.Width)) / 2, (1 - (height / size.Height)) / 2, width / size.Width, height / size.Height);
        }

        /// <summary>Creates the built-in header and footer with the settings' crop types, shapes, effects and colours.</summary>
        private List<ImageEditorToolbar> CreateDefaultToolbars()
        {
            List<ImageEditorToolbar> defaults = ToolbarHelper.InitializeToolbarItems();
            // Reading ToolbarSettings here during construction creates the default settings.
            ToolbarHelper.SetToolbarEnumItems(this.ToolbarSettings, defaults);
            ToolbarHelper.CreateColorPalettes(this.ToolbarSettings, defaults);
            return defaults;
        }

        /// <summary>Builds a layout for each toolbar and joins it to the editor and the header.</summary>
        private void BuildToolbarLayouts()
        {
            foreach (ToolbarLayout old in this.toolbarLayouts)
            {
                // Old layouts are disposed and removed so no stale toolbar stays among the
                // children.
                old.Dispose();
                this.Children.Remove(old);
            }

            this.toolbarLayouts.Clear();
            // Default toolbars already got their enum items and palettes in CreateDefaultToolbars.
            // Custom ones get them here.
            if (!this.isDefaultToolbars)
            {
                ToolbarHelper.SetToolbarEnumItems(this.ToolbarSettings, this.toolbars);
                ToolbarHelper.CreateColorPalettes(this.ToolbarSettings, this.toolbars);
            }

            foreach (ImageEditorToolbar toolbar in this.toolbars)
            {
                var layout = new ToolbarLayout(this, toolbar);

                // The layout's constructor gives the toolbar its inner toolbars as views; the toolbar's view is the layout.
                toolbar.ToolbarView = layout;
                this.toolbarLayouts.Add(layout);
                // Insert before the tooltip when it is a child, so it stays last and draws above
                // the toolbars.
                this.Children.Insert(this.Children.Count - (this.Children.Contains(this.tooltip) ? 1 : 0), layout);
            }

            // The header is the layout holding the SaveEdit item, or else the first one. It is
            // null only when there are no toolbars, and then the loop does not run.
            IHeaderToolbarActions? header = this.toolbarLayouts.FirstOrDefault(layout => ((IToolbarLayoutActions)layout).ContainsToolbarItem("SaveEdit")) ?? this.toolbarLayouts.FirstOrDefault();
            foreach (IToolbarLayoutActions layout in this.toolbarLayouts)
            {
                layout.SetDependentInterfaces(this, header!);
            }

            // The layout list was replaced, so keyboard navigation starts again from the first
            // toolbar.
            this.keyboardToolbarIndex = 0;
            this.UpdateUndoRedoState();
            this.InvalidateMeasure();
        }

        /// <summary>Builds the toolbars again after a setting of their items changed.</summary>
        private void RebuildToolbars()
        {
            // Custom toolbars keep their list. Only the built-in ones are recreated.
            if (this.isDefaultToolbars)
            {
                this.toolbars = this.CreateDefaultToolbars();
            }

            this.BuildToolbarLayouts();
        }

        /// <summary>Passes a change of the toolbar settings on to the toolbars.</summary>
        private void OnToolbarSettingsPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null name means every property changed. It is passed on as empty.
            string name = e.PropertyName ?? string.Empty;
            // These settings change which items exist or how they are built, so the toolbars are
            // rebuilt. Other settings are updated in place.
            if (name is nameof(ImageEditorToolbarSettings.CropTypes) or nameof(ImageEditorToolbarSettings.Shapes) or nameof(ImageEditorToolbarSettings.EffectTypes) or nameof(ImageEditorToolbarSettings.ColorPalette) or nameof(ImageEditorToolbarSettings.IconSize) or nameof(ImageEditorToolbarSettings.SeparatorIconColor) or nameof(ImageEditorToolbarSettings.TextStyle))
            {
                this.RebuildToolbars();
                return;
            }

            foreach (IToolbarLayoutActions layout in this.toolbarLayouts)
            {
                layout.UpdateToolbarSettingsChange(name);
            }
        }

        /// <summary>Undoes or redoes an edit.</summary>
        private void UndoRedo(EditorAction action, bool isUndo)
        {
            switch (action.Action)
            {
                case ToolbarAction.Crop:
                    // Image edits run on the dispatcher, after the stacks have already moved.
                    // Shape edits run at once.
                    this.Dispatcher.Dispatch(() => this.imageLayout.UndoRedoCrop(action, isUndo));
                    break;
                case ToolbarAction.Effect:
                    this.Dispatcher.Dispatch(() => this.imageLayout.UndoRedoEffect(action, isUndo));
                    break;
                case ToolbarAction.Serialize:
                    this.Dispatcher.Dispatch(() => this.imageLayout.UndoRedoSerialize(action, isUndo));
                    break;
                default:
                    this.imageLayout.UndoRedoShape(action, isUndo);
                    break;
            }
        }

        /// <summary>Enables the undo, redo and reset items by the stacks and the zoom level.</summary>
        private void UpdateUndoRedoState()
        {
            IToolbarLayoutActions? layout = this.toolbarLayouts.FirstOrDefault();
            layout?.EnableUndoRedo(this.undoStack.Count > 0, "Undo");
            layout?.EnableUndoRedo(this.redoStack.Count > 0, "Redo");
            // Reset stays enabled while there are edits or the zoom is above ZoomLevel.
            layout?.EnableReset(this.undoStack.Count > 0 || this.currentZoom > this.ZoomLevel);
        }

        /// <summary>Enables the reset item after an edit that the undo stack does not keep.</summary>
        private void EnableReset()
        {
            ((IToolbarLayoutActions?)this.toolbarLayouts.FirstOrDefault())?.EnableReset(true);
        }

        /// <summary>Zooms the image to a level within 1 and the largest level.</summary>
        private void SetZoom(double zoomLevel)
        {
            // The range is 1 to MaximumZoomLevel, or only 1 when that is below 1. Math.Max also
            // keeps Math.Clamp from throwing when the maximum is under the minimum. For example,
            // level 6 with maximum 4 gives 4.
            this.currentZoom = Math.Clamp(zoomLevel, 1, Math.Max(1, this.MaximumZoomLevel));
            // The zoom is applied as the image layout's scale.
            this.imageLayout.Scale = this.currentZoom;
            ((IToolbarLayoutActions?)this.toolbarLayouts.FirstOrDefault())?.EnableDisableHeaderZoomIcons();
        }

        /// <summary>Moves the crop selection by a drag, within the image.</summary>
        private Rect MoveCrop(Point point)
        {
            Size size = this.imageLayout.GetContentSize();
            Rect fraction = this.CropFraction;
            // The point delta divided by the content size gives a fraction. The clamp keeps the
            // box inside the image: for example, a width of 0.5 limits X to 0 to 0.5.
            double x = Math.Clamp(fraction.X + ((point.X - this.cropLastPoint.X) / size.Width), 0, 1 - fraction.Width);
            double y = Math.Clamp(fraction.Y + ((point.Y - this.cropLastPoint.Y) / size.Height), 0, 1 - fraction.Height);
            return new Rect(x, y, fraction.Width, fraction.Height);
        }

        /// <summary>Moves a corner of the crop selection to a point within the image, keeping the ratio, if any.</summary>
        private Rect ResizeCrop(Point point)
        {
            Size size = this.imageLayout.GetContentSize();
            Rect fraction = this.CropFraction;
            Point[] corners = { new Point(fraction.Left, fraction.Top), new Point(fraction.Right, fraction.Top), new Point(fraction.Right, fraction.Bottom), new Point(fraction.Left, fraction.Bottom) };
            // The opposite corner stays fixed: (cropDrag + 2) % 4, so the top left (0) pairs with
            // the bottom right (2).
            Point fixedCorner = corners[(this.cropDrag + 2) % 4];
            // Clamp the point to the image.
            double x = Math.Clamp(point.X / size.Width, 0, 1);
            double y = Math.Clamp(point.Y / size.Height, 0, 1);
            // Each side is at least 5% of the image. Abs lets a drag cross the fixed corner, which
            // flips the side the box lies on.
            double width = Math.Max(MinimumCropFraction, Math.Abs(x - fixedCorner.X));
            double height = Math.Max(MinimumCropFraction, Math.Abs(y - fixedCorner.Y));
            // On 400×300 at aspect 1, a width of 0.5 (200 px) gives a height of 0.667. A width of
            // 0.9 (360 px) would need a height of 1.2, so the height becomes 1 and the width 0.75.
            if (this.cropAspect > 0)
            {
                // Keep the ratio in pixels: the height follows the width, which shrinks when the height would not fit.
                height = Math.Min(1, width * size.Width / this.cropAspect / size.Height);
                width = height * this.cropAspect * size.Height / size.Width;
            }

            // The box extends from the fixed corner towards the dragged point.
            double left = x < fixedCorner.X ? fixedCorner.X - width : fixedCorner.X;
            double top = y < fixedCorner.Y ? fixedCorner.Y - height : fixedCorner.Y;
            // The final clamps keep the box within the image after the ratio and minimum have
            // grown it.
            return new Rect(Math.Clamp(left, 0, 1 - width), Math.Clamp(top, 0, 1 - height), Math.Min(1, width), Math.Min(1, height));
        }

        #endregion
    }
}
