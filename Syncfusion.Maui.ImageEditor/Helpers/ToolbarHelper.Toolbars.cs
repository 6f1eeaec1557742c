/*
 * Builds the image editor's default toolbars, lays them out around the image, and supplies the
 * drawing, text and enum lookups their items use. InitializeToolbarItems creates a header and a
 * footer toolbar, filling them with items by name through AddItemsToToolbar, and the footer items
 * receive nested sub toolbars from the Create*Toolbar methods. SetToolbarEnumItems and
 * CreateColorPalettes then adjust those trees from the toolbar settings. For layout, GetImageSize
 * shrinks the available area by each toolbar's size, and ArrangeToolbar places toolbars one after
 * another, carrying running X and Y offsets between calls through its ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Toolbar;
using Microsoft.Maui.Layouts;
using Paint = Microsoft.Maui.Graphics.Paint;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a helper class for Image Editor Toolbar
    /// </summary>
    static partial class ToolbarHelper
    {
        /// <summary>
        /// Represents a method that chnage the toolbar item icon state.
        /// </summary>
        /// <param name="item">Represents a toolbar item instance.</param>
        /// <param name="enable">Represents a value to enable the toolbar item.</param>
        internal static void ChangeToolbarIconState(SfToolbarItem item, bool enable, ImageEditorToolbarSettings settings)
        {
            // A null item or an item without a view returns at once, leaving the state unchanged.
            if (item == null || item.View == null)
            {
                return;
            }

            // Both the view and the item are switched, so the hosted view stops taking input and
            // the item itself reports the same state.
            item.View.IsEnabled = enable;
            item.IsEnabled = enable;
            // The icon is recolored only when the view is an IconToolBarItem. Any other view type
            // changes its enabled state but keeps its color.
            var color = enable ? settings.IconColor : settings.DisabledColor;
            var iconToolbarItem = item.View as IconToolBarItem;
            if (iconToolbarItem != null)
            {
                iconToolbarItem.IconColor = color;
            }
        }

        /// <summary>
        /// Draw the toolbar item selection view.
        /// </summary>
        internal static void DrawSelection(ICanvas canvas, RectF dirtyRect, bool isSquare,
            Color iconSelectionColor)
        {
            // SaveState and RestoreState bracket the fill, so the selection color does not stay on
            // the shared canvas for whatever is drawn after it.
            canvas.SaveState();
            // A square item gets fixed 4-unit corners. Otherwise the radius is the rect's center
            // X. For a rect at x 0 that is half the width, so a 40-wide rect gets radius 20 and is
            // drawn as a circle or pill.
            var cornerRadius = isSquare ? 4f : (float)dirtyRect.Center.X;
            canvas.FillColor = iconSelectionColor;
            canvas.FillRoundedRectangle(dirtyRect, cornerRadius);
            canvas.RestoreState();
        }

        /// <summary>
        /// Maps an effect item's name to its ImageEffect value. Names must match the case labels
        /// exactly, including case. Any other string, such as "Back", yields ImageEffect.None.
        /// </summary>
        internal static ImageEffect GetEffect(string name)
        {
            switch (name)
            {
                case "Blur":
                    return ImageEffect.Blur;
                case "Contrast":
                    return ImageEffect.Contrast;
                case "Sharpen":
                    return ImageEffect.Sharpen;
                case "Brightness":
                    return ImageEffect.Brightness;
                case "Saturation":
                    return ImageEffect.Saturation;
                case "Hue":
                    return ImageEffect.Hue;
                case "Opacity":
                    return ImageEffect.Opacity;
                case "Exposure":
                    return ImageEffect.Exposure;
                default:
                    return ImageEffect.None;
            }
        }

        /// <summary>
        /// Draw the toolbar item hover view.
        /// </summary>
        internal static void DrawHover(ICanvas canvas, RectF dirtyRect, bool isSquare, Color hoverColor)
        {
            // Same shape rule as DrawSelection, filled with the hover color. The saved state keeps
            // the fill color from leaking to later drawing.
            canvas.SaveState();
            canvas.FillColor = hoverColor;
            var cornerRadius = isSquare ? 4f : (float)dirtyRect.Center.X;
            canvas.FillRoundedRectangle(dirtyRect, cornerRadius);
            canvas.RestoreState();
        }

        /// <summary>
        /// Draws a 2-unit focus ring and then a hover fill inside it. The rect is a struct copy, so
        /// shrinking it here does not change the caller's rect.
        /// </summary>
        internal static void DrawKeyboardFocus(ICanvas canvas, RectF dirtyRect, bool isSquare, Color hoverColor, Color selectionColor)
        {
            canvas.SaveState();
            var strokeThickness = 2.0f;
            // The ring is stroked on the rect's edge, so half the stroke falls outside. For a 40
            // by 40 rect this gives a 38 by 38 rect at (1, 1), whose outer stroke edge lands on 0
            // and 40. X and Y are set absolutely, not offset from the incoming position.
            dirtyRect.Width = dirtyRect.Width - strokeThickness;
            dirtyRect.Height = dirtyRect.Height - strokeThickness;
            dirtyRect.X = strokeThickness / 2;
            dirtyRect.Y = strokeThickness / 2;
            canvas.StrokeSize = strokeThickness;
            canvas.StrokeColor = selectionColor;
            canvas.Antialias = true;
            // The ring always uses 4-unit corners, whatever isSquare is.
            canvas.DrawRoundedRectangle(dirtyRect, 4f);

            canvas.FillColor = hoverColor;
            // The fill shrinks by another stroke width, so it sits inside the ring. Continuing the
            // 40 by 40 example, it becomes 36 by 36 at (2, 2).
            dirtyRect.Width = dirtyRect.Width - strokeThickness;
            dirtyRect.Height = dirtyRect.Height - strokeThickness;
            dirtyRect.X = dirtyRect.X + strokeThickness / 2;
            dirtyRect.Y = dirtyRect.Y + strokeThickness / 2;
            // For a round item the radius is the shrunken rect's center X. In the example that is
            // 2 + 36 / 2 = 20, which is half the original width.
            var cornerRadius = isSquare ? 4f : (float)dirtyRect.Center.X;

            canvas.FillRoundedRectangle(dirtyRect, cornerRadius);
            canvas.RestoreState();
        }

        /// <summary>
        /// Get tooltip text by name.
        /// </summary>
        /// <param name="name">Represents tooltip name</param>
        internal static string GetTooltipText(string name)
        {
            // Each item name maps to a resource key, and several names share one key. For example,
            // the four opacity items all show "Opacity", and the pen and shape stroke-thickness
            // items both show "Stroke thickness".
            switch (name)
            {
                case "Browse":
                    return SfImageEditorResources.GetLocalizedString("Browse");
                case "Undo":
                    return SfImageEditorResources.GetLocalizedString("Undo");
                case "Redo":
                    return SfImageEditorResources.GetLocalizedString("Redo");
                case "ZoomIn":
                    return SfImageEditorResources.GetLocalizedString("Zoom in");
                case "ZoomOut":
                    return SfImageEditorResources.GetLocalizedString("Zoom out");
                case "Reset":
                    return SfImageEditorResources.GetLocalizedString("Reset");
                case "Save":
                    return SfImageEditorResources.GetLocalizedString("Save");
                case "SaveEdit":
                    return SfImageEditorResources.GetLocalizedString("Save edit");
                case "Crop":
                    return SfImageEditorResources.GetLocalizedString("Crop");
                case "Shape":
                    return SfImageEditorResources.GetLocalizedString("Shape");
                case "Text":
                    return SfImageEditorResources.GetLocalizedString("Text");
                case "Pen":
                    return SfImageEditorResources.GetLocalizedString("Pen");
                case "Effects":
                    return SfImageEditorResources.GetLocalizedString("Effects");
                case "Back":
                    return SfImageEditorResources.GetLocalizedString("Back");
                case "Blur":
                    return SfImageEditorResources.GetLocalizedString("Blur");
                case "Contrast":
                    return SfImageEditorResources.GetLocalizedString("Contrast");
                case "Sharpen":
                    return SfImageEditorResources.GetLocalizedString("Sharpen");
                case "Brightness":
                    return SfImageEditorResources.GetLocalizedString("Brightness");
                case "Saturation":
                    return SfImageEditorResources.GetLocalizedString("Saturation");
                case "Hue":
                    return SfImageEditorResources.GetLocalizedString("Hue");
                case "Opacity":
                case "ShapeStrokeOpacity":
                case "PenStrokeOpacity":
                case "TextColorOpacity":
                case "TextBackgroundOpacity":
                    return SfImageEditorResources.GetLocalizedString("Opacity");
                case "Exposure":
                    return SfImageEditorResources.GetLocalizedString("Exposure");
                case "Rotate":
                    return SfImageEditorResources.GetLocalizedString("Rotate");
                case "FlipHorizontal":
                    return SfImageEditorResources.GetLocalizedString("Flip horizontal");
                case "FlipVertical":
                    return SfImageEditorResources.GetLocalizedString("Flip vertical");
                case "PenStrokeThickness":
                case "ShapeStrokeThickness":
                    return SfImageEditorResources.GetLocalizedString("Stroke thickness");
                case "ShapeStrokeColor":
                case "PenStrokeColor":
                    return SfImageEditorResources.GetLocalizedString("Color");
                case "Delete":
                    return SfImageEditorResources.GetLocalizedString("Delete");
                case "ShapeFill":
                    return SfImageEditorResources.GetLocalizedString("Fill");
                case "ShapeStroke":
                    return SfImageEditorResources.GetLocalizedString("Stroke");
                case "FontFamily":
                    return SfImageEditorResources.GetLocalizedString("Font family");
                case "FontSize":
                    return SfImageEditorResources.GetLocalizedString("Font size");
                case "TextColor":
                    return SfImageEditorResources.GetLocalizedString("Text color");
                case "TextAlignment":
                    return SfImageEditorResources.GetLocalizedString("Text alignment");
                case "FontAttributes":
                    return SfImageEditorResources.GetLocalizedString("Font attributes");
                case "AddText":
                    return SfImageEditorResources.GetLocalizedString("Add text");
                case "TextBackground":
                    return SfImageEditorResources.GetLocalizedString("Background");
            }

            // A name without a case returns an empty string, not null.
            return string.Empty;
        }

        /// <summary>
        /// Covers the tooltip names plus display labels for crop ratios, crop shapes, annotation
        /// shapes, font families, font attributes, alignments and accessibility phrases. Unknown
        /// names return an empty string. "TextBackgroundOpacity" has no case here, so it also
        /// returns empty, while GetTooltipText maps it to "Opacity".
        /// </summary>
        internal static string GetLocalizedText(string name)
        {
            switch (name)
            {
                case "Browse":
                    return SfImageEditorResources.GetLocalizedString("Browse");
                case "Undo":
                    return SfImageEditorResources.GetLocalizedString("Undo");
                case "Redo":
                    return SfImageEditorResources.GetLocalizedString("Redo");
                case "ZoomIn":
                    return SfImageEditorResources.GetLocalizedString("Zoom in");
                case "ZoomOut":
                    return SfImageEditorResources.GetLocalizedString("Zoom out");
                case "Reset":
                    return SfImageEditorResources.GetLocalizedString("Reset");
                case "Save":
                    return SfImageEditorResources.GetLocalizedString("Save");
                case "SaveEdit":
                    return SfImageEditorResources.GetLocalizedString("Save edit");
                case "Crop":
                    return SfImageEditorResources.GetLocalizedString("Crop");
                case "Shape":
                    return SfImageEditorResources.GetLocalizedString("Shape");
                case "Text":
                    return SfImageEditorResources.GetLocalizedString("Text");
                case "Pen":
                    return SfImageEditorResources.GetLocalizedString("Pen");
                case "Effects":
                    return SfImageEditorResources.GetLocalizedString("Effects");
                case "Back":
                    return SfImageEditorResources.GetLocalizedString("Back");
                case "Blur":
                    return SfImageEditorResources.GetLocalizedString("Blur");
                case "Contrast":
                    return SfImageEditorResources.GetLocalizedString("Contrast");
                case "Sharpen":
                    return SfImageEditorResources.GetLocalizedString("Sharpen");
                case "Brightness":
                    return SfImageEditorResources.GetLocalizedString("Brightness");
                case "Saturation":
                    return SfImageEditorResources.GetLocalizedString("Saturation");
                case "Hue":
                    return SfImageEditorResources.GetLocalizedString("Hue");
                case "Opacity":
                case "ShapeStrokeOpacity":
                case "PenStrokeOpacity":
                case "TextColorOpacity":
                    return SfImageEditorResources.GetLocalizedString("Opacity");
                case "Exposure":
                    return SfImageEditorResources.GetLocalizedString("Exposure");
                case "Rotate":
                    return SfImageEditorResources.GetLocalizedString("Rotate");
                case "FlipHorizontal":
                    return SfImageEditorResources.GetLocalizedString("Flip horizontal");
                case "FlipVertical":
                    return SfImageEditorResources.GetLocalizedString("Flip vertical");
                case "PenStrokeThickness":
                case "ShapeStrokeThickness":
                    return SfImageEditorResources.GetLocalizedString("Stroke thickness");
                case "ShapeStrokeColor":
                case "PenStrokeColor":
                    return SfImageEditorResources.GetLocalizedString("Color");
                case "Delete":
                    return SfImageEditorResources.GetLocalizedString("Delete");
                case "ShapeFill":
                    return SfImageEditorResources.GetLocalizedString("Fill");
                case "ShapeStroke":
                // A plain "Stroke" name resolves to the same key as "ShapeStroke".
                case "Stroke":
                    return SfImageEditorResources.GetLocalizedString("Stroke");
                case "FontFamily":
                    return SfImageEditorResources.GetLocalizedString("Font family");
                case "FontSize":
                    return SfImageEditorResources.GetLocalizedString("Font size");
                case "TextColor":
                    return SfImageEditorResources.GetLocalizedString("Text color");
                case "TextAlignment":
                    return SfImageEditorResources.GetLocalizedString("Text alignment");
                case "FontAttributes":
                    return SfImageEditorResources.GetLocalizedString("Font attributes");
                case "AddText":
                    return SfImageEditorResources.GetLocalizedString("Add text");
                case "Button":
                    return SfImageEditorResources.GetLocalizedString("Button");
                case "Label":
                    return SfImageEditorResources.GetLocalizedString("Label");
                // The ratio labels pass through the resource lookup like every other name, so a
                // resource entry can replace them.
                case "3:1":
                    return SfImageEditorResources.GetLocalizedString("3:1");
                case "3:2":
                    return SfImageEditorResources.GetLocalizedString("3:2");
                case "4:3":
                    return SfImageEditorResources.GetLocalizedString("4:3");
                case "5:4":
                    return SfImageEditorResources.GetLocalizedString("5:4");
                case "7:5":
                    return SfImageEditorResources.GetLocalizedString("7:5");
                case "16:9":
                    return SfImageEditorResources.GetLocalizedString("16:9");
                case "custom":
                    return SfImageEditorResources.GetLocalizedString("custom");
                case "original":
                    return SfImageEditorResources.GetLocalizedString("original");
                case "circle":
                    return SfImageEditorResources.GetLocalizedString("circle");
                case "ellipse":
                    return SfImageEditorResources.GetLocalizedString("ellipse");
                case "square":
                    return SfImageEditorResources.GetLocalizedString("square");
                case "Rectangle":
                    return SfImageEditorResources.GetLocalizedString("Rectangle");
                case "Circle":
                    return SfImageEditorResources.GetLocalizedString("Circle");
                case "Line":
                    return SfImageEditorResources.GetLocalizedString("Line");
                case "Arrow":
                    return SfImageEditorResources.GetLocalizedString("Arrow");
                case "DoubleArrow":
                    return SfImageEditorResources.GetLocalizedString("DoubleArrow");
                case "Dotted":
                    return SfImageEditorResources.GetLocalizedString("Dotted");
                case "DottedArrow":
                    return SfImageEditorResources.GetLocalizedString("DottedArrow");
                case "DottedDoubleArrow":
                    return SfImageEditorResources.GetLocalizedString("DottedDoubleArrow");
                case "Double tab to activate":
                    return SfImageEditorResources.GetLocalizedString("Double tab to activate");
                case "Boogaloo":
                    return SfImageEditorResources.GetLocalizedString("Boogaloo");
                case "Handlee":
                    return SfImageEditorResources.GetLocalizedString("Handlee");
                case "DefaultText":
                    return SfImageEditorResources.GetLocalizedString("DefaultText");
                case "KaushanScript":
                    return SfImageEditorResources.GetLocalizedString("KaushanScript");
                case "PinyonScript":
                    return SfImageEditorResources.GetLocalizedString("PinyonScript");
                case "Bold":
                    return SfImageEditorResources.GetLocalizedString("Bold");
                case "Italic":
                    return SfImageEditorResources.GetLocalizedString("Italic");
                case "Start":
                    return SfImageEditorResources.GetLocalizedString("Start");
                case "Center":
                    return SfImageEditorResources.GetLocalizedString("Center");
                case "End":
                    return SfImageEditorResources.GetLocalizedString("End");
                case "TextBackground":
                    return SfImageEditorResources.GetLocalizedString("Background");
                case "Polygon":
                    return SfImageEditorResources.GetLocalizedString("Polygon");
                case "Polyline":
                    return SfImageEditorResources.GetLocalizedString("Polyline");
            }

            return string.Empty;
        }

        /// <summary>
        /// Represents a method to convert Brush to Color for MAUI platform
        /// </summary>
        internal static Microsoft.Maui.Graphics.Color ToColor(this Microsoft.Maui.Controls.Brush brush)
        {
            // The Brush is converted to a Paint, and that Paint's own ToColor gives the single
            // color that represents the brush.
            var paint = (Paint)brush;
            return paint.ToColor();
        }

        /// <summary>
        /// Represents a method to add the toolbar items with subtoolbars.
        /// </summary>
        /// <param name="toolbarName">Represents the toolbar name to be added</param>
        /// <param name="items">Represents the toolbar items collection</param>
        internal static void AddItemsToToolbar(string toolbarName, System.Collections.IList items, bool showTooltip = true)
        {
            // GetToolbarNameList supplies the item names for the named group. When it returns
            // null, nothing is added and the list stays as it was.
            var currentToolbars = GetToolbarNameList(toolbarName);

            if (currentToolbars == null)
            {
                return;
            }

            // items is a non-generic IList, so the method can fill both
            // List<ImageEditorToolbarItem> and List<IImageEditorToolbarItem>, as the toolbar
            // builders below do.
            foreach (var toolbarItem in currentToolbars)
            {
                var toolbarTool = new ImageEditorToolbarItem() { Name = toolbarItem, ShowTooltip = showTooltip };
                // These items are created disabled, so the bar starts with them greyed out.
                if (toolbarItem == "Undo" ||
                    toolbarItem == "Redo" ||
                    toolbarItem == "Reset" ||
                    toolbarItem == "Separator" ||
                    toolbarItem == "ZoomOut")
                {
                    toolbarTool.IsEnabled = false;
                }

                // A separator never shows a tooltip, whatever showTooltip was passed.
                if (toolbarItem == "Separator")
                {
                    toolbarTool.ShowTooltip = false;
                }

                // The save-edit item is added to the collection but starts hidden.
                if (toolbarItem == "SaveEdit")
                {
                    toolbarTool.IsVisible = false;
                }

                // Crop ratio and crop shape items get their raw name as Text, for example "16:9".
                // GetLocalizedText also has cases for these same names.
                if (toolbarItem == "3:1" ||
                    toolbarItem == "3:2" ||
                    toolbarItem == "4:3" ||
                    toolbarItem == "5:4" ||
                    toolbarItem == "7:5" ||
                    toolbarItem == "16:9" ||
                    toolbarItem == "custom" ||
                    toolbarItem == "original" ||
                    toolbarItem == "circle" ||
                    toolbarItem == "ellipse" ||
                    toolbarItem == "square")
                {
                    toolbarTool.Text = toolbarItem;
                }

                // Items are added in the order GetToolbarNameList returns them, which becomes
                // their order in the bar.
                items.Add(toolbarTool);
            }
        }

        /// <summary>
        /// Each flag property is compared with the full set of its values. Only when the settings
        /// leave some value out is the matching toolbar looked up and its items' visibility
        /// updated, so the default of all values skips that work. A missing toolbar is ignored.
        /// </summary>
        internal static void SetToolbarEnumItems(ImageEditorToolbarSettings toolbarSettings, List<ImageEditorToolbar> toolbars)
        {
            // An exact match with all six crop types skips the update. Any other combination,
            // smaller or with extra bits, takes it.
            if (toolbarSettings.CropTypes != (ImageCropType.Free | ImageCropType.Original | ImageCropType.Square |
                ImageCropType.Ratio | ImageCropType.Circle | ImageCropType.Ellipse))
            {
                var cropToolbar = GetImageEditorToolbar(toolbars, "Crop");
                if (cropToolbar != null)
                {
                    SetCropToolbarItemVisbility(cropToolbar, toolbarSettings.CropTypes);
                }
            }

            // The same rule applies to all ten annotation shapes.
            if (toolbarSettings.Shapes != (AnnotationShape.Rectangle | AnnotationShape.Circle
                | AnnotationShape.Line | AnnotationShape.Arrow | AnnotationShape.DoubleArrow
                | AnnotationShape.Dotted | AnnotationShape.DottedArrow | AnnotationShape.DottedDoubleArrow
                | AnnotationShape.Polygon | AnnotationShape.Polyline))
            {
                var shapeToolbar = GetImageEditorToolbar(toolbars, "Shape");
                if (shapeToolbar != null)
                {
                    SetShapeToolbarItemVisbility(shapeToolbar, toolbarSettings.Shapes);
                }
            }

            // The same rule applies to all eight image effects.
            if (toolbarSettings.EffectTypes != (ImageEffect.Brightness |
                ImageEffect.Blur | ImageEffect.Saturation | ImageEffect.Hue | ImageEffect.Opacity |
                ImageEffect.Sharpen | ImageEffect.Exposure | ImageEffect.Contrast))
            {
                var effectToolbar = GetImageEditorToolbar(toolbars, "Effects");
                if (effectToolbar != null)
                {
                    SetEffectsToolbarItemVisbility(effectToolbar, toolbarSettings.EffectTypes);
                }
            }
        }

        /// <summary>
        /// Each call pairs a color item with the name of its opacity item. This builds palettes for
        /// shape stroke, pen stroke, text color and text background, in that order.
        /// </summary>
        internal static void CreateColorPalettes(ImageEditorToolbarSettings toolbarSettings, List<ImageEditorToolbar> toolbars)
        {
            CreateColorPaletteItems(toolbarSettings, toolbars, "ShapeStrokeColor", "ShapeStrokeOpacity");
            CreateColorPaletteItems(toolbarSettings, toolbars, "PenStrokeColor", "PenStrokeOpacity");
            CreateColorPaletteItems(toolbarSettings, toolbars, "TextColor", "TextColorOpacity");
            CreateColorPaletteItems(toolbarSettings, toolbars, "TextBackground", "TextBackgroundOpacity");
        }

        /// <summary>
        /// Returns the layout of the first toolbar, in list order, whose view implements
        /// IToolbarLayoutActions and contains an item with the given name. It returns null when
        /// none does, including when the list is empty.
        /// </summary>
        internal static IToolbarLayoutActions? GetToolbarLayout(List<ImageEditorToolbar> toolbars, string name)
        {
            IToolbarLayoutActions toolbarLayoutActions = default;
            foreach (var toolbar in toolbars)
            {
                // The assignment inside the condition keeps the cast result, so the same reference
                // that passed the ContainsToolbarItem check is returned.
                if (toolbar.ToolbarView != null && (toolbarLayoutActions = toolbar.ToolbarView as IToolbarLayoutActions) != null && toolbarLayoutActions.ContainsToolbarItem(name))
                {
                    return toolbarLayoutActions;
                }
            }

            return null;
        }

        /// <summary>
        /// Computes the rect left for the image after every laid-out toolbar takes its share.
        /// Toolbars without a view, or whose view does not implement IToolbarLayoutActions, are
        /// skipped.
        /// </summary>
        internal static Rect GetImageSize(List<ImageEditorToolbar> toolbars, double availableWidth, double availableHeight)
        {
            var imageX = 0d;
            var imageY = 0d;
            // The locals cross over. imageWidth starts from the available height and loses
            // horizontal toolbar sizes, while imageHeight starts from the available width and
            // loses vertical ones. The Rect below takes them back in swapped order.
            var imageWidth = availableHeight;
            var imageHeight = availableWidth;
            IToolbarLayoutActions toolbarLayoutActions = default;
            foreach (var toolbar in toolbars)
            {
                if (toolbar.ToolbarView == null || (toolbarLayoutActions = toolbar.ToolbarView as IToolbarLayoutActions) == null)
                {
                    continue;
                }

                var toolbarViewSize = toolbarLayoutActions.GetToolbarSize();

                // Only Start toolbars move the image origin: vertical ones push it right,
                // horizontal ones push it down. End toolbars only reduce the size.
                if (toolbar.Position == ToolbarPosition.Start)
                {
                    if (toolbar.Orientation == ToolbarOrientation.Vertical)
                    {
                        imageX = imageX + toolbarViewSize;
                    }
                    else
                    {
                        imageY = imageY + toolbarViewSize;
                    }
                }

                // Every toolbar, Start or End, reduces one dimension by its size.
                if (toolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    imageWidth = imageWidth - toolbarViewSize;
                }
                else
                {
                    imageHeight = imageHeight - toolbarViewSize;
                }
            }

            // Clamping keeps the size from going negative when the toolbars are larger than the
            // available area.
            imageHeight = Math.Max(0, imageHeight);
            imageWidth = Math.Max(0, imageWidth);

            // Example: available 400 by 800 with a horizontal Start header of size 50 and a
            // horizontal End footer of size 60. imageY becomes 50, imageWidth becomes 800 - 50 -
            // 60 = 690 and imageHeight stays 400, giving Rect(0, 50, 400, 690).
            return new Rect(imageX, imageY, imageHeight, imageWidth);
        }

        /// <summary>
        /// Places one toolbar and advances the shared offsets for the next one. Callers must
        /// arrange toolbars in sequence, passing the same positionX and positionY each time along
        /// with the image rect from GetImageSize. previousToolbarLayout may be null for the first
        /// toolbar, which the conditional below handles.
        /// </summary>
        internal static void ArrangeToolbar(Microsoft.Maui.IView toolbar, double width, double height, ref double positionX, ref double positionY, Rect imageRect, IToolbarLayoutActions toolbarLayout, IToolbarLayoutActions previousToolbarLayout)
        {
            var toolbarRect = toolbarLayout.GetImageEditorToolbar();
            var toolbarViewSize = toolbarLayout.GetToolbarSize();
            var previousToolbarRect = previousToolbarLayout != null ? previousToolbarLayout.GetImageEditorToolbar() : null;
            // DesiredSize is read, so the toolbar must already have been measured before this
            // call.
            var toolbarSize = toolbar.DesiredSize;

            double toolbarTop, toolbarLeft, toolbarHeight, toolbarWidth;

            // A Start toolbar sits at the current offsets and then moves the offset past itself.
            // That way a following toolbar starts after it rather than on top of it.
            if (toolbarRect.Position == ToolbarPosition.Start)
            {
                toolbarLeft = positionX;
                toolbarTop = positionY;
                if (toolbarRect.Orientation == ToolbarOrientation.Horizontal)
                {
                    positionY = positionY + toolbarViewSize;
                    // A horizontal Start toolbar stretches over the width not already taken by
                    // vertical Start toolbars on the left.
                    toolbarWidth = width - positionX;
                    toolbarHeight = toolbarSize.Height;
                }
                else
                {
                    positionX = positionX + toolbarViewSize;
                    toolbarWidth = toolbarSize.Width;
                    toolbarHeight = height - positionY;
                }
            }
            else
            {
                // An End toolbar is placed past the image, using the offsets left by the Start
                // toolbars.
                if (toolbarRect.Orientation == ToolbarOrientation.Horizontal)
                {
                    // When the previous toolbar was a vertical End toolbar, this horizontal End
                    // toolbar starts at x 0 instead of the current X offset.
                    if (previousToolbarRect != null && previousToolbarRect.Orientation != ToolbarOrientation.Horizontal
                        && previousToolbarRect.Position == ToolbarPosition.End)
                    {
                        toolbarLeft = 0;
                    }
                    else
                    {
                        toolbarLeft = positionX;
                    }

                    // The top is the image bottom, raised by any part of the desired height that
                    // exceeds the reserved size. Example: image height 690 and positionY 50. With
                    // desired height 60 and size 60, the top is 740. With desired height 100 and
                    // size 60, the top is 700, so the extra 40 reaches up over the image.
                    toolbarTop = (imageRect.Height + positionY) - (toolbarSize.Height - toolbarViewSize);
                    // The offset advances only after the top has been computed from its earlier
                    // value.
                    positionY = positionY + toolbarViewSize;
                    toolbarWidth = width - positionX;
                    toolbarHeight = toolbarSize.Height;
                }
                else
                {
                    // Mirrors the horizontal case. After a horizontal End toolbar, a vertical End
                    // toolbar starts at y 0.
                    if (previousToolbarRect != null && previousToolbarRect.Orientation != ToolbarOrientation.Vertical
                        && previousToolbarRect.Position == ToolbarPosition.End)
                    {
                        toolbarTop = 0;
                    }
                    else
                    {
                        toolbarTop = positionY;
                    }

                    // The left edge is the image's right edge, moved left by any part of the
                    // desired width that exceeds the reserved size.
                    toolbarLeft = (imageRect.Width + positionX) - (toolbarSize.Width - toolbarViewSize);
                    positionX = positionX + toolbarViewSize;
                    toolbarWidth = toolbarSize.Width;
                    // The height runs from the current Y offset to the bottom of the area.
                    toolbarHeight = height - positionY;
                }
            }

            toolbar.Arrange(new Rect(toolbarLeft, toolbarTop, toolbarWidth, toolbarHeight));
        }

        /// <summary>
        /// Maps a group alignment to the toolbar control's alignment. Center and any other value
        /// both give Center.
        /// </summary>
        internal static ToolbarItemAlignment GetToolbarAlignment(ToolbarGroupItemAlignment alignment)
        {
            return alignment switch
            {
                ToolbarGroupItemAlignment.Start => ToolbarItemAlignment.Start,
                ToolbarGroupItemAlignment.End => ToolbarItemAlignment.End,
                _ => ToolbarItemAlignment.Center
            };
        }

        /// <summary>
        /// Converts the editor's orientation enum to the toolbar control's own enum. Values outside
        /// Horizontal and Vertical fall back to Horizontal.
        /// </summary>
        internal static Syncfusion.Maui.Toolbar.ToolbarOrientation GetToolbarItemsOrientation(ToolbarOrientation orientation)
        {
            return orientation switch
            {
                ToolbarOrientation.Horizontal => Syncfusion.Maui.Toolbar.ToolbarOrientation.Horizontal,
                ToolbarOrientation.Vertical => Syncfusion.Maui.Toolbar.ToolbarOrientation.Vertical,
                _ => Syncfusion.Maui.Toolbar.ToolbarOrientation.Horizontal,
            };
        }

        /// <summary>
        /// Only the five named crop shapes map to distinct types. Ratio names such as "4:3", and
        /// any other string, give ImageCropType.Free, the same as "custom".
        /// </summary>
        internal static ImageCropType GetCropType(string cropType)
        {
            return cropType switch
            {
                "custom" => ImageCropType.Free,
                "original" => ImageCropType.Original,
                "ellipse" => ImageCropType.Ellipse,
                "circle" => ImageCropType.Circle,
                "square" => ImageCropType.Square,
                _ => ImageCropType.Free,
            };
        }

        /// <summary>
        /// Each call builds new toolbar objects, header first and then footer, so callers do not
        /// share instances.
        /// </summary>
        internal static List<ImageEditorToolbar> InitializeToolbarItems()
        {
            return new List<ImageEditorToolbar>
            {
               CreateHeaderToolbar (),
               CreateFooterToolbar ()
            };
        }

        /// <summary>
        /// The header holds three groups, aligned start, center and end. Their items come from the
        /// "Undo", "Zoom" and "Save" name lists.
        /// </summary>
        internal static ImageEditorToolbar CreateHeaderToolbar()
        {
            var headerToolbar = new ImageEditorToolbar();
            var headerItems = new List<IImageEditorToolbarItem>();

            var toolbarGroupItem1 = new ImageEditorToolbarGroupItem();
            var headerToolbarStart = new List<ImageEditorToolbarItem>();
            // The tooltip argument is left at its default, so these items keep tooltips unless
            // they are separators.
            AddItemsToToolbar("Undo", headerToolbarStart);
            toolbarGroupItem1.Alignment = ToolbarGroupItemAlignment.Start;
            toolbarGroupItem1.Items = headerToolbarStart;

            var toolbarGroupItem2 = new ImageEditorToolbarGroupItem();
            var headerToolbarCenter = new List<ImageEditorToolbarItem>();
            AddItemsToToolbar("Zoom", headerToolbarCenter);
            toolbarGroupItem2.Alignment = ToolbarGroupItemAlignment.Center;
            toolbarGroupItem2.Items = headerToolbarCenter;

            var toolbarGroupItem3 = new ImageEditorToolbarGroupItem();
            var headerToolbarEnd = new List<ImageEditorToolbarItem>();
            AddItemsToToolbar("Save", headerToolbarEnd);
            toolbarGroupItem3.Alignment = ToolbarGroupItemAlignment.End;
            toolbarGroupItem3.Items = headerToolbarEnd;

            // The groups are added in start, center, end order.
            headerItems.Add(toolbarGroupItem1);
            headerItems.Add(toolbarGroupItem2);
            headerItems.Add(toolbarGroupItem3);

            headerToolbar.ToolbarItems = headerItems;
            headerToolbar.Position = ToolbarPosition.Start;
            headerToolbar.Name = "Header";

            return headerToolbar;
        }

        /// <summary>
        /// Builds the footer, positioned at the End, whose items come from the "Footer" name list.
        /// </summary>
        internal static ImageEditorToolbar CreateFooterToolbar()
        {
            var footerToolbar = new ImageEditorToolbar();
            var footerItems = new List<IImageEditorToolbarItem>();

            // The list is assigned before it is filled. The items added later by
            // CreateFooterSubToolbars land in this same list instance.
            footerToolbar.ToolbarItems = footerItems;
            footerToolbar.Position = ToolbarPosition.End;

            CreateFooterSubToolbars(footerItems);

            footerToolbar.Name = "Footer";
            return footerToolbar;
        }

        /// <summary>
        /// Each name becomes an item, and the five known names also get their nested sub toolbars.
        /// A null name list leaves the footer empty.
        /// </summary>
        internal static void CreateFooterSubToolbars(List<IImageEditorToolbarItem> footerItems)
        {
            var currentToolbars = GetToolbarNameList("Footer");

            if (currentToolbars == null)
            {
                return;
            }

            foreach (var toolbarItem in currentToolbars)
            {
                var toolbarTool = new ImageEditorToolbarItem { Name = toolbarItem };
                // The item is added before its sub toolbars are built. A name without a case stays
                // in the footer with no sub toolbars.
                footerItems.Add(toolbarTool);
                switch (toolbarItem)
                {
                    case "Crop":
                        CreateCropToolbar(toolbarTool);
                        break;
                    case "Shape":
                        CreateShapeToolbar(toolbarTool);
                        break;
                    case "Text":
                        CreateTextToolbar(toolbarTool);
                        break;
                    case "Pen":
                        CreatePenToolbar(toolbarTool);
                        break;
                    case "Effects":
                        CreateEffectsToolbar(toolbarTool);
                        break;
                }
            }
        }

        /// <summary>
        /// Gives the crop item two sub toolbars. The crop choices come first and are built without
        /// tooltips; the transform items follow.
        /// </summary>
        internal static void CreateCropToolbar(ImageEditorToolbarItem imageEditorToolbarItem)
        {
            var commonToolbar = new ImageEditorToolbar();
            var commonItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Transform", commonItems);
            commonToolbar.ToolbarItems = commonItems;

            var cropToolbar = new ImageEditorToolbar();
            var cropItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Crop", cropItems, false);
            cropToolbar.ToolbarItems = cropItems;

            var subToolbars = new List<ImageEditorToolbar>
            {
                cropToolbar,
                commonToolbar,
            };

            imageEditorToolbarItem.SubToolbars = subToolbars;
        }

        /// <summary>
        /// Builds a three-level tree: shape items, a property bar shared by all of them, and
        /// per-property bars for stroke thickness and stroke color, which in turn has its own
        /// opacity bar.
        /// </summary>
        internal static void CreateShapeToolbar(ImageEditorToolbarItem imageEditorToolbarItem)
        {
            var shapeToolbar = new ImageEditorToolbar();
            // SubToolbarOverlay is turned off on the shape item and on each nested property item
            // below.
            imageEditorToolbarItem.SubToolbarOverlay = false;
            var shapeItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Shape", shapeItems, false);
            shapeToolbar.ToolbarItems = shapeItems;

            var subToolbars = new List<ImageEditorToolbar>
            {
                shapeToolbar
            };

            imageEditorToolbarItem.SubToolbars = subToolbars;

            var shapeProperties = new ImageEditorToolbar();
            var shapePropertyItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("ShapeProperty", shapePropertyItems);
            shapeProperties.ToolbarItems = shapePropertyItems;


            var subToolbars1 = new List<ImageEditorToolbar>
            {
               shapeProperties
            };

            // OfType skips any group items. Every shape item gets the same list instance holding
            // the same properties toolbar, so changes to that toolbar show under every shape.
            foreach (var item in shapeToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>())
            {
                item.SubToolbars = subToolbars1;
            }

            // FirstOrDefault with an as cast gives null when the name list has no such item, or
            // when the match is not an ImageEditorToolbarItem. In either case the thickness slider
            // is not built.
            var strokeThickness = shapeProperties.ToolbarItems.FirstOrDefault(i => i.Name == "ShapeStrokeThickness") as ImageEditorToolbarItem;
            if (strokeThickness != null)
            {
                strokeThickness.SubToolbarOverlay = false;
                var subToolbarThicknessSlider = new ImageEditorToolbar();
                var thicknessSubToolbarItems = new List<IImageEditorToolbarItem>
                {
                    new ImageEditorToolbarItem{ Name = "ShapeStrokeThicknessSlider", ShowTooltip = false }
                };
                subToolbarThicknessSlider.ToolbarItems = thicknessSubToolbarItems;
                var thicknessSubToolbars = new List<ImageEditorToolbar>
                {
                    subToolbarThicknessSlider
                };
                strokeThickness.SubToolbars = thicknessSubToolbars;
            }

            // The color bar is built only when the property list contains a matching stroke-color
            // item.
            var strokeColor = shapeProperties.ToolbarItems.FirstOrDefault(i => i.Name == "ShapeStrokeColor") as ImageEditorToolbarItem;
            if (strokeColor != null)
            {
                strokeColor.SubToolbarOverlay = false;
                var subToolbarStrokeColor = new ImageEditorToolbar();
                var strokeColorSubToolbarItems = new List<IImageEditorToolbarItem>();
                // The color choices come from the "ShapeStrokeColor" name list. The opacity item
                // is looked up inside that list below.
                AddItemsToToolbar("ShapeStrokeColor", strokeColorSubToolbarItems);
                subToolbarStrokeColor.ToolbarItems = strokeColorSubToolbarItems;
                var strokeColorSubToolbars = new List<ImageEditorToolbar>
                {
                    subToolbarStrokeColor
                };
                strokeColor.SubToolbars = strokeColorSubToolbars;

                // Adds a nested opacity slider bar only when the color list contains a matching
                // opacity item.
                var shapeStrokeOpacity = subToolbarStrokeColor.ToolbarItems.FirstOrDefault(i => i.Name == "ShapeStrokeOpacity") as ImageEditorToolbarItem;
                if (shapeStrokeOpacity != null)
                {
                    shapeStrokeOpacity.SubToolbarOverlay = false;
                    var subToolbarOpacitySlider = new ImageEditorToolbar();
                    var opacitySubToolbarItems = new List<IImageEditorToolbarItem>
                    {
                        new ImageEditorToolbarItem{ Name = "ShapeStrokeOpacitySlider", ShowTooltip = false }
                    };
                    subToolbarOpacitySlider.ToolbarItems = opacitySubToolbarItems;
                    var opacitySubToolbars = new List<ImageEditorToolbar>
                    {
                        subToolbarOpacitySlider
                    };
                    shapeStrokeOpacity.SubToolbars = opacitySubToolbars;
                }
            }
        }
    }
}
