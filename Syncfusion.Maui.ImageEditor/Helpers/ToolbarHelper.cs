/*
 * Builds and queries the image editor's nested toolbar tree. A top-level item owns a list of sub
 * toolbars, and the items in those toolbars may own further sub toolbars, so a pop-up such as a
 * color palette with its opacity slider sits several levels deep. The Create methods fill an
 * item's SubToolbars from item sets produced by AddItemsToToolbar and attach one-slider pop-ups to
 * items they look up by name, so each parent toolbar must be filled before its children are
 * searched. GetImageEditorToolbar and GetImageToolbar call each other to walk this tree
 * depth-first by item name. The visibility and palette helpers use the same name matching to show
 * or hide items and to splice color swatches into a pop-up, while the remaining helpers read or
 * set state on rendered views and reorder visible toolbars for keyboard navigation.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ImageEditor;
using Syncfusion.Maui.Sliders;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the helper class for toolbar builder.
    /// </summary>
    internal static partial class ToolbarHelper
    {
        /// <summary>
        /// Creates the sub toolbars for the text toolbar item.
        /// </summary>
        /// <param name="imageEditorToolbarItem"></param>
        internal static void CreateTextToolbar(ImageEditorToolbarItem imageEditorToolbarItem)
        {
            // The main text toolbar becomes the only sub toolbar of the given item, and every
            // pop-up below is found by name inside it, so its items must be assigned before those
            // lookups run.
            ImageEditorToolbar textToolbar = new ImageEditorToolbar();
            List<IImageEditorToolbarItem> textToolbarItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Text", textToolbarItems, true);
            textToolbar.ToolbarItems = textToolbarItems;
            List<ImageEditorToolbar> listItems = new List<ImageEditorToolbar>() { textToolbar };
            // Assigning a new list replaces any sub toolbars the item already had rather than
            // adding to them.
            imageEditorToolbarItem.SubToolbars = listItems;

            // Add FontFamily pop-up toolbar.
            var fontFamilyItem = (ImageEditorToolbarItem)textToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "FontFamily");
            // An absent name gives null and this pop-up is skipped. An entry with that name that
            // is not an ImageEditorToolbarItem would make the cast above throw
            // InvalidCastException.
            if (fontFamilyItem != null)
            {
                // SubToolbarOverlay is set to false on every pop-up parent built in this file, for
                // text, pen and effects alike.
                fontFamilyItem.SubToolbarOverlay = false;
                ImageEditorToolbar fontFamilytoolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> fontFamilyItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("FontFamily", fontFamilyItems, true);
                fontFamilytoolbar.ToolbarItems = fontFamilyItems;
                // This pop-up has no nested level, and its items come wholly from
                // AddItemsToToolbar.
                fontFamilyItem.SubToolbars = new List<ImageEditorToolbar>() { fontFamilytoolbar };
            }

            // Add TextColor pop-up toolbar.
            var textColorItem = (ImageEditorToolbarItem)textToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "TextColor");
            if (textColorItem != null)
            {
                textColorItem.SubToolbarOverlay = false;
                ImageEditorToolbar textColorToolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("TextColor", toolbarItems, true);
                textColorToolbar.ToolbarItems = toolbarItems;
                textColorItem.SubToolbars = new List<ImageEditorToolbar>() { textColorToolbar };

                // Add TextColorOpacity pop-up toolbar.
                var textColorOpacityItem = (ImageEditorToolbarItem)textColorToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "TextColorOpacity");
                // The opacity item is searched inside the color toolbar, not the main text
                // toolbar, so this lookup depends on textColorToolbar.ToolbarItems being assigned
                // just above. If TextColor is absent, the opacity slider is never built.
                if (textColorOpacityItem != null)
                {
                    textColorOpacityItem.SubToolbarOverlay = false;
                    ImageEditorToolbar textColorToolbarOpacity = new ImageEditorToolbar();
                    // The opacity pop-up is built by hand rather than through AddItemsToToolbar
                    // and holds exactly one item, named TextColorOpacitySlider, with its tooltip
                    // turned off.
                    var items = new List<IImageEditorToolbarItem>()
                    {
                        new ImageEditorToolbarItem
                        {
                            Name = "TextColorOpacitySlider",
                            ShowTooltip = false
                        }
                    };
                    textColorToolbarOpacity.ToolbarItems = items;
                    textColorOpacityItem.SubToolbars = new List<ImageEditorToolbar>() { textColorToolbarOpacity };
                }
            }

            // Add TextBackground pop-up toolbar.
            var textBackgroundItem = (ImageEditorToolbarItem)textToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "TextBackground");
            if (textBackgroundItem != null)
            {
                textBackgroundItem.SubToolbarOverlay = false;
                ImageEditorToolbar textBackgroundToolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("TextBackground", toolbarItems, true);
                textBackgroundToolbar.ToolbarItems = toolbarItems;
                // Mirrors the text color branch: the background palette toolbar is assigned first,
                // so TextBackgroundOpacity can then be found inside it.
                textBackgroundItem.SubToolbars = new List<ImageEditorToolbar>() { textBackgroundToolbar };

                // Add TextBackgroundOpacity pop-up toolbar.
                var textBackgroundOpacity = (ImageEditorToolbarItem)textBackgroundToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "TextBackgroundOpacity");
                // This slider pop-up is three levels below the text item: text toolbar, then
                // background toolbar, then this one-item toolbar.
                if (textBackgroundOpacity != null)
                {
                    textBackgroundOpacity.SubToolbarOverlay = false;
                    ImageEditorToolbar textBackgroundToolbarOpacity = new ImageEditorToolbar();
                    var items = new List<IImageEditorToolbarItem>()
                    {
                        new ImageEditorToolbarItem
                        {
                            Name = "TextBackgroundOpacitySlider",
                            ShowTooltip = false
                        }
                    };
                    textBackgroundToolbarOpacity.ToolbarItems = items;
                    textBackgroundOpacity.SubToolbars = new List<ImageEditorToolbar>() { textBackgroundToolbarOpacity };
                }
            }

            // Add FontAttributes pop-up toolbar.
            var fontAttributeItem = (ImageEditorToolbarItem)textToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "FontAttributes");
            if (fontAttributeItem != null)
            {
                fontAttributeItem.SubToolbarOverlay = false;
                ImageEditorToolbar fontAttributeToolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("FontAttributes", toolbarItems, true);
                fontAttributeToolbar.ToolbarItems = toolbarItems;
                // Like FontFamily, the FontAttributes pop-up has a single level filled from
                // AddItemsToToolbar.
                fontAttributeItem.SubToolbars = new List<ImageEditorToolbar>() { fontAttributeToolbar };
            }

            // Add TextAlignment pop-up toolbar.
            var textAlignmentItem = (ImageEditorToolbarItem)textToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "TextAlignment");
            if (textAlignmentItem != null)
            {
                textAlignmentItem.SubToolbarOverlay = false;
                ImageEditorToolbar textAlignmentToolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("TextAlignment", toolbarItems, true);
                textAlignmentToolbar.ToolbarItems = toolbarItems;
                // TextAlignment follows the same single-level pattern.
                textAlignmentItem.SubToolbars = new List<ImageEditorToolbar>() { textAlignmentToolbar };
            }
        }

        /// <summary>
        /// Creates the sub toolbars for the pen toolbar item.
        /// </summary>
        /// <param name="imageEditorToolbarItem"></param>
        internal static void CreatePenToolbar(ImageEditorToolbarItem imageEditorToolbarItem)
        {
            // Follows the text toolbar pattern with two pop-ups. Stroke thickness gets a slider
            // directly, while stroke color gets a palette toolbar whose PenStrokeOpacity item
            // opens a further slider.
            ImageEditorToolbar penToolbar = new ImageEditorToolbar();
            List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Pen", toolbarItems, true);
            penToolbar.ToolbarItems = toolbarItems;
            List<ImageEditorToolbar> listItems = new List<ImageEditorToolbar>() { penToolbar };
            // As in CreateTextToolbar, this replaces the item's existing sub toolbars with the
            // single pen toolbar.
            imageEditorToolbarItem.SubToolbars = listItems;

            // Add StrokeThickness pop-up toolbar.
            var strokethickness = (ImageEditorToolbarItem)penToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "PenStrokeThickness");
            if (strokethickness != null)
            {
                strokethickness.SubToolbarOverlay = false;
                ImageEditorToolbar strokethicknessToolbar = new ImageEditorToolbar();
                // Thickness has no item set from AddItemsToToolbar; the slider item is the
                // pop-up's whole content.
                var items = new List<IImageEditorToolbarItem>()
                {
                    new ImageEditorToolbarItem
                    {
                        Name = "PenStrokeThicknessSlider",
                        ShowTooltip = false
                    }
                };
                strokethicknessToolbar.ToolbarItems = items;
                strokethickness.SubToolbars = new List<ImageEditorToolbar>() { strokethicknessToolbar };
            }

            // Add StrokeColor pop-up toolbar.
            var strokeColor = (ImageEditorToolbarItem)penToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "PenStrokeColor");
            if (strokeColor != null)
            {
                strokeColor.SubToolbarOverlay = false;
                ImageEditorToolbar strokeColorToolbar = new ImageEditorToolbar();
                List<IImageEditorToolbarItem> strokeColorItems = new List<IImageEditorToolbarItem>();
                AddItemsToToolbar("PenStrokeColor", strokeColorItems, true);
                strokeColorToolbar.ToolbarItems = strokeColorItems;
                strokeColor.SubToolbars = new List<ImageEditorToolbar>() { strokeColorToolbar };
                // The opacity item is searched in strokeColorToolbar, so this runs only after that
                // toolbar's items are set. If PenStrokeColor is absent, the opacity slider is
                // never built.
                var strokeColorOpacity = (ImageEditorToolbarItem)strokeColorToolbar.ToolbarItems.FirstOrDefault(i => i.Name == "PenStrokeOpacity");
                if (strokeColorOpacity != null)
                {
                    strokeColorOpacity.SubToolbarOverlay = false;
                    ImageEditorToolbar strokeColorOpacityToolbar = new ImageEditorToolbar();
                    var items = new List<IImageEditorToolbarItem>()
                    {
                        new ImageEditorToolbarItem
                        {
                            Name = "PenStrokeOpacitySlider",
                            ShowTooltip = false
                        }
                    };
                    strokeColorOpacityToolbar.ToolbarItems = items;
                    strokeColorOpacity.SubToolbars = new List<ImageEditorToolbar>() { strokeColorOpacityToolbar };
                }
            }
        }

        /// <summary>
        /// Creates the sub toolbars for the effects toolbar item.
        /// </summary>
        /// <param name="imageEditorToolbarItem"></param>
        internal static void CreateEffectsToolbar(ImageEditorToolbarItem imageEditorToolbarItem)
        {
            ImageEditorToolbar effectsToolbar = new ImageEditorToolbar();
            List<IImageEditorToolbarItem> toolbarItems = new List<IImageEditorToolbarItem>();
            AddItemsToToolbar("Effects", toolbarItems, true);
            effectsToolbar.ToolbarItems = toolbarItems;
            List<ImageEditorToolbar> listItems = new List<ImageEditorToolbar>() { effectsToolbar };
            imageEditorToolbarItem.SubToolbars = listItems;
            // A single slider toolbar is built once for all effects instead of one per effect
            // item.
            ImageEditorToolbar effectsSubToolbar = new ImageEditorToolbar();
            var items = new List<IImageEditorToolbarItem>()
                {
                    new ImageEditorToolbarItem
                    {
                        Name = "EffectsSlider",
                        ShowTooltip = false
                    }
            };
            effectsSubToolbar.ToolbarItems = items;

            // Every effect item below receives this same list instance, so they all point to one
            // ImageEditorToolbar object and not to copies.
            var effectsListItems = new List<ImageEditorToolbar>() { effectsSubToolbar };
            // OfType skips group items in the effects toolbar, so only plain items are wired to
            // the slider.
            foreach (var effectsItem in effectsToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>())
            {
                // Items named Back or Separator get no pop-up; every other plain item opens the
                // shared slider.
                if (effectsItem.Name == "Back" || effectsItem.Name == "Separator")
                {
                    continue;
                }

                effectsItem.SubToolbarOverlay = false;
                // Because the list is shared, changing effectsListItems or its toolbar through one
                // effect item changes it for all of them.
                effectsItem.SubToolbars = effectsListItems;
            }
        }

        /// <summary>
        /// Checks whether toolbar item contains a save icon.
        /// </summary>
        /// <param name="toolbar"></param>
        /// <returns></returns>
        internal static bool ContainsSaveIcon(ImageEditorToolbar toolbar)
        {
            // When the toolbar holds at least one plain item, only the names of the top-level
            // entries are checked and group contents are not searched. Groups are inspected only
            // when there is no plain item. Sub toolbars are never searched, and an empty toolbar
            // returns false.
            if (toolbar.ToolbarItems.OfType<ImageEditorToolbarItem>().Any())
            {
                return toolbar.ToolbarItems.Any(i => i.Name == "SaveEdit");
            }
            else
            {
                foreach (ImageEditorToolbarGroupItem groupItem in toolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>())
                {
                    if (groupItem.Items.Any(i => i.Name == "SaveEdit"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether icon is selected.
        /// </summary>
        /// <param name="toolbarItem"></param>
        /// <returns></returns>
        internal static bool IsIconSelected(SfToolbarItem toolbarItem)
        {
            // Returns false when the view is not an IconToolBarItem, such as a slider view,
            // whatever its state.
            return (toolbarItem.View is IconToolBarItem item) && item.IsSelected;
        }

        /// <summary>
        /// Sets the visibility of the toolbar item.
        /// </summary>
        /// <param name="toolbarItems"></param>
        /// <param name="name"></param>
        internal static void SetToolbarItemVisiibility(IEnumerable<IImageEditorToolbarItem> toolbarItems, string name)
        {
            // Hides the toolbar item that has the specified name.
            var textPopupToolbar = (ImageEditorToolbarItem)toolbarItems.FirstOrDefault(i => i.Name == name);
            // Only the first top-level match is hidden. Nested sub toolbars are not searched, and
            // this method never makes an item visible again.
            if (textPopupToolbar != null)
            {
                textPopupToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Gets the ImageEditorToolbar instance that has the specified toolbar name.
        /// </summary>
        /// <param name="toolbars"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static ImageEditorToolbar? GetImageEditorToolbar(List<ImageEditorToolbar> toolbars, string name)
        {
            // Depth-first search over the given toolbars in order. The first item anywhere in the
            // tree whose name matches wins, and the result is that item's first sub toolbar, not
            // the toolbar that contains the item.
            ImageEditorToolbar? toolbar = null;
            foreach (var toolbarItem in toolbars)
            {
                // A toolbar with no item collection is skipped, and the search moves on to the
                // next toolbar.
                if (toolbarItem.ToolbarItems == null)
                {
                    continue;
                }

                // Support Group Item.
                if (toolbarItem.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().Any())
                {
                    // When a toolbar has any group item, only the contents of its groups are
                    // searched, so plain items at that same level are not visited.
                    foreach (var groupItem in toolbarItem.ToolbarItems.OfType<ImageEditorToolbarGroupItem>())
                    {
                        toolbar = GetImageToolbar(name, groupItem.Items);
                        if (toolbar != null)
                        {
                            return toolbar;
                        }
                    }
                }
                else
                {
                    // Without groups, the plain items are searched, and GetImageToolbar calls back
                    // into this method for their sub toolbars.
                    toolbar = GetImageToolbar(name, toolbarItem.ToolbarItems.OfType<ImageEditorToolbarItem>());
                }

                if (toolbar != null)
                {
                    return toolbar;
                }
            }

            // Returns null when no item carries the name, including when the list is empty.
            return null;
        }

        /// <summary>
        /// Gets the toolbar instance via the toolbar name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="toolbarItems"></param>
        /// <returns></returns>
        internal static ImageEditorToolbar? GetImageToolbar(string name, IEnumerable<ImageEditorToolbarItem> toolbarItems)
        {
            ImageEditorToolbar? requiredToolbar = null;
            // Example: when the tree was built by CreateTextToolbar, searching for
            // TextColorOpacity from that item's toolbars goes through the text toolbar to
            // TextColor, then into the color toolbar to TextColorOpacity. It then returns the
            // one-slider toolbar built there.
            foreach (var item in toolbarItems!)
            {
                if (item.Name == name)
                {
                    // A name match ends the search even when the item has no sub toolbars; in that
                    // case null is returned without looking at later siblings.
                    return item.SubToolbars?.FirstOrDefault();
                }

                // Otherwise the item's own sub toolbars are searched before its later siblings,
                // which keeps the walk depth-first.
                if (item.SubToolbars != null && item.SubToolbars.Count > 0)
                {
                    requiredToolbar = GetImageEditorToolbar(item.SubToolbars, name);
                }

                if (requiredToolbar != null)
                {
                    return requiredToolbar;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the toolbar item visiblity.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isVisible"></param>
        /// <param name="toolbar"></param>
        internal static void SetToolbarItemVisibility(string name, bool isVisible, ImageEditorToolbar toolbar)
        {
            // Uses the same group rule as GetImageEditorToolbar: if any group exists, only group
            // contents are visited; otherwise only the plain items are.
            if (toolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().Any())
            {
                foreach (ImageEditorToolbarGroupItem groupItem in toolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>())
                {
                    SetToolbarItemVisibility(name, isVisible, groupItem.Items);
                }
            }
            else
            {
                SetToolbarItemVisibility(name, isVisible, toolbar.ToolbarItems.OfType<ImageEditorToolbarItem>());
            }
        }

        /// <summary>
        /// Sets the toolbar item visibility.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isVisble"></param>
        /// <param name="toolbarItems"></param>
        internal static void SetToolbarItemVisibility(string name, bool isVisble, IEnumerable<ImageEditorToolbarItem> toolbarItems)
        {
            // This can both show and hide items, and it descends into the sub toolbars of every
            // non-matching item it passes.
            foreach (var item in toolbarItems)
            {
                if (item.Name == name)
                {
                    item.IsVisible = isVisble;
                    // The break only ends the loop at this level. Items with the same name already
                    // reached in the sub toolbars of earlier siblings have also been set, and
                    // later siblings are not visited.
                    break;
                }
                else if (item.SubToolbars != null && item.SubToolbars.Count > 0)
                {
                    foreach (var subtoolbar in item.SubToolbars)
                    {
                        // Recursive call to set visbility.
                        SetToolbarItemVisibility(name, isVisble, subtoolbar);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the crop organize button visibility. 
        /// </summary>
        /// <param name="cropToolbar"></param>
        internal static void SetCropToolbarItemVisbility(ImageEditorToolbar cropToolbar, ImageCropType cropTypes)
        {
            // Each crop type missing from the flags hides its item by name at the top level.
            // Present flags leave items unchanged, so an item hidden earlier is not shown again
            // here. Example: Free combined with Circle hides original, ellipse, square and all six
            // ratio items.
            if (!cropTypes.HasFlag(ImageCropType.Free))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "custom");
            }

            if (!cropTypes.HasFlag(ImageCropType.Original))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "original");
            }

            if (!cropTypes.HasFlag(ImageCropType.Circle))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "circle");
            }

            if (!cropTypes.HasFlag(ImageCropType.Ellipse))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "ellipse");
            }

            if (!cropTypes.HasFlag(ImageCropType.Square))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "square");
            }

            // A single Ratio flag governs all six fixed aspect-ratio items together.
            if (!cropTypes.HasFlag(ImageCropType.Ratio))
            {
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "3:1");
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "3:2");
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "4:3");
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "5:4");
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "7:5");
                SetToolbarItemVisiibility(cropToolbar.ToolbarItems, "16:9");
            }
        }

        /// <summary>
        /// Sets the shape toolbar items visibility.
        /// </summary>
        /// <param name="shapeToolbar"></param>
        /// <param name="shapes"></param>
        internal static void SetShapeToolbarItemVisbility(ImageEditorToolbar shapeToolbar, AnnotationShape shapes)
        {
            // Applies the same flag-to-name mapping to the ten annotation shapes. Only top-level
            // items of shapeToolbar are searched, and items are only ever hidden.
            if (!shapes.HasFlag(AnnotationShape.Arrow))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Arrow");
            }

            if (!shapes.HasFlag(AnnotationShape.Circle))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Circle");
            }

            if (!shapes.HasFlag(AnnotationShape.Dotted))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Dotted");
            }

            if (!shapes.HasFlag(AnnotationShape.DottedArrow))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "DottedArrow");
            }

            if (!shapes.HasFlag(AnnotationShape.DottedDoubleArrow))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "DottedDoubleArrow");
            }

            if (!shapes.HasFlag(AnnotationShape.DoubleArrow))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "DoubleArrow");
            }

            if (!shapes.HasFlag(AnnotationShape.Line))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Line");
            }

            if (!shapes.HasFlag(AnnotationShape.Rectangle))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Rectangle");
            }

            if (!shapes.HasFlag(AnnotationShape.Polygon))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Polygon");
            }

            if (!shapes.HasFlag(AnnotationShape.Polyline))
            {
                SetToolbarItemVisiibility(shapeToolbar.ToolbarItems, "Polyline");
            }
        }

        /// <summary>
        /// Sets the effect toolbar visibility.
        /// </summary>
        /// <param name="effectsToolbar"></param>
        /// <param name="effects"></param>
        internal static void SetEffectsToolbarItemVisbility(ImageEditorToolbar effectsToolbar, ImageEffect effects)
        {
            // Applies the same mapping to the eight effects. For instance, passing only Blur hides
            // the other seven named effects and leaves Blur the only one of these still visible.
            if (!effects.HasFlag(ImageEffect.Blur))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Blur");
            }

            if (!effects.HasFlag(ImageEffect.Brightness))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Brightness");
            }

            if (!effects.HasFlag(ImageEffect.Contrast))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Contrast");
            }

            if (!effects.HasFlag(ImageEffect.Exposure))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Exposure");
            }

            if (!effects.HasFlag(ImageEffect.Hue))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Hue");
            }

            if (!effects.HasFlag(ImageEffect.Opacity))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Opacity");
            }

            if (!effects.HasFlag(ImageEffect.Saturation))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Saturation");
            }

            if (!effects.HasFlag(ImageEffect.Sharpen))
            {
                SetToolbarItemVisiibility(effectsToolbar.ToolbarItems, "Sharpen");
            }
        }

        /// <summary>
        /// Gets the slider toolbar item.
        /// </summary>
        /// <param name="toolbar"></param>
        /// <param name="slider"></param>
        /// <returns></returns>
        internal static SliderToolBarItem? GetSliderToolbar(SfToolbar toolbar, SfSlider? slider = null)
        {
            // With a slider given, the returned view is the one holding that exact instance. A
            // null toolbar, null Items or no match gives null.
            if (slider != null)
            {
                return toolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.View is SliderToolBarItem toolBarItem && toolBarItem.Slider == slider)?.View as SliderToolBarItem;
            }

            // Without a slider, the first slider view in item order is returned.
            return toolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => (i.View is SliderToolBarItem))?.View as SliderToolBarItem;
        }

        /// <summary>
        /// Marks the icon view as pressed or released from the keyboard. A null item, or a view
        /// that is not an IconToolBarItem, is ignored.
        /// </summary>
        internal static void SetIconKeyboardState(ImageEditorToolbarItem? imageEditorToolbarItem, bool isPressed)
        {
            if (imageEditorToolbarItem is not null && imageEditorToolbarItem.View is IconToolBarItem iconToolBarItem)
            {
                iconToolBarItem.IsKeyboardPressed = isPressed;
            }
        }

        /// <summary>
        /// ChangeVisibleChildrenOrder the children based on the keys.
        /// </summary>
        /// <param name="visibleToolbars"></param>
        /// <param name="isShiftkeyPressed"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        internal static List<View>? ChangeVisibleChildrenOrder(List<View>? visibleToolbars, bool isShiftkeyPressed, ToolbarOrientation orientation)
        {
            // A list that is null or holds zero or one view is returned as the same instance. A
            // longer list yields a new sorted list and leaves the input unchanged; horizontal
            // orientation sorts by Grid row.
            if (visibleToolbars == null || !(visibleToolbars.Count > 1))
            {
                // Return visibleToolbars whether visible toolbar null or toolbar index is lesser than one.
                return visibleToolbars;
            }
            else if (orientation == ToolbarOrientation.Horizontal)
            {
                // E.X when IsShift key pressed then developer pass the toolbar items in descending order
                return isShiftkeyPressed ? visibleToolbars.OrderByDescending(t => Grid.GetRow(t)).ToList() : visibleToolbars.OrderBy(t => Grid.GetRow(t)).ToList();
            }
            else
            {
                // Other orientations sort by Grid column. Example: columns 2, 0, 1 give 0, 1, 2,
                // or 2, 1, 0 when Shift is pressed. Views that share an index keep their input
                // order because OrderBy is stable.
                return isShiftkeyPressed ? visibleToolbars.OrderByDescending(t => Grid.GetColumn(t)).ToList() : visibleToolbars.OrderBy(t => Grid.GetColumn(t)).ToList();
            }
        }

        /// <summary>
        /// Creates the color palette items.
        /// </summary>
        static void CreateColorPaletteItems(ImageEditorToolbarSettings toolbarSettings, List<ImageEditorToolbar> toolbars, string toolbarName, string toolbarOpacityName)
        {
            // The pop-up found is the first sub toolbar of the item named toolbarName, so the
            // swatches go inside that pop-up and not beside the item that opens it.
            var colorPopupToolbar = GetImageEditorToolbar(toolbars, toolbarName);
            if (colorPopupToolbar == null)
            {
                // Return if color popup toolbar is null.
                return;
            }

            // Holds the removed tail, in reverse order, until it is put back after the colors.
            List<IImageEditorToolbarItem>? additionalToolbarItems = null;
            // Nothing is moved unless an item named toolbarOpacityName is present. Without it, the
            // colors are appended after all existing items, any separator included.
            var textColorOpacity = colorPopupToolbar.ToolbarItems.FirstOrDefault(i => i.Name == toolbarOpacityName);
            // The last separator marks where the tail starts that must stay after the swatches.
            var separator = colorPopupToolbar.ToolbarItems.LastOrDefault(i => i.Name == "Separator");

            // Temporarily remove the opacity item and the items after the last separator.
            if (textColorOpacity != null)
            {
                if (separator != null)
                {
                    // Removal runs from the end down to the separator so the indices still to be
                    // read stay valid. Example: for items A, Separator, Opacity with the separator
                    // at index 1, Opacity is removed and then Separator, stored as Opacity,
                    // Separator.
                    int sepratorIndex = colorPopupToolbar.ToolbarItems.IndexOf(separator);
                    additionalToolbarItems = new List<IImageEditorToolbarItem>();
                    for (int i = colorPopupToolbar.ToolbarItems.Count - 1; i >= sepratorIndex; i--)
                    {
                        var toolbarItem = colorPopupToolbar.ToolbarItems[i];
                        additionalToolbarItems.Add(toolbarItem);
                        colorPopupToolbar.ToolbarItems.Remove(toolbarItem);
                    }
                }
                else
                {
                    // Without a separator only the opacity item is moved; every other item stays
                    // ahead of the colors.
                    colorPopupToolbar.ToolbarItems.Remove(textColorOpacity);
                }
            }

            // Insert the color palette items.
            var colors = toolbarSettings.ColorPalette;
            // A new Color item is appended for each palette entry. An empty palette adds nothing,
            // and calling this again on the same toolbar appends another full set.
            foreach (var color in colors)
            {
                colorPopupToolbar.ToolbarItems.Add(new ImageEditorToolbarItem()
                {
                    Name = "Color",
                    Color = color,
                    ShowTooltip = false,
                });
            }

            // Re-initialize additional toolbar items.
            if (textColorOpacity != null)
            {
                if (separator != null && additionalToolbarItems != null)
                {
                    // Reversing restores the removed order, so the example above ends as A, the
                    // colors, Separator, Opacity.
                    additionalToolbarItems.Reverse();
                    foreach (var addtionalItem in additionalToolbarItems)
                    {
                        colorPopupToolbar.ToolbarItems.Add(addtionalItem);
                    }
                }
                else
                {
                    // The opacity item returns as the last entry, after the colors.
                    colorPopupToolbar.ToolbarItems.Add(textColorOpacity);
                }
            }
        }
    }
}
