using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the helper class for toolbar builder: the item names of each toolbar, the icons, and the sizes.
    /// </summary>
    internal static partial class ToolbarHelper
    {
        #region Fields

        /// <summary>The thickness of a toolbar.</summary>
        private const double ToolbarThickness = 56;

        /// <summary>The thickness of a vertical toolbar that holds a slider and its label.</summary>
        private const double VerticalSliderToolbarThickness = 80;

        /// <summary>The item names of each built-in toolbar, in order.</summary>
        private static readonly Dictionary<string, string[]> ToolbarNames = new Dictionary<string, string[]>
        {
            ["Undo"] = new[] { "Browse", "Undo", "Redo" },
            ["Zoom"] = new[] { "ZoomOut", "ZoomIn" },
            ["Save"] = new[] { "Reset", "SaveEdit", "Save" },
            ["Footer"] = new[] { "Crop", "Shape", "Text", "Pen", "Effects" },
            ["Transform"] = new[] { "Rotate", "FlipHorizontal", "FlipVertical" },
            ["Crop"] = new[] { "custom", "original", "square", "circle", "ellipse", "3:1", "3:2", "4:3", "5:4", "7:5", "16:9" },
            ["Shape"] = new[] { "Rectangle", "Circle", "Line", "Arrow", "DoubleArrow", "Dotted", "DottedArrow", "DottedDoubleArrow", "Polygon", "Polyline" },
            ["ShapeProperty"] = new[] { "ShapeStrokeThickness", "ShapeStrokeColor" },
            ["ShapeStrokeColor"] = new[] { "ShapeFill", "ShapeStroke", "Separator", "Separator", "ShapeStrokeOpacity" },
            ["Pen"] = new[] { "PenStrokeThickness", "PenStrokeColor" },
            ["PenStrokeColor"] = new[] { "Separator", "PenStrokeOpacity" },
            ["Text"] = new[] { "AddText", "FontFamily", "TextColor", "TextBackground", "FontAttributes", "TextAlignment", "Separator", "Delete" },
            ["FontFamily"] = new[] { "DefaultText", "Handlee", "PinyonScript", "KaushanScript", "Boogaloo" },
            ["TextColor"] = new[] { "Separator", "TextColorOpacity" },
            ["TextBackground"] = new[] { "Separator", "TextBackgroundOpacity" },
            ["FontAttributes"] = new[] { "Bold", "Italic" },
            ["TextAlignment"] = new[] { "Start", "Center", "End" },
            ["Effects"] = new[] { "Back", "Separator", "Brightness", "Contrast", "Hue", "Saturation", "Exposure", "Opacity", "Blur", "Sharpen" },
        };

        /// <summary>The icons, as path data on a 24 by 24 grid, drawn as strokes.</summary>
        private static readonly Dictionary<string, string> IconPaths = new Dictionary<string, string>
        {
            ["Browse"] = "M3 6 L9 6 L11 8 L21 8 L21 19 L3 19 Z",
            ["Undo"] = "M9 5 L4 10 L9 15 M4 10 L15 10 C22 10 22 19 15 19 L9 19",
            ["Redo"] = "M15 5 L20 10 L15 15 M20 10 L9 10 C2 10 2 19 9 19 L15 19",
            ["ZoomOut"] = "M10 3 A7 7 0 1 1 9.99 3 M7 10 L13 10 M15 15 L21 21",
            ["ZoomIn"] = "M10 3 A7 7 0 1 1 9.99 3 M7 10 L13 10 M10 7 L10 13 M15 15 L21 21",
            ["Reset"] = "M4 12 A8 8 0 1 0 7 5.5 M4 4 L4 9 L9 9",
            ["SaveEdit"] = "M4 12 L10 18 L20 6",
            ["Save"] = "M12 3 L12 15 M7 10 L12 15 L17 10 M4 17 L4 21 L20 21 L20 17",
            ["Crop"] = "M6 2 L6 18 L22 18 M2 6 L18 6 L18 22",
            ["Shape"] = "M3 3 L12 3 L12 12 L3 12 Z M17 13 A4.5 4.5 0 1 1 16.99 13",
            ["Text"] = "M5 5 L19 5 M12 5 L12 20 M9 20 L15 20",
            ["Pen"] = "M4 20 L5 15 L16 4 L20 8 L9 19 Z M14 6 L18 10",
            ["Effects"] = "M12 2 L14 9 L21 12 L14 15 L12 22 L10 15 L3 12 L10 9 Z",
            ["Rotate"] = "M20 12 A8 8 0 1 1 17 5.5 M20 4 L20 9 L15 9",
            ["FlipHorizontal"] = "M12 2 L12 22 M9 5 L3 19 L9 19 Z M15 5 L21 19 L15 19 Z",
            ["FlipVertical"] = "M2 12 L22 12 M5 9 L19 3 L19 9 Z M5 15 L19 21 L19 15 Z",
            ["Rectangle"] = "M3 5 L21 5 L21 19 L3 19 Z",
            ["Circle"] = "M12 3 A9 9 0 1 1 11.99 3",
            ["Line"] = "M4 20 L20 4",
            ["Arrow"] = "M4 20 L20 4 M12 4 L20 4 L20 12",
            ["DoubleArrow"] = "M4 20 L20 4 M12 4 L20 4 L20 12 M4 12 L4 20 L12 20",
            ["Dotted"] = "M4 20 L6 18 M9 15 L11 13 M14 10 L16 8 M18 6 L20 4",
            ["DottedArrow"] = "M4 20 L6 18 M9 15 L11 13 M14 10 L16 8 M12 4 L20 4 L20 12",
            ["DottedDoubleArrow"] = "M9 15 L11 13 M14 10 L16 8 M12 4 L20 4 L20 12 M4 12 L4 20 L12 20",
            ["Polygon"] = "M12 3 L21 10 L17 21 L7 21 L3 10 Z",
            ["Polyline"] = "M3 18 L8 8 L13 15 L17 6 L21 12",
            ["ShapeStrokeThickness"] = "M4 6 L20 6 M4 12 L20 12 M4 18 L20 18",
            ["PenStrokeThickness"] = "M4 6 L20 6 M4 12 L20 12 M4 18 L20 18",
            ["ShapeStrokeColor"] = "M12 3 C6 10 6 21 12 21 C18 21 18 10 12 3 Z",
            ["PenStrokeColor"] = "M12 3 C6 10 6 21 12 21 C18 21 18 10 12 3 Z",
            ["ShapeFill"] = "M5 5 L19 5 L19 19 L5 19 Z",
            ["ShapeStroke"] = "M5 5 L19 5 L19 19 L5 19 Z",
            ["AddText"] = "M3 6 L13 6 M8 6 L8 19 M17 9 L17 17 M13 13 L21 13",
            ["FontFamily"] = "M4 20 L10 4 L16 20 M6 14 L14 14 M17 20 L20 12 L23 20",
            ["TextColor"] = "M5 17 L12 3 L19 17 M8 11 L16 11",
            ["TextBackground"] = "M3 3 L21 3 L21 21 L3 21 Z M8 16 L12 7 L16 16 M9.5 13 L14.5 13",
            ["FontAttributes"] = "M7 4 L13 4 C18 4 18 11 13 11 L7 11 Z M7 11 L14 11 C19 11 19 20 14 20 L7 20 Z",
            ["TextAlignment"] = "M4 5 L20 5 M7 10 L17 10 M4 15 L20 15 M7 20 L17 20",
            ["Delete"] = "M4 6 L20 6 M9 6 L9 3 L15 3 L15 6 M6 6 L7 21 L17 21 L18 6",
            ["DefaultText"] = "M5 20 L12 4 L19 20 M8 14 L16 14",
            ["Handlee"] = "M5 20 C8 12 10 4 12 4 C14 4 16 12 19 20 M8 14 L16 13",
            ["PinyonScript"] = "M4 20 C10 18 12 4 14 4 C16 4 15 14 20 20 M7 13 C10 12 14 12 17 13",
            ["KaushanScript"] = "M5 21 L11 3 L13 3 L19 21 M8 14 L16 14",
            ["Boogaloo"] = "M6 20 L10 4 L14 4 L18 20 M8 14 L16 14",
            ["Bold"] = "M7 4 L13 4 C18 4 18 11 13 11 L7 11 Z M7 11 L14 11 C19 11 19 20 14 20 L7 20 Z",
            ["Italic"] = "M10 4 L18 4 M6 20 L14 20 M14 4 L10 20",
            ["Start"] = "M4 5 L20 5 M4 10 L14 10 M4 15 L20 15 M4 20 L14 20",
            ["Center"] = "M4 5 L20 5 M7 10 L17 10 M4 15 L20 15 M7 20 L17 20",
            ["End"] = "M4 5 L20 5 M10 10 L20 10 M4 15 L20 15 M10 20 L20 20",
            ["Back"] = "M20 12 L4 12 M10 6 L4 12 L10 18",
            ["Brightness"] = "M12 8 A4 4 0 1 1 11.99 8 M12 2 L12 4 M12 20 L12 22 M2 12 L4 12 M20 12 L22 12 M5 5 L6.5 6.5 M17.5 17.5 L19 19 M5 19 L6.5 17.5 M17.5 6.5 L19 5",
            ["Contrast"] = "M12 3 A9 9 0 1 1 11.99 3 M12 3 L12 21",
            ["Hue"] = "M12 3 A9 9 0 1 1 11.99 3 M12 12 L12 3 M12 12 L20 16 M12 12 L4 16",
            ["Saturation"] = "M12 3 C6 10 6 21 12 21 C18 21 18 10 12 3 Z M9 15 L15 15",
            ["Exposure"] = "M3 3 L21 3 L21 21 L3 21 Z M5 19 L19 5 M6 8 L10 8 M8 6 L8 10 M14 16 L18 16",
            ["Opacity"] = "M12 3 A9 9 0 1 1 11.99 3 M7 7 L17 17 M5 12 L12 19 M12 5 L19 12",
            ["Blur"] = "M12 3 C6 10 6 21 12 21 C18 21 18 10 12 3 Z M9 12 L10 12 M14 12 L15 12 M9 16 L10 16 M14 16 L15 16",
            ["Sharpen"] = "M12 2 L21 20 L3 20 Z M12 8 L12 20",
        };

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets the item names of a built-in toolbar; null for an unknown name.
        /// </summary>
        /// <param name="toolbarName">The name of the toolbar.</param>
        /// <returns>The item names, in order.</returns>
        internal static List<string>? GetToolbarNameList(string toolbarName)
        {
            // Each call gets a new list, so callers may change it without touching the table.
            // Names repeat (a toolbar can hold "Separator" twice), so a name is no unique id.
            // Several item names, such as "Crop" in "Footer", also key a toolbar of their own. The
            // lookup is case-sensitive.
            return ToolbarNames.TryGetValue(toolbarName, out string[]? names) ? names.ToList() : null;
        }

        /// <summary>
        /// Gets the thickness of a toolbar (its height, or the width of a vertical one), with the spacing after it.
        /// </summary>
        /// <param name="toolbar">The toolbar; a missing one takes no room.</param>
        /// <param name="isHorizontal">Whether the toolbar lays its items out in a row.</param>
        /// <param name="isSliderToolbar">Whether the toolbar holds a slider and its label.</param>
        /// <param name="rowColumnSpacing">The spacing after the toolbar.</param>
        /// <returns>The thickness.</returns>
        internal static double GetToolbarSize(ImageEditorToolbar? toolbar, bool isHorizontal = true, bool isSliderToolbar = false, double rowColumnSpacing = 0)
        {
            // A missing toolbar takes no room, and the spacing is added only for a present one.
            if (toolbar is null)
            {
                return 0;
            }

            // Only a vertical slider toolbar uses the wider thickness; a horizontal one stays at
            // the plain value. With spacing 8, a vertical slider toolbar gives 88 and any other
            // toolbar 64.
            return (isSliderToolbar && !isHorizontal ? VerticalSliderToolbarThickness : ToolbarThickness) + rowColumnSpacing;
        }

        /// <summary>
        /// Gets the icon of an item as path data; empty for an item without an icon.
        /// </summary>
        /// <param name="itemName">The item name.</param>
        /// <returns>The path data.</returns>
        internal static string GetPathData(string itemName)
        {
            // Names without an entry, such as "Separator", the crop ratios or the opacity items,
            // get no path data, so callers must cope with an item that has no icon. The lookup is
            // case-sensitive.
            return IconPaths.TryGetValue(itemName, out string? path) ? path : string.Empty;
        }

        /// <summary>
        /// Gets the width of a separator.
        /// </summary>
        /// <returns>The width.</returns>
        internal static double GetSeparatorWidth()
        {
            return 1;
        }

        /// <summary>
        /// Gets the height of a separator beside icons of a height.
        /// </summary>
        /// <param name="iconHeight">The icon height.</param>
        /// <returns>The height.</returns>
        internal static double GetSeparatorHeight(double iconHeight)
        {
            // The separator is 60% of the icon height: 24 gives 14.4.
            return iconHeight * 0.6;
        }

        /// <summary>
        /// Gets the length of a slider item.
        /// </summary>
        /// <returns>The length.</returns>
        internal static double GetSliderWidth()
        {
            return 240;
        }

        /// <summary>
        /// Shows the selection of a tapped item, and takes it from the item tapped before in its toolbar.
        /// </summary>
        /// <param name="tappedItem">The tapped item.</param>
        /// <param name="previousItem">The item tapped before in the same toolbar.</param>
        /// <param name="clearPrevious">Whether the item tapped before loses its selection.</param>
        /// <param name="applySelection">Whether the tapped item is shown selected.</param>
        internal static void SetIconSelection(SfToolbarItem tappedItem, SfToolbarItem? previousItem, bool clearPrevious, bool applySelection)
        {
            // The earlier item is cleared only when it differs from the tapped one, so a repeat
            // tap is governed by applySelection alone.
            if (clearPrevious && previousItem != null && previousItem != tappedItem && previousItem.View is IconToolBarItem previousIcon)
            {
                previousIcon.IsSelected = false;
            }

            // Only IconToolBarItem views carry a selection; taps on other views change nothing.
            if (tappedItem.View is IconToolBarItem icon)
            {
                icon.IsSelected = applySelection;
            }
        }

        /// <summary>
        /// Gets the shape of a shape item.
        /// </summary>
        /// <param name="name">The item name.</param>
        /// <returns>The shape.</returns>
        internal static AnnotationShape GetAnnotationShape(string name)
        {
            // The parse is case-sensitive, and a name that fails to parse falls back to Rectangle.
            // A numeric string parses to that underlying value even when no member has it.
            return Enum.TryParse(name, out AnnotationShape shape) ? shape : AnnotationShape.Rectangle;
        }

        #endregion
    }
}
