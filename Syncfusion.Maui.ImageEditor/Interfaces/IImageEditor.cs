using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Gives the layouts and views of the editor what they read from and raise on the editor.
    /// </summary>
    internal interface IImageEditor
    {
        /// <summary>Gets the source of the image.</summary>
        ImageSource? Source { get; }

        /// <summary>Gets the toolbars.</summary>
        List<ImageEditorToolbar> Toolbars { get; }

        /// <summary>Gets the background of the editor.</summary>
        Brush EditorBackground { get; }

        /// <summary>Gets a value indicating whether the editor lays out from right to left.</summary>
        bool IsRTL { get; }

        /// <summary>Gets the size the image is shown at.</summary>
        Size ImageRenderedSize { get; }

        /// <summary>Gets the settings of the toolbars.</summary>
        ImageEditorToolbarSettings ToolbarSettings { get; }

        /// <summary>Gets the largest zoom level.</summary>
        double MaximumZoomLevel { get; }

        /// <summary>Gets the zoom level the editor starts at.</summary>
        double ZoomLevel { get; }

        /// <summary>Raises the image loaded event.</summary>
        void RaiseImageLoaded();

        /// <summary>Raises the toolbar item selected event; returns true when a handler cancels it.</summary>
        bool RaiseToolbarItemSelectedEvent(ToolbarItemSelectedEventArgs e);

        /// <summary>Tells the editor that an annotation is selected or deselected.</summary>
        void RaiseAnnotationSelected(IAnnotationView annotation, ImageEditorAnnotationSettings settings, bool isSelected);

        /// <summary>Sets whether the editor, not a toolbar item, holds the keyboard focus.</summary>
        void SetKeyboardFocus(bool isFocus);

        /// <summary>Gives the editor the focus.</summary>
        void SetFocus();

        /// <summary>Invalidates the measure of the editor.</summary>
        void InvalidateMeasure();

        /// <summary>Shows a tooltip beside a rectangle of the editor.</summary>
        void ShowTooltip(string text, Rect rect, TooltipPosition position);

        /// <summary>Hides the tooltip.</summary>
        void HideTooltip();
    }
}
