namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of the annotations that the viewer adds, per annotation kind, and whether annotations can be edited.</summary>
    public class AnnotationSettings
    {
        /// <summary>Gets or sets the author of the annotations the viewer adds.</summary>
        public string Author { get; set; } = string.Empty;

        /// <summary>Gets or sets a value indicating whether every annotation is locked against editing.</summary>
        public bool IsLocked { get; set; }

        /// <summary>Gets the settings of rectangles.</summary>
        public ShapeAnnotationSettings Square { get; } = new ShapeAnnotationSettings();

        /// <summary>Gets the settings of ellipses.</summary>
        public ShapeAnnotationSettings Circle { get; } = new ShapeAnnotationSettings();

        /// <summary>Gets the settings of lines.</summary>
        public ShapeAnnotationSettings Line { get; } = new ShapeAnnotationSettings();

        /// <summary>Gets the settings of arrows.</summary>
        public ShapeAnnotationSettings Arrow { get; } = new ShapeAnnotationSettings();

        /// <summary>Gets the settings of polylines.</summary>
        public ShapeAnnotationSettings Polyline { get; } = new ShapeAnnotationSettings();

        /// <summary>Gets the settings of polygons.</summary>
        public PolygonAnnotationSettings Polygon { get; } = new PolygonAnnotationSettings();

        /// <summary>Gets the settings of ink.</summary>
        public InkAnnotationSettings Ink { get; } = new InkAnnotationSettings();

        /// <summary>Gets the settings of the ink eraser.</summary>
        public InkEraserSettings InkEraser { get; } = new InkEraserSettings();

        /// <summary>Gets the settings of free text.</summary>
        public FreeTextAnnotationSettings FreeText { get; } = new FreeTextAnnotationSettings();

        /// <summary>Gets the settings of sticky notes.</summary>
        public StickyNoteAnnotationSettings StickyNote { get; } = new StickyNoteAnnotationSettings();

        /// <summary>Gets the settings of stamps.</summary>
        public StampAnnotationSettings Stamp { get; } = new StampAnnotationSettings();

        /// <summary>Gets the settings of highlights.</summary>
        public TextMarkupAnnotationSettings Highlight { get; } = new TextMarkupAnnotationSettings(Color.FromArgb("#FFFF00"));

        /// <summary>Gets the settings of underlines.</summary>
        public TextMarkupAnnotationSettings Underline { get; } = new TextMarkupAnnotationSettings(Color.FromArgb("#00FF00"));

        /// <summary>Gets the settings of strike-outs.</summary>
        public TextMarkupAnnotationSettings StrikeOut { get; } = new TextMarkupAnnotationSettings(Color.FromArgb("#FF0000"));

        /// <summary>Gets the settings of squiggly underlines.</summary>
        public TextMarkupAnnotationSettings Squiggly { get; } = new TextMarkupAnnotationSettings(Color.FromArgb("#FF8000"));

        /// <summary>Gets the settings of the selector drawn around a selected annotation.</summary>
        public SelectorSettings Selector { get; } = new SelectorSettings();

        /// <summary>Gets whether an annotation may be edited: neither the settings nor the annotation is locked.</summary>
        internal bool CanEdit(Annotation? annotation)
        {
            // A locked settings object overrides every annotation. A null annotation is editable
            // unless the settings are locked.
            return !this.IsLocked && (annotation == null || !annotation.IsLocked);
        }

        /// <summary>Gets a property (such as Color, FillColor, Opacity or BorderWidth) of the annotation, or when none, of the settings of the mode; null when it has none.</summary>
        internal object? GetValue(Annotation? annotation, AnnotationMode mode, string propertyName)
        {
            // An annotation takes precedence over the mode. Otherwise the mode's enum name must
            // match a settings property exactly; for example, mode Underline reads this.Underline.
            // A mode without such a property gives a null target and so a null result.
            object? target = annotation ?? this.GetType().GetProperty(mode.ToString())?.GetValue(this);
            // An unknown property name gives null instead of throwing; for example, asking shape
            // settings for Icon returns null.
            return target?.GetType().GetProperty(propertyName)?.GetValue(target);
        }

        /// <summary>Sets a property of the annotation, or when none, of the settings of the mode, where it has one that can be set.</summary>
        internal void SetValue(Annotation? annotation, AnnotationMode mode, string propertyName, object value)
        {
            object? target = annotation ?? this.GetType().GetProperty(mode.ToString())?.GetValue(this);
            System.Reflection.PropertyInfo? property = target?.GetType().GetProperty(propertyName);
            // Only public setters are written. Get-only properties such as Square, and internal or
            // private setters, are skipped silently. SetMethod is non-null whenever CanWrite is
            // true.
            if (property != null && property.CanWrite && property.SetMethod!.IsPublic)
            {
                // ChangeType converts numbers, so a double 0.5 can set a float Opacity. A
                // non-convertible value such as a Color passes only when it already has the
                // property's type; otherwise this throws.
                property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
            }
        }
    }
}
