/*
 * Builds the image editor's toolbar area as a grid of toolbar views created from the editor's
 * ImageEditorToolbar model, and runs every tap, pointer, slider and keyboard interaction on those
 * views. Two dictionaries link each created SfToolbar and SfToolbarItem back to its model object;
 * name lookups, visibility changes and keyboard navigation all go through these maps. Sub toolbars
 * are built on their first show. They are shown and hidden by moving children between grid rows
 * (horizontal) or columns (vertical), and the row or column definitions are then rebuilt to match
 * the number of visible children. Both action interfaces first check whether this layout owns the
 * named item and pass the call to the header peer if it does not. Taps do nothing until
 * SetDependentInterfaces has supplied the action objects.
 */
#nullable disable
namespace Syncfusion.Maui.ImageEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Syncfusion.Maui.Toolbar;
    using Syncfusion.Maui.Core;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.Sliders;

    /// <summary>
    /// The layout class for the toolbars displayed in the image editor.
    /// </summary>
    internal class ToolbarLayout : Grid, IToolbarLayoutActions, IHeaderToolbarActions
    {
        /// <summary>
        /// Stores the image editor toolbar object.
        /// </summary>
        private ImageEditorToolbar? imageEditorToolbar;

        /// <summary>
        /// Stores the core toolbars.
        /// </summary>
        private Dictionary<SfToolbar, ImageEditorToolbar>? toolbars;

        /// <summary>
        /// Stores the toolbar items and its dictionary.
        /// </summary>
        private Dictionary<SfToolbarItem, ImageEditorToolbarItem>? toolbarItemsDictionary;

        /// <summary>
        /// Stores the core toolbar's custom bar objects.
        /// </summary>
        private Dictionary<SfToolbar, ToolbarCustomLayout>? customLayouts;

        /// <summary>
        /// Hold the interface object for the toolbar layout actions.
        /// </summary>
        private IToolbarActions? toolbarActions;

        /// <summary>
        /// Hold the interface object for handling the header toolbar actions.
        /// </summary>
        private IHeaderToolbarActions? headerActions;

        /// <summary>
        /// Stores the selected toolbar item.
        /// </summary>
        private SfToolbarItem? toolbarItem;

        /// <summary>
        /// Stores the image effect which is currently applied on the image.
        /// </summary>
        private ImageEffect selectedEffect = ImageEffect.None;

        /// <summary>
        /// Stores the image effects with its applied values.
        /// </summary>
        private Dictionary<ImageEffect, double>? effectValue;

        /// <summary>
        /// Denotes whether the effect value changes can be applied on the image.
        /// </summary>
        private bool canApplyEffect;

        /// <summary>
        /// Stores the currently selected annotation.
        /// </summary>
        private IAnnotationView? selectedShape;

        /// <summary>
        /// Stores the selected annotation settings.
        /// </summary>
        private ImageEditorAnnotationSettings? selectedAnnotationSettings;

        /// <summary>
        /// Stores the image editor view object.
        /// </summary>
        private IImageEditor imageEditorInfo;

        /// <summary>
        /// Stores the icon toolbar item on which the mouse/finger hovered.
        /// </summary>
        private IconToolBarItem? hoveredToolbarItem;

        /// <summary>
        /// Stores the last icon toolbar item displayed with ripple effect.
        /// </summary>
        private IconToolBarItem? rippleAppliedItem;

        /// <summary>
        /// Stores the toolbar item selected through keyboard.
        /// </summary>
        private ImageEditorToolbarItem? keyboardItem;

        /// <summary>
        /// Denotes whether the keyboard selection changes can be made in the toolbar.
        /// </summary>
        private bool hasKeyboardFocus;

        /// <summary>
        /// Stores the row or column spacing between toolbars.
        /// </summary>
        private double rowColumnSpacing;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarLayout"/> class.
        /// </summary>
        /// <param name="imageEditor">The instance of the image editor</param>
        /// <param name="imageEditorToolbar">The image editor toolbar object</param>
        internal ToolbarLayout(IImageEditor imageEditor, ImageEditorToolbar imageEditorToolbar)
        {
            // Keyboard focus starts inside the toolbar, so the first Tab press is handled by
            // SetKeyboardSelectedItem rather than being rejected at its opening check.
            this.hasKeyboardFocus = true;
            this.imageEditorInfo = imageEditor;
            this.imageEditorToolbar = imageEditorToolbar;

            // These maps must exist before CreateToolbars runs, because AddToolbarLayout and
            // CreateToolbarItem fill them while the views are being built.
            this.toolbars = [];
            this.toolbarItemsDictionary = [];
            this.customLayouts = [];

            // The grid itself is painted with the Stroke color, while each toolbar is painted with
            // ToolbarSettings.Background. The small row or column spacing set below lets this grid
            // color show through between stacked toolbars.
            this.Background = this.imageEditorInfo.ToolbarSettings.Stroke;
            this.FlowDirection = this.imageEditorInfo.IsRTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // Builds the views first, then seeds the per-effect slider memory with neutral values:
            // 0 for most effects and 1 for opacity.
            this.CreateToolbars();
            this.LoadEffectValues();
            // The layout's visibility follows the model toolbar, so a hidden model toolbar yields
            // a hidden layout even though its views are still created.
            this.IsVisible = imageEditorToolbar.IsVisible;

            // Horizontal toolbars stack their sub toolbars in rows and place group toolbars side
            // by side in columns. Vertical toolbars do the reverse, which is why each branch sets
            // the opposite spacing.
            if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                // Removes an extra space between toolbar and image editor.
                this.VerticalOptions = LayoutOptions.Start;

                // MAUI-106459 - Resolved a space issue observed while applying stroke to the iOS toolbar.
                this.RowSpacing = 0.55;
                // The stacking spacing is kept so that GetToolbarSize can include it when it adds
                // up the sizes of stacked toolbars.
                this.rowColumnSpacing = this.RowSpacing;
                // The negative spacing makes neighbouring group columns overlap by one unit, so no
                // strip of the stroke-colored grid shows between groups that sit side by side.
                this.ColumnSpacing = -1.0;
            }
            else
            {
                // Removes an extra space between toolbar and image editor.
                this.HorizontalOptions = LayoutOptions.Start;

                // MAUI-106459 - Resolved a space issue observed while applying stroke in the iOS toolbar.
                this.ColumnSpacing = 0.55;
                // As in the horizontal case, the stacking spacing is kept for the size calculation
                // in GetToolbarSize.
                this.rowColumnSpacing = this.ColumnSpacing;
                // The rows of vertical group toolbars overlap by two units, which closes the seam
                // between them.
                this.RowSpacing = -2;
            }
        }

        /// <summary>
        /// Invoked to show the tick view in the header toolbar when there are unsaved edits.
        /// </summary>
        /// <param name="isShow">Denotes whether the tick view has to be shown while some edits are made</param>
        void IHeaderToolbarActions.ShowTickView(bool isShow)
        {
            // When the tick is shown, every item is hidden and only SaveEdit is displayed. When it
            // is hidden, every item returns to the visibility its model allows.
            this.SetHeaderIconsVisibility(isShow);
        }

        /// <summary>
        /// Invoked to enable or disable the undo redo toolbar item.
        /// </summary>
        /// <param name="isEnable">Denotes whether it can enable or disable the toolbar item</param>
        /// <param name="name">The toolbar item name</param>
        void IHeaderToolbarActions.EnableUndoRedo(bool isEnable, string name)
        {
            // The item is found by name. The model's IsEnabled flag is only updated when an item
            // with that name exists here.
            SfToolbarItem? toolbarItem = this.GetToolbarItem(name);
            this.SetToolbarItemEnableState(toolbarItem, isEnable);
        }

        /// <summary>
        /// Invoked to enable or disable the reset button in the toolbar.
        /// </summary>
        /// <param name="isEnable">Denotes whether the reset button can be enabled or disabled</param>
        void IHeaderToolbarActions.EnableReset(bool isEnable)
        {
            // Same lookup and update as for undo and redo, applied to the item named Reset.
            SfToolbarItem? toolbarItem = this.GetToolbarItem("Reset");
            this.SetToolbarItemEnableState(toolbarItem, isEnable);
        }

        /// <summary>
        /// Invoked to enable or disable the zoom in and zoom out buttons in the toolbar.
        /// </summary>
        void IHeaderToolbarActions.EnableDisableZoomIcons()
        {
            // The current zoom level comes from the editor through toolbarActions, so nothing can
            // be evaluated before SetDependentInterfaces has run.
            if (this.toolbarActions is null)
            {
                return;
            }

            double currentZoom = this.toolbarActions.GetCurrentZoomLevel();
            SfToolbarItem? zoomOut = this.GetToolbarItem("ZoomOut");
            SfToolbarItem? zoomIn = this.GetToolbarItem("ZoomIn");

            // Both zoom items must be present in this layout. If only one of them is here, neither
            // is updated.
            if (zoomOut is null || zoomIn is null)
            {
                return;
            }

            // Zoom out is enabled only above 1, and zoom in only below the editor's maximum. With
            // a maximum of 4: at 1 only zoom in is enabled, at 2.5 both are enabled, and at 4 only
            // zoom out is enabled.
            this.SetToolbarItemEnableState(zoomOut, currentZoom > 1);
            this.SetToolbarItemEnableState(zoomIn, currentZoom < this.imageEditorInfo.MaximumZoomLevel);

            // Any zoom beyond the editor's starting ZoomLevel makes Reset available. At or below
            // that level, Reset depends only on whether the undo stack has entries.
            if (currentZoom > this.imageEditorInfo.ZoomLevel)
            {
                // Reset button should be enabled based on the image zoom level.
                ((IHeaderToolbarActions)this).EnableReset(true);
            }
            else
            {
                // When zoom level back to editor's initial zoom level, check undo stack for reset button visibility.
                bool isUndoAvailable = this.toolbarActions.GetUndoStackStatus();
                ((IHeaderToolbarActions)this).EnableReset(isUndoAvailable);
            }
        }

        /// <summary>
        /// Invoked to enable or disable the reset button in the toolbar.
        /// </summary>
        /// <param name="isEnable">Denotes whether the reset button can be enabled or disabled</param>
        void IToolbarLayoutActions.EnableReset(bool isEnable)
        {
            // The call is routed to whichever toolbar actually contains a Reset item: this
            // layout's own header handler, or the header peer set in SetDependentInterfaces.
            if (((IToolbarLayoutActions)this).ContainsToolbarItem("Reset"))
            {
                ((IHeaderToolbarActions)this).EnableReset(isEnable);
            }
            else
            {
                this.headerActions?.EnableReset(isEnable);
            }
        }

        /// <summary>
        /// Invoked to enable or disable the undo redo toolbar item.
        /// </summary>
        /// <param name="isEnable">Denotes whether it can enable or disable the toolbar item</param>
        /// <param name="name">The toolbar item name</param>
        void IToolbarLayoutActions.EnableUndoRedo(bool isEnable, string name)
        {
            // Undo and redo items may sit in this layout or in the header toolbar. The item name
            // decides which of the two instances updates its icon.
            if (((IToolbarLayoutActions)this).ContainsToolbarItem(name))
            {
                ((IHeaderToolbarActions)this).EnableUndoRedo(isEnable, name);
            }
            else
            {
                this.headerActions?.EnableUndoRedo(isEnable, name);
            }
        }

        /// <summary>
        /// Invoked to get the toolbar size.
        /// </summary>
        /// <returns>Returns the toolbar size</returns>
        double IToolbarLayoutActions.GetToolbarSize()
        {
            // While the crop toolbar is visible, the reported size must include the crop sub
            // toolbars stacked with the main toolbar, so the editor can reserve that extra space.
            SfToolbar? cropToolbar = this.GetToolbar("Crop");
            if (cropToolbar is not null && cropToolbar.IsVisible)
            {
                // Passing null makes GetImageToolbarItem fall back to a lookup by the item name
                // Crop.
                ImageEditorToolbarItem? toolbarItem = this.GetImageToolbarItem(null, "Crop");

                if (toolbarItem is not null && toolbarItem.SubToolbars is not null)
                {
                    // Each crop sub toolbar adds its own size, including the stacking spacing.
                    double size = 0;
                    foreach (ImageEditorToolbar toolbar in toolbarItem.SubToolbars)
                    {
                        size += ToolbarHelper.GetToolbarSize(toolbar, rowColumnSpacing: this.rowColumnSpacing);
                    }

                    // In overlay mode the sub toolbars replace the main toolbar, so only their
                    // total counts. Otherwise they stack next to it. For example, a main toolbar
                    // of 50 and two sub toolbars of 40 each give 80 with overlay and 130 without.
                    return toolbarItem.SubToolbarOverlay ? size : ToolbarHelper.GetToolbarSize(this.imageEditorToolbar, rowColumnSpacing: this.rowColumnSpacing) + size;
                }
            }

            // Without a visible crop toolbar, only the layout's own model toolbar is measured.
            return ToolbarHelper.GetToolbarSize(this.imageEditorToolbar, rowColumnSpacing: this.rowColumnSpacing);
        }

        /// <summary>
        /// Invoked when the unsaved edits are saved.
        /// </summary>
        /// <param name="editorAction">The editor operation to be performed</param>
        void IToolbarLayoutActions.SaveEditActions(ToolbarAction? editorAction)
        {
            // Saving clears both unsaved-edit flags that the editor uses to decide whether there
            // is pending work.
            if (this.toolbarActions is not null)
            {
                this.toolbarActions.HasUnsavedDrawnAnnotations = false;
                this.toolbarActions.HasUnsavedEdits = false;
            }

            // The effects slider stops pushing values to the image until ApplyEffect enables it
            // again for a newly chosen effect.
            this.canApplyEffect = false;
            this.headerActions?.ShowTickView(false);
            // Hiding the header tick and clearing the selected icon returns the toolbar to an idle
            // state after the save.
            this.ResetSelectedToolbarItem();

            // Only flip and rotate return the layout to the main toolbar after a save. Other
            // actions keep whichever sub toolbar is currently open.
            if (editorAction is ToolbarAction.Flip or ToolbarAction.Rotate)
            {
                this.SetMainToolbarVisibility();
            }
        }

        /// <summary>
        /// Invoked when the imageEditor back to its initial state. 
        /// </summary>
        void IToolbarLayoutActions.Reset()
        {
            // Resetting the editor returns every piece of toolbar state to its start: main toolbar
            // shown, no effect chosen, default effect values, no selection, no hover highlight and
            // no ripple.
            this.SetMainToolbarVisibility();
            this.headerActions?.ShowTickView(false);
            this.selectedEffect = ImageEffect.None;
            this.canApplyEffect = false;
            this.LoadEffectValues();
            this.ResetSelectedToolbarItem();
            this.RemoveHover();
            this.RemoveRippleEffect();
        }

        /// <summary>
        /// Invoked when editor action is cancelled in the toolbar.
        /// </summary>
        /// <param name="editorAction">The editor action to be performed</param>
        void IToolbarLayoutActions.CancelEditActions(ToolbarAction? editorAction)
        {
            // Cancelling a flip or rotate leaves the toolbar as it is. Any other cancel hides the
            // tick, deselects the current icon and clears the annotation selection in the editor.
            if (editorAction is ToolbarAction.Flip or ToolbarAction.Rotate)
            {
                return;
            }

            this.headerActions?.ShowTickView(false);
            this.ResetSelectedToolbarItem();
            this.toolbarActions?.ClearSelection();
        }

        /// <summary>
        /// Invoked to check whether the toolbar contains the item with the specified name.
        /// </summary>
        /// <param name="name">Specified item name</param>
        /// <returns>Returns true if the toolbar view contains the specified toolbar item, else returns false</returns>
        bool IToolbarLayoutActions.ContainsToolbarItem(string name)
        {
            // Membership is checked by SfToolbarItem name over every created item. A null map
            // counts as not found.
            return this.toolbarItemsDictionary?.Keys.Any(i => i.Name == name) ?? false;
        }

        /// <summary>
        /// Updates the toolbar for the selected/deselected annotation. 
        /// </summary>
        /// <param name="selectedShape">The selected annotation</param>
        /// <param name="annotationSettings">The selected annotation settings</param>
        void IToolbarLayoutActions.UpdateSelectedAnnotation(IAnnotationView? selectedShape, ImageEditorAnnotationSettings? annotationSettings)
        {
            // The previous selection's toolbar is cleared first, because ResetAnnotationSelection
            // picks that toolbar from the old selectedShape and settings before they are replaced
            // here.
            this.ResetAnnotationSelection();
            this.selectedShape = selectedShape;
            this.selectedAnnotationSettings = annotationSettings;
            this.ResetSelectedToolbarItem();

            // Null settings mean the annotation was deselected. The tick is hidden, the text color
            // rectangles are made transparent, and the main toolbar returns.
            if (annotationSettings is null)
            {
                this.headerActions?.ShowTickView(false);
                this.SetTextIconRectColor("TextColor");
                this.SetTextIconRectColor("TextBackground");
                this.SetMainToolbarVisibility();
                return;
            }

            if (this.toolbarActions is not null)
            {
                // Selecting an annotation counts as an unsaved edit, so the tick is shown and all
                // other toolbars are hidden before the matching property toolbar is opened.
                this.toolbarActions.HasUnsavedEdits = true;
            }

            this.headerActions?.ShowTickView(true);
            this.HideAllToolbar();

            if (annotationSettings is ImageEditorShapeSettings shapeSettings)
            {
                // A selected shape other than a pen opens the sub toolbars of the item named after
                // its shape, such as Rectangle. All shape items share the ShapeProperty toolbar.
                if (selectedShape is not null && selectedShape.AnnotationShape != AnnotationShape.Pen)
                {
                    SfToolbarItem? toolbarItem = this.GetToolbarItem(selectedShape.AnnotationShape.ToString());

                    if (toolbarItem is not null)
                    {
                        this.ShowToolbar(toolbarItem);
                    }

                    // The order matters. The first call sets fill or stroke selection and marks
                    // the matching color swatch, the second tints the fill and stroke icons, and
                    // the third shows those icons only for shapes that can be filled.
                    this.ChangeFillRectSelection(shapeSettings.IsFilled, shapeSettings.Color);
                    this.ChangeFillRectColor(shapeSettings.Color);
                    this.ShowFilledToolbar();
                }
                else
                {
                    // A pen opens the Pen toolbar and marks the swatch that matches its color in
                    // the PenStrokeColor toolbar.
                    this.SetToolbarVisibility("Pen");
                    this.ChangeStrokeColor(shapeSettings.Color, "PenStrokeColor");
                }
            }
            else if (annotationSettings is ImageEditorTextSettings textSettings)
            {
                // For text, each text property toolbar is set to match the annotation: font
                // family, alignment, bold and italic, text color and background.
                this.SetToolbarVisibility("Text");
                this.FontFamilySelection(textSettings.TextStyle.FontFamily);
                this.SetTextAlignmentSelection(textSettings.TextAlignment.ToString());
                this.FontAttributesSelection(textSettings.TextStyle.FontAttributes);
                this.ChangeStrokeColor(textSettings.TextStyle.TextColor, "TextColor");
                // The background brush is turned into a Color so that it can be compared with the
                // color swatches.
                this.ChangeStrokeColor(ImageHelper.BrushToColorConverter(textSettings.Background), "TextBackground");
                // Delete is enabled only while a text annotation is selected. Tapping the Text
                // item itself disables it again.
                this.EnableDeleteButton(true);
            }
        }

        /// <summary>
        /// Used to set the toolbar actions and header actions objects.
        /// </summary>
        /// <param name="toolbarActions">Represents the toolbar actions</param>
        /// <param name="headerToolbarActions">Represents the header toolbar actions</param>
        void IToolbarLayoutActions.SetDependentInterfaces(IToolbarActions toolbarActions, IHeaderToolbarActions headerToolbarActions)
        {
            // Both references must be set before taps, zoom updates or saves do anything, because
            // most handlers return early while toolbarActions is null.
            this.toolbarActions = toolbarActions;
            this.headerActions = headerToolbarActions;
        }

        /// <summary>
        /// Invoked to get the current core toolbar object.
        /// </summary>
        /// <returns>Returns the current toolbar object</returns>
        ImageEditorToolbar? IToolbarLayoutActions.GetImageEditorToolbar()
        {
            return this.imageEditorToolbar;
        }

        /// <summary>
        /// Invoked to enable or disable the zoom in and zoom out buttons in the toolbar.
        /// </summary>
        void IToolbarLayoutActions.EnableDisableHeaderZoomIcons()
        {
            // Zoom icons are updated in whichever toolbar owns at least one of the zoom items:
            // here or in the header peer.
            if (((IToolbarLayoutActions)this).ContainsToolbarItem("ZoomIn") || ((IToolbarLayoutActions)this).ContainsToolbarItem("ZoomOut"))
            {
                ((IHeaderToolbarActions)this).EnableDisableZoomIcons();
            }
            else
            {
                this.headerActions?.EnableDisableZoomIcons();
            }
        }

        /// <summary>
        /// Invoked to change the selected item's state when toolbar gets or lost focus.
        /// </summary>
        /// <param name="isFocus">Denotes whether the toolbar set focus/ loss focus</param>
        void IToolbarLayoutActions.SetKeyboardFocus(bool isFocus)
        {
            // Any change of focus drops the keyboard highlight and forgets the highlighted item,
            // so the next Tab starts again from the first or last item.
            this.hasKeyboardFocus = isFocus;
            ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);
            this.keyboardItem = null;
        }

        /// <summary>
        /// Invoked to handle the item tapped when user pressed the enter key.
        /// </summary>
        /// <returns>Returns true if the item tapped logic has been processed, else return false</returns>
        bool IToolbarLayoutActions.HandleEnter()
        {
            // Enter acts only while the toolbar holds keyboard focus and an item is highlighted.
            // Otherwise false lets the editor handle the key.
            if (!this.hasKeyboardFocus || this.keyboardItem is null)
            {
                return false;
            }

            // When a text annotation's editor has focus, Enter belongs to the text input, so it is
            // not treated as a toolbar tap.
            if (this.selectedShape is TextView textView && textView.Content.IsFocused)
            {
                return false;
            }

            // The SfToolbarItem is found by scanning the map for the highlighted model item, a
            // linear reverse lookup.
            SfToolbarItem? toolbarItem = this.toolbarItemsDictionary?.FirstOrDefault(i => i.Value == this.keyboardItem).Key;

            // Hidden or disabled items ignore Enter, which matches the items that Tab navigation
            // skips.
            if (toolbarItem?.View is null || !toolbarItem.View.IsVisible || !toolbarItem.View.IsEnabled)
            {
                return false;
            }

            // Enter reuses the tap logic, with the currently selected item passed as the previous
            // item for the selection highlight.
            this.HandleItemTapped(toolbarItem, this.toolbarItem);
            return true;
        }

        /// <summary>
        /// Invoked to change the group item state when closing the bottom sheet.
        /// </summary>
        void IToolbarLayoutActions.ResetFocus()
        {
            // Unlike SetKeyboardFocus, this always returns focus to the toolbar, so Tab navigation
            // restarts inside it after the bottom sheet closes.
            this.hasKeyboardFocus = true;
            ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);
            this.keyboardItem = null;
        }

        /// <summary>
        /// Invoked to set the toolbar item focus based on keyboard tab selection.
        /// </summary>
        /// <param name="isShiftKeyPressed">Denotes whether the tab key is pressed with shift or not</param>
        /// <returns>Denotes whether the tab selection items are processed or not</returns>
        bool IToolbarLayoutActions.SetKeyboardSelectedItem(bool isShiftKeyPressed)
        {
            // Without toolbar focus, Tab is left to the editor. A failed search below sets this
            // flag to false.
            if (!this.hasKeyboardFocus)
            {
                return false;
            }

            ImageEditorToolbarItem sourceItem;
            // A toolbar built from groups is walked group by group. A plain toolbar is walked
            // through its visible toolbars in on-screen order, starting after the highlighted
            // item.
            if (this.imageEditorToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().Any())
            {
                sourceItem = this.GetKeyboardItemFromGroup(isShiftKeyPressed);
            }
            else
            {
                List<View>? visibleToolbars = this.GetVisibleToolbars(isShiftKeyPressed);

                if (this.keyboardItem is not null)
                {
                    // A highlighted item whose toolbar has since been collapsed is dropped, so
                    // navigation restarts in the toolbars that are still visible.
                    this.CheckSelectedKeyboardItemState();
                }

                // This copy is passed by reference. GetFooterKeyboardItem sets it to null after
                // passing the current item, so the next toolbar in the loop returns its first item
                // (or its last when Shift is held).
                ImageEditorToolbarItem currentSelectedItem = this.keyboardItem;
                sourceItem = null;
                if (visibleToolbars is not null)
                {
                    // The first toolbar that yields an item wins. For example, if the current item
                    // is last in the first toolbar, the second toolbar supplies its first item.
                    foreach (View toolbar in visibleToolbars)
                    {
                        sourceItem = this.GetFooterKeyboardItem(toolbar, ref currentSelectedItem, isShiftKeyPressed);
                        if (sourceItem is not null)
                        {
                            break;
                        }
                    }
                }
            }

            // Remove highlight color from the previous keyboard selected item.
            ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);

            // A found item becomes the new highlight. When nothing remains, focus moves to the
            // editor and hasKeyboardFocus turns false, so later Tab presses are refused until
            // focus is given back.
            if (sourceItem is not null)
            {
                this.keyboardItem = sourceItem;

                // Highlight keyboard-selected tool using the default theme color (applies to all image editor tools).
                ToolbarHelper.SetIconKeyboardState(this.keyboardItem, true);
                return true;
            }
            else
            {
                this.imageEditorInfo.SetKeyboardFocus(true);
                this.hasKeyboardFocus = false;
                return false;
            }
        }

        /// <summary>
        /// Invoked to update the updated settings while toolbar settings is changed.
        /// </summary>
        /// <param name="name">Name of the settings that have been changed</param>
        void IToolbarLayoutActions.UpdateToolbarSettingsChange(string name)
        {
            // The name of the changed settings property chooses what is refreshed. A null or empty
            // name reapplies background, stroke and colors to every item.
            if (name == "Background")
            {
                this.UpdateToolbarBackground();
            }
            else if (name == "IconColor")
            {
                // Color swatches keep their own colors and disabled icons keep the disabled color,
                // so only enabled non-swatch icons take the new icon color.
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem icon)
                    {
                        if (!icon.IsColorIcon && icon.IsEnabled)
                        {
                            icon.IconColor = this.imageEditorInfo.ToolbarSettings.IconColor;
                            icon.InvalidateDrawable();
                        }
                    }
                }
            }
            else if (name == "TextColor")
            {
                // Both icon and slider items show text, so both receive the text color. The
                // continue skips the slider check once an icon has been handled.
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem toolItem)
                    {
                        toolItem.TextStyle.TextColor = this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor;
                        toolItem.InvalidateDrawable();
                        continue;
                    }

                    if (item.Key.View is SliderToolBarItem sliderItem)
                    {
                        sliderItem.TextColor = this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor;
                        sliderItem.InvalidateDrawable();
                    }
                }
            }
            else if (name == "FontSize")
            {
                // Only icon items draw text with this style, so slider items are not touched for
                // font size, attributes or family.
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem toolItem)
                    {
                        toolItem.TextStyle.FontSize = this.imageEditorInfo.ToolbarSettings.TextStyle.FontSize;
                        toolItem.InvalidateDrawable();
                    }
                }
            }
            else if (name == "FontAttributes")
            {
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem toolItem)
                    {
                        toolItem.TextStyle.FontAttributes = this.imageEditorInfo.ToolbarSettings.TextStyle.FontAttributes;
                        toolItem.InvalidateDrawable();
                    }
                }
            }
            else if (name == "FontFamily")
            {
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem toolItem)
                    {
                        toolItem.TextStyle.FontFamily = this.imageEditorInfo.ToolbarSettings.TextStyle.FontFamily;
                        toolItem.InvalidateDrawable();
                    }
                }
            }
            else if (name == "DisabledColor")
            {
                // Only disabled icons use this color, so enabled icons keep their current icon
                // color.
                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem icon)
                    {
                        if (!icon.IsEnabled)
                        {
                            icon.IconColor = this.imageEditorInfo.ToolbarSettings.DisabledColor;
                            icon.InvalidateDrawable();
                        }
                    }
                }
            }
            else if (name == "Stroke")
            {
                // The stroke color is the grid's own background, which is visible in the spacing
                // between toolbars.
                this.Background = this.imageEditorInfo.ToolbarSettings.Stroke;
            }
            else if (string.IsNullOrEmpty(name))
            {
                // The full refresh reapplies stroke and backgrounds and recolors each non-swatch
                // icon according to whether it is enabled.
                this.Background = this.imageEditorInfo.ToolbarSettings.Stroke;
                this.UpdateToolbarBackground();

                foreach (KeyValuePair<SfToolbarItem, ImageEditorToolbarItem> item in this.toolbarItemsDictionary)
                {
                    if (item.Key.View is IconToolBarItem icon)
                    {
                        if (!icon.IsColorIcon)
                        {
                            icon.IconColor = icon.IsEnabled ? this.imageEditorInfo.ToolbarSettings.IconColor : this.imageEditorInfo.ToolbarSettings.DisabledColor;
                            icon.TextColor = this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor;
                            icon.InvalidateDrawable();
                        }
                    }
                    else if (item.Key.View is SliderToolBarItem sliderItem)
                    {
                        sliderItem.TextColor = this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor;
                        sliderItem.InvalidateDrawable();
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to dispose the toolbar layout.
        /// </summary>
        internal void Dispose()
        {
            // Tear-down order: each toolbar's events are removed, it is detached from its parent
            // and its handler is disconnected, and then all maps are emptied.
            if (this.toolbars is not null)
            {
                foreach (var item in this.toolbars)
                {
                    var toolbar = item.Key;
                    if (toolbar is not null)
                    {
                        // Unsubscribe toolbar events to prevent memory leaks.
                        this.UnWireEvents(toolbar);

                        // Detach from parent layout.
                        if (toolbar.Parent is Layout parentLayout)
                        {
                            // Removing the toolbar from its parent layout lets that layout drop
                            // its reference to it.
                            parentLayout.Children.Remove(toolbar);
                        }

                        // Disconnect handler and release references.
                        toolbar.Handler?.DisconnectHandler();
                        // Clearing the handler after disconnecting releases the platform view tied
                        // to this toolbar.
                        toolbar.Handler = null;
                    }
                }

                // Clear the dictionary to release all references.
                this.toolbars.Clear();
            }

            // Clear custom layout references
            if (this.customLayouts is not null)
            {
                // Custom layouts hold references to the split toolbars, so this map is emptied as
                // well.
                this.customLayouts.Clear();
            }

            // Clear toolbar item references
            if (this.toolbarItemsDictionary is not null)
            {
                this.toolbarItemsDictionary.Clear();
            }

            // Disconnect the selected toolbar item's handler
            if (this.toolbarItem is not null)
            {
                // The selected item's handler is disconnected separately, and the field is then
                // cleared so no later call can reach the disposed view.
                if (this.toolbarItem.Handler is not null)
                {
                    this.toolbarItem.Handler.DisconnectHandler();
                }

                this.toolbarItem = null;
            }

            // Removing all grid children releases the custom layouts and any toolbars still
            // attached to this grid.
            this.Children?.Clear();
        }

        /// <summary>
        /// Invoked to update the toolbars' background color.
        /// </summary>
        private void UpdateToolbarBackground()
        {
            // Plain toolbars and the custom layouts that wrap split toolbars are both painted,
            // because the custom layout's core toolbar is never added to the grid.
            foreach (KeyValuePair<SfToolbar, ImageEditorToolbar> item in this.toolbars)
            {
                item.Key.Background = this.imageEditorInfo.ToolbarSettings.Background;
            }

            foreach (KeyValuePair<SfToolbar, ToolbarCustomLayout> item in this.customLayouts)
            {
                item.Value.Background = this.imageEditorInfo.ToolbarSettings.Background;
            }
        }

        /// <summary>
        /// Invoked to create the toolbars.
        /// </summary>
        private void CreateToolbars()
        {
            // Colors are read once here and passed down, so every item created in this pass starts
            // from the same icon and disabled colors.
            Color iconColor = this.imageEditorInfo.ToolbarSettings.IconColor;
            Color disabledColor = this.imageEditorInfo.ToolbarSettings.DisabledColor;

            // Grouped models become one SfToolbar per group, placed in separate grid columns or
            // rows. Any other model becomes a single toolbar named MainToolbar.
            if (this.imageEditorToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().Any())
            {
                List<ImageEditorToolbarGroupItem>? groupIItems = this.imageEditorToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().ToList();
                this.CreateGroupToolbarItems(groupIItems, iconColor, disabledColor);
            }
            else
            {
                SfToolbar coreToolbar = new SfToolbar();
                // The main toolbar spaces its items 15 units apart, while group toolbars use 0 and
                // sub toolbar views use 10.
                coreToolbar.ItemSpacing = 15;
                coreToolbar.DefaultPadding = 0;

                // SetMainToolbarVisibility finds the main toolbar by this name. Grouped layouts
                // have no MainToolbar, so that method does nothing for them.
                coreToolbar.Name = "MainToolbar";
                coreToolbar.Orientation = ToolbarHelper.GetToolbarItemsOrientation(this.imageEditorToolbar.Orientation);
                // The toolbar joins the grid before being registered, so later visibility and
                // position changes apply to a view that is already in the layout.
                this.Add(coreToolbar);
                this.AddToolbarLayout(coreToolbar, this.imageEditorToolbar);
                // Only plain items are taken from the model here. Group items are handled by the
                // other branch.
                this.CreateToolbarItems(this.imageEditorToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>().ToList(), iconColor, disabledColor, coreToolbar);
                this.WireEvents(coreToolbar);
            }
        }

        /// <summary>
        /// Invoked to create group toolbar items.
        /// </summary>
        /// <param name="groupIItems">The group items to be added in the toolbar</param>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        private void CreateGroupToolbarItems(List<ImageEditorToolbarGroupItem> groupIItems, Color iconColor, Color disabledColor)
        {
            // Each group gets its own toolbar, and the group's position in the list becomes its
            // grid index. For example, three groups in a horizontal toolbar land in columns 0, 1
            // and 2 of row 0.
            for (int toolbarIndex = 0; toolbarIndex < groupIItems.Count(); toolbarIndex++)
            {
                ImageEditorToolbarGroupItem? girdItem = groupIItems[toolbarIndex];

                SfToolbar? coreToolbar = new SfToolbar();
                // Group toolbars use no item spacing or padding, so the group's own alignment
                // decides where the items sit.
                coreToolbar.ItemSpacing = 0;
                coreToolbar.DefaultPadding = 0;

                if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    // One definition is added for each group, so the grid grows a column
                    // (horizontal) or a row (vertical) per group.
                    this.ColumnDefinitions.Add(new ColumnDefinition());
                    this.Add(coreToolbar, toolbarIndex, 0);
                }
                else
                {
                    this.RowDefinitions.Add(new RowDefinition());
                    this.Add(coreToolbar, 0, toolbarIndex);
                }

                // The item flow follows the model toolbar's orientation.
                coreToolbar.Orientation = ToolbarHelper.GetToolbarItemsOrientation(this.imageEditorToolbar.Orientation);
                this.AddToolbarLayout(coreToolbar, this.imageEditorToolbar);
                this.CreateToolbarItems(girdItem.Items, iconColor, disabledColor, coreToolbar);

                // The group's alignment is applied to every item in it, replacing the per-item
                // alignment that CreateToolbarItem set.
                ToolbarItemAlignment alignment = ToolbarHelper.GetToolbarAlignment(girdItem.Alignment);
                foreach (BaseToolbarItem item in coreToolbar.Items)
                {
                    item.Alignment = alignment;
                }

                // Events are wired after the items exist, because WireEvents checks whether the
                // toolbar holds a slider.
                this.WireEvents(coreToolbar);
            }
        }

        /// <summary>
        /// Invoked to create toolbar items in a specified toolbar object.
        /// </summary>
        /// <param name="toolbarItems">The toolbar items to be added </param>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        /// <param name="toolbar">The core toolbar object in which the toolbar items are added</param>
        private void CreateToolbarItems(List<ImageEditorToolbarItem> toolbarItems, Color iconColor, Color disabledColor, SfToolbar toolbar)
        {
            // Items are created in model order, which is also the order Tab navigation walks
            // through them.
            foreach (ImageEditorToolbarItem editorToolbarItem in toolbarItems)
            {
                this.CreateToolbarItem(iconColor, disabledColor, toolbar, editorToolbarItem);
            }
        }

        /// <summary>
        /// Invoked to create sub toolbar items view.
        /// </summary>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        /// <param name="editorToolbarItem">The image toolbar item</param>
        /// <param name="subToolbar">The sub toolbar</param>
        private void CreateSubToolbarIteams(Color iconColor, Color disabledColor, ImageEditorToolbarItem editorToolbarItem, ImageEditorToolbar subToolbar)
        {
            // A sub toolbar with no items creates nothing and keeps a null ToolbarView, so
            // CreateSubToolbarsItemView will try it again on a later show.
            if (subToolbar.ToolbarItems is null)
            {
                return;
            }

            // A grouped sub toolbar is built like a grouped main toolbar, adding group columns or
            // rows to this grid.
            if (subToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().Any())
            {
                List<ImageEditorToolbarGroupItem>? groupItems = subToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>().ToList();
                this.CreateGroupToolbarItems(groupItems, iconColor, disabledColor);
            }
            else
            {
                SfToolbar? coreToolbar = null;
                string toolbarItemName = editorToolbarItem.Name;
                // Every shape item shares a single ShapeProperty toolbar. The first shape creates
                // it, and later shapes only point their model at it instead of creating
                // duplicates.
                if (editorToolbarItem.Name is "Rectangle" or "Circle" or "Line" or "Arrow" or "DoubleArrow" or "Dotted" or "DottedArrow" or "DottedDoubleArrow" or "Polygon" or "Polyline")
                {
                    // To identify the shape related toolbar items and add to same toolbar to avoid extra sub toolbar.
                    coreToolbar = this.GetToolbar("ShapeProperty");
                    toolbarItemName = "ShapeProperty";
                }
                else if (editorToolbarItem.Name is "Brightness" or "Contrast" or "Hue" or "Saturation" or "Exposure" or "Opacity" or "Blur" or "Sharpen")
                {
                    // To identify the slider related toolbar items and add to same toolbar to avoid extra sub toolbar.
                    coreToolbar = this.GetToolbar("EffectsSlider");
                    toolbarItemName = "EffectsSlider";
                }

                // An existing shared toolbar is only linked to this model, which sets its
                // ToolbarView and keeps the first model in the map, and then the method returns
                // before a second child could be added.
                if (coreToolbar is null)
                {
                    coreToolbar = this.CreateToolbarView(iconColor, disabledColor, subToolbar, toolbarItemName);
                }
                else
                {
                    this.AddToolbarLayout(coreToolbar, subToolbar);
                    return;
                }

                // A newly created view is registered before the separator check, because the
                // custom layout path reads its spacing, orientation and visibility.
                this.AddToolbarLayout(coreToolbar, subToolbar);

                // For sub toolbar having separator, create sf toolbar as custom layout to allow the separator visibility based
                // on base toolbar size.
                bool hasSeparator = subToolbar.ToolbarItems.Any(i => i.Name == "Separator");
                // Sub toolbars named Effects, ShapeStrokeColor, PenStrokeColor, TextColor or Text
                // that contain a separator are split into several toolbars inside a custom layout.
                // All other sub toolbars go into the grid as they are.
                if (hasSeparator && toolbarItemName is "Effects" or "ShapeStrokeColor" or "PenStrokeColor" or "TextColor" or "Text")
                {
                    this.CreateCustomToolbarLayout(subToolbar, coreToolbar);
                }
                else
                {
                    this.Add(coreToolbar);
                }
            }
        }

        /// <summary>
        /// Invoked to create a custom toolbar layout.
        /// </summary>
        /// <param name="subToolbar">The toolbar which to be created in custom layout</param>
        /// <param name="subCoreToolbar">The toolbar object in which the toolbar items are added to use it from the custom layout</param>
        private void CreateCustomToolbarLayout(ImageEditorToolbar subToolbar, SfToolbar subCoreToolbar)
        {
            // The item list is cut into chunks at each separator, and each chunk becomes its own
            // SfToolbar inside a ToolbarCustomLayout.
            var customToolbars = new List<SfToolbar>();
            var customToolbar = new SfToolbar
            {
                ItemSpacing = subCoreToolbar.ItemSpacing,
                DefaultPadding = 0
            };

            customToolbars.Add(customToolbar);

            foreach (ImageEditorToolbarItem item in subToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>())
            {
                // Items whose view could not be created have no SfToolbarItem and are left out of
                // every chunk.
                if (item.ToolbarItem is null)
                {
                    continue;
                }

                if (item.Name == "Separator")
                {
                    var newCustomToolbar = new SfToolbar
                    {
                        ItemSpacing = subCoreToolbar.ItemSpacing,
                        DefaultPadding = 0
                    };

                    // The first separator stays at the end of the first chunk while that chunk has
                    // fewer than three items; otherwise it starts the next chunk. Items A, B,
                    // separator, C, separator, D give the chunks [A, B, separator], [C] and
                    // [separator, D].
                    if (customToolbars.Count == 1 && customToolbar.Items?.Count < 3)
                    {
                        customToolbar.Items?.Add(item.ToolbarItem);
                    }
                    else
                    {
                        newCustomToolbar.Items?.Add(item.ToolbarItem);
                    }

                    // Whatever follows the separator goes into the new chunk.
                    customToolbar = newCustomToolbar;

                    customToolbars.Add(customToolbar);
                }
                else
                {
                    customToolbar.Items?.Add(item.ToolbarItem);
                }
            }

            // Orientation decides whether the chunks are stacked in rows or placed in columns
            // inside the custom layout.
            var isHorizontal = this.imageEditorToolbar?.Orientation == ToolbarOrientation.Horizontal;

            // The custom layout starts with the same visibility as the core toolbar it stands in
            // for.
            var toolbarCustomLayout = new ToolbarCustomLayout(isHorizontal)
            {
                IsVisible = subCoreToolbar.IsVisible
            };

            // The main toolbar event is used for this.
            this.WireEvents(subCoreToolbar);

            var toolbarBackground = this.imageEditorInfo.ToolbarSettings.Background;
            foreach (var toolbar in customToolbars)
            {
                // Each chunk is centered and copies the core toolbar's orientation and background,
                // so the split toolbars look like one.
                toolbar.HorizontalOptions = LayoutOptions.Center;
                toolbar.VerticalOptions = subCoreToolbar.VerticalOptions;
                toolbar.Orientation = subCoreToolbar.Orientation;
                toolbar.Background = toolbarBackground;

                // The main toolbar event is used for this.
                this.WireEvents(toolbar);
                toolbarCustomLayout.Add(toolbar);

                // In a vertical layout, chunks are aligned to the top instead of using the core
                // toolbar's vertical option.
                if (!isHorizontal)
                {
                    toolbar.VerticalOptions = LayoutOptions.Start;
                }
            }

            // The custom layout's cross-axis size is requested from the sub toolbar model with
            // zero spacing: height for horizontal toolbars, width for vertical ones.
            if (this.imageEditorToolbar?.Orientation == ToolbarOrientation.Horizontal)
            {
                var toolbarSize = ToolbarHelper.GetToolbarSize(subToolbar, isHorizontal, rowColumnSpacing: 0);
                toolbarCustomLayout.HeightRequest = toolbarSize;
            }
            else
            {
                var toolbarSize = ToolbarHelper.GetToolbarSize(subToolbar, isHorizontal, rowColumnSpacing: 0);
                toolbarCustomLayout.WidthRequest = toolbarSize;
            }

            // The model's ToolbarView now points to the custom layout, so ShowToolbar and
            // HideToolbar place and toggle the layout. The map from core toolbar to layout lets a
            // core toolbar's visibility change reach the layout too.
            subToolbar.ToolbarView = toolbarCustomLayout;
            toolbarCustomLayout.Background = toolbarBackground;
            // TryAdd keeps the first layout if the same core toolbar is ever split again.
            this.customLayouts?.TryAdd(subCoreToolbar, toolbarCustomLayout);
            this.Add(toolbarCustomLayout);
        }

        /// <summary>
        /// Invoked to create a toolbar view.
        /// </summary>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        /// <param name="subToolbar">The sub toolbar as toolbar view object</param>
        /// <param name="toolbarName">The toolbar view name</param>
        /// <returns>Returns the created toolbar view object</returns>
        private SfToolbar CreateToolbarView(Color iconColor, Color disabledColor, ImageEditorToolbar subToolbar, string toolbarName)
        {
            // The name given here is the one GetToolbar searches for, normally the parent item's
            // name or a shared name such as ShapeProperty.
            SfToolbar subToolbarView = new SfToolbar();
            subToolbarView.Name = toolbarName;
            subToolbarView.ItemSpacing = 10;
            subToolbarView.DefaultPadding = 0;
            // New sub toolbar views start hidden, and the model's IsVisible is turned off with
            // them.
            this.SetToolbarViewVisibility(subToolbarView, subToolbar, false);
            subToolbarView.Orientation = ToolbarHelper.GetToolbarItemsOrientation(this.imageEditorToolbar.Orientation);
            // Slider items created here set the toolbar's size themselves, which is why
            // AddToolbarLayout skips sizing for slider toolbar names.
            this.CreateToolbarItems(subToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>().ToList(), iconColor, disabledColor, subToolbarView);
            this.WireEvents(subToolbarView);

            return subToolbarView;
        }

        /// <summary>
        /// Invoked to create individual toolbar items and add to the specified toolbar object.
        /// </summary>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        /// <param name="toolbar">The toolbar in which the toolbar item is added</param>
        /// <param name="editorToolbarItem">The image editor toolbar item</param>
        private void CreateToolbarItem(Color iconColor, Color disabledColor, SfToolbar toolbar, ImageEditorToolbarItem editorToolbarItem)
        {
            // A view is built only when the model has none. Named slider items get a slider, and
            // everything else gets an icon.
            SfToolbarItem item = new SfToolbarItem();
            if (editorToolbarItem.View is null)
            {
                bool isHorizontal = this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal;
                if (editorToolbarItem.Name is "EffectsSlider" or "ShapeStrokeThicknessSlider" or "PenStrokeThicknessSlider" or "ShapeStrokeOpacitySlider" or "PenStrokeOpacitySlider" or "TextColorOpacitySlider" or "TextBackgroundOpacitySlider")
                {
                    this.CreateSliderToolbarItem(toolbar, editorToolbarItem, isHorizontal);
                }
                else
                {
                    this.CreateIconToolbarItem(iconColor, disabledColor, editorToolbarItem, isHorizontal);
                }
            }

            // If no view resulted, the item gets no SfToolbarItem and is missing from the item
            // map, so name lookups cannot find it.
            if (editorToolbarItem.View is null)
            {
                return;
            }

            // The model keeps a link to its SfToolbarItem so that CreateCustomToolbarLayout can
            // move the same items into chunk toolbars.
            editorToolbarItem.ToolbarItem = item;
            item.View = editorToolbarItem.View;

            // Item must have name.
            item.Name = editorToolbarItem.Name;
            // Horizontal toolbars center their items, while vertical toolbars align them to the
            // start.
            item.Alignment = this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal ? ToolbarItemAlignment.Center : ToolbarItemAlignment.Start;
            // The view starts in the model's enabled and visible state. Later changes go through
            // SetToolbarItemEnableState and SetToolbarItemVisibility.
            editorToolbarItem.View.IsEnabled = editorToolbarItem.IsEnabled;
            editorToolbarItem.View.IsVisible = editorToolbarItem.IsVisible;

            item.IsEnabled = editorToolbarItem.IsEnabled;
            toolbar.Items?.Add(item);
            // TryAdd keeps the first mapping if the same SfToolbarItem is ever registered twice.
            this.toolbarItemsDictionary?.TryAdd(item, editorToolbarItem);
        }

        /// <summary>
        /// Invoked to create icon toolbar items.
        /// </summary>
        /// <param name="iconColor">The icon color of the toolbar item</param>
        /// <param name="disabledColor">The disabled color of the toolbar item</param>
        /// <param name="editorToolbarItem">Represents the image editor toolbar item</param>
        /// <param name="isHorizontal">Denotes whether the toolbar orientation is set to horizontal</param>
        private void CreateIconToolbarItem(Color iconColor, Color disabledColor, ImageEditorToolbarItem editorToolbarItem, bool isHorizontal)
        {
            PathF? path = null;
            // Color swatches and opacity items draw no path. Every other item draws the path that
            // the helper returns for its name.
            if (editorToolbarItem.Name != "Color" && editorToolbarItem.Name != "PenStrokeOpacity" && editorToolbarItem.Name != "ShapeStrokeOpacity" && editorToolbarItem.Name != "TextColorOpacity" && editorToolbarItem.Name != "TextBackgroundOpacity")
            {
                path = PathBuilder.Build(ToolbarHelper.GetPathData(editorToolbarItem.Name));
            }

            string text = editorToolbarItem.Text;
            ImageEditorTextStyle textStyle = this.imageEditorInfo.ToolbarSettings.TextStyle;

            // The icon color depends on the model's enabled state when the item is created: the
            // icon color if enabled, the disabled color if not.
            Color currentIconColor = editorToolbarItem.IsEnabled ? iconColor : disabledColor;

            IconToolBarItem toolBarItem = new IconToolBarItem(path, currentIconColor, textStyle.TextColor, editorToolbarItem.Name, textStyle, text);

            // Items with a label are widened to fit the measured text plus 5 units, but never to
            // less than the icon width. With an icon width of 40, a text width of 52 gives 57 and
            // a text width of 30 gives 40.
            if (!string.IsNullOrEmpty(text) && textStyle is not null)
            {
                double padding = 5.0;
                float textFontSize = (float)ImageHelper.GetTextFontSize(textStyle.FontSize, true);
                ImageEditorTextStyle textStyle2 = ImageHelper.GetTextStyle(textStyle, textFontSize);
                var textLength = Syncfusion.Maui.Graphics.Internals.TextMeasurer.CreateTextMeasurer().MeasureText(text, textStyle2).Width + padding;
                toolBarItem.WidthRequest = textLength < this.imageEditorInfo.ToolbarSettings.IconSize.Width ? this.imageEditorInfo.ToolbarSettings.IconSize.Width : textLength;
            }
            else
            {
                toolBarItem.WidthRequest = this.imageEditorInfo.ToolbarSettings.IconSize.Width;
            }

            toolBarItem.HeightRequest = this.imageEditorInfo.ToolbarSettings.IconSize.Height;

            // Separators swap width and height between orientations. Only horizontal separators
            // receive the separator icon color.
            if (editorToolbarItem.Name == "Separator")
            {
                toolBarItem.IsSeparator = true;
                if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    toolBarItem.WidthRequest = ToolbarHelper.GetSeparatorWidth();
                    toolBarItem.HeightRequest = ToolbarHelper.GetSeparatorHeight(this.imageEditorInfo.ToolbarSettings.IconSize.Height);
                    toolBarItem.IconColor = this.imageEditorInfo.ToolbarSettings.SeparatorIconColor;
                }
                else
                {
                    toolBarItem.HeightRequest = ToolbarHelper.GetSeparatorWidth();
                    toolBarItem.WidthRequest = ToolbarHelper.GetSeparatorHeight(this.imageEditorInfo.ToolbarSettings.IconSize.Height);
                }
            }

            // A model color turns the item into a swatch. IsColorIcon keeps it out of the
            // icon-color refreshes in UpdateToolbarSettingsChange and marks it for swatch
            // matching.
            if (editorToolbarItem.Color is not null)
            {
                toolBarItem.IconColor = editorToolbarItem.Color;
                toolBarItem.IsColorIcon = true;
            }

            // Fill and stroke icons start with the default annotation color until
            // ChangeFillRectColor tints them with the selected shape's color.
            if (editorToolbarItem.Name is "ShapeFill" or "ShapeStroke")
            {
                toolBarItem.IconColor = ImageHelper.GetAnnotationDefaultColor();

                if (editorToolbarItem.Name == "ShapeStroke")
                {
                    toolBarItem.IsShapeStroke = true;
                }
            }

            // Opacity items are transparent swatches. SetAnnotationColor skips transparent
            // swatches when it marks the selected color.
            if (editorToolbarItem.Name is "PenStrokeOpacity" or "ShapeStrokeOpacity" or "TextColorOpacity" or "TextBackgroundOpacity")
            {
                toolBarItem.IconColor = Colors.Transparent;
                toolBarItem.IsColorIcon = true;
            }

            // The created view is stored on the model, where CreateToolbarItem picks it up to
            // build the SfToolbarItem.
            editorToolbarItem.View = toolBarItem;
        }

        /// <summary>
        /// Invoked to create slider toolbar items.
        /// </summary>
        /// <param name="toolbar">The toolbar in which the toolbar item is added</param>
        /// <param name="editorToolbarItem">Represents the image editor toolbar item</param>
        /// <param name="isHorizontal">Denotes whether the toolbar orientation is set to horizontal</param>
        private void CreateSliderToolbarItem(SfToolbar toolbar, ImageEditorToolbarItem editorToolbarItem, bool isHorizontal)
        {
            SliderToolBarItem? slider = null;
            if (editorToolbarItem.Name == "EffectsSlider")
            {
                // Only one effects slider exists. When the EffectsSlider toolbar already holds a
                // slider view, no new slider is created.
                var toolbarItem = this.GetToolbar("EffectsSlider")?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.View is SliderToolBarItem)?.View;
                if (toolbarItem is SliderToolBarItem item)
                {
                    // View already created.
                    editorToolbarItem.View = slider;
                    return;
                }

                // The effects slider runs from -1 to 1 and starts at the neutral value 0. Its
                // deferred updates, with a 100 ms delay, limit how often dragging reaches
                // OnSliderValueChanged and ApplyEffect.
                slider = new SliderToolBarItem(isHorizontal, this.imageEditorToolbar.Position, this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor, this.imageEditorInfo.IsRTL);
                slider.Slider.Minimum = -1;
                slider.Slider.Maximum = 1;
                slider.Slider.Value = 0;
                slider.Slider.EnableDeferredUpdate = true;
                slider.Slider.DeferredUpdateDelay = 100;
            }
            else if (editorToolbarItem.Name is "ShapeStrokeThicknessSlider" or "PenStrokeThicknessSlider")
            {
                // The stroke thickness slider runs from 0.1 to 20 with a default of 3.
                // OnStrokeThicknessTapped lowers the maximum to 10 for polygons and polylines.
                slider = new SliderToolBarItem(isHorizontal, this.imageEditorToolbar.Position, this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor, this.imageEditorInfo.IsRTL);
                slider.Text = SfImageEditorResources.GetLocalizedString("Stroke");
                slider.Slider.Minimum = 0.1;
                slider.Slider.Maximum = 20;
                slider.Slider.Value = 3;
            }
            else
            {
                // Opacity sliders run from 0 to 1 and start fully opaque.
                slider = new SliderToolBarItem(isHorizontal, this.imageEditorToolbar.Position, this.imageEditorInfo.ToolbarSettings.TextStyle.TextColor, this.imageEditorInfo.IsRTL);
                slider.Text = SfImageEditorResources.GetLocalizedString("Opacity");
                slider.Slider.Minimum = 0.0;
                slider.Slider.Maximum = 1;
                slider.Slider.Value = 1;
            }

            // Every slider uses one handler, which tells them apart by the named toolbar that
            // contains the sender.
            slider.Slider.ValueChanged += this.OnSliderValueChanged;
            // The toolbar's cross-axis size is applied to both the toolbar and the slider, with
            // the slider 0.5 smaller. The slider's length comes from the helper's fixed slider
            // width.
            double toolbarSize = ToolbarHelper.GetToolbarSize(this.imageEditorToolbar, isHorizontal, true);
            double sliderWidth = ToolbarHelper.GetSliderWidth();

            if (isHorizontal)
            {
                toolbar.HeightRequest = toolbarSize;
                slider.HeightRequest = toolbarSize - 0.5;
                slider.WidthRequest = sliderWidth;
            }
            else
            {
                // In a vertical toolbar the roles swap: the toolbar gets the size as its width,
                // and the inner slider control also receives that width.
                toolbar.WidthRequest = toolbarSize;
                slider.WidthRequest = toolbarSize - 0.5;
                slider.Slider.WidthRequest = toolbarSize - 0.5;
                slider.HeightRequest = sliderWidth;
            }

            // The slider becomes the model's view, and CreateToolbarItem wraps it in an
            // SfToolbarItem.
            editorToolbarItem.View = slider;
        }

        /// <summary>
        /// Invoked to add the toolbles as a layout.
        /// </summary>
        /// <param name="toolbar">The toolbar which to be added as layout</param>
        /// <param name="imageEditorToolbar">The image editor toolbar</param>
        private void AddToolbarLayout(SfToolbar toolbar, ImageEditorToolbar imageEditorToolbar)
        {
            // Slider toolbars already received their size while their items were created, so they
            // are excluded here to keep that size from being overwritten.
            if (toolbar.Name != "EffectsSlider" && toolbar.Name != "ShapeStrokeThickness" && toolbar.Name != "PenStrokeThickness" && toolbar.Name != "PenStrokeOpacity" && toolbar.Name != "ShapeStrokeOpacity" && toolbar.Name != "TextColorOpacity" && toolbar.Name != "TextBackgroundOpacity")
            {
                // Other toolbars are sized from their model: height for horizontal layouts, width
                // for vertical ones.
                double toolbarSize = ToolbarHelper.GetToolbarSize(imageEditorToolbar, true);
                if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
                {
                    toolbar.HeightRequest = toolbarSize;
                }
                else
                {
                    toolbar.WidthRequest = toolbarSize;
                }
            }

            // To reduce the space between the icon and right side selection.
            if (toolbar.Name is "ShapeStrokeColor" or "PenStrokeColor" or "TextColor" or "TextBackground")
            {
                toolbar.ItemSpacing = 0;
            }

            toolbar.Background = this.imageEditorInfo.ToolbarSettings.Background;
            // The model is linked back to its view, and the toolbar map gains the entry. TryAdd
            // keeps the first model when several share one view, such as ShapeProperty.
            imageEditorToolbar.ToolbarView = toolbar;
            this.toolbars.TryAdd(toolbar, imageEditorToolbar);
        }

        /// <summary>
        /// Invoked to register pointer event in the toolbar.
        /// </summary>
        /// <param name="toolbar">The toolbar</param>
        private void WireEvents(SfToolbar toolbar)
        {
            // Toolbars holding a slider receive no tap or pointer handlers. Their input goes
            // through the slider's ValueChanged.
            if (toolbar.Items is not null && toolbar.Items.OfType<SfToolbarItem>().Any(i => i.View is SliderToolBarItem))
            {
                return;
            }

            toolbar.Tapped += this.OnToolbarItemTapped;
            toolbar.ItemTouchInteraction += this.OnToolbarItemTouchInteraction;
        }

        /// <summary>
        /// Invoked to get the effect value.
        /// </summary>
        /// <returns>Returns the effect value</returns>
        private double GetEffectValue()
        {
            // With no stored values the result is 0. ImageEffect.None has no entry, so it also
            // yields 0.
            if (this.effectValue is null)
            {
                return 0;
            }

            return this.effectValue.GetValueOrDefault(this.selectedEffect);
        }

        /// <summary>
        /// Invoked to load the effect values.
        /// </summary>
        private void LoadEffectValues()
        {
            // A new map holds the neutral values: 1 for opacity and 0 for every other effect. Each
            // fresh ApplyEffect selection starts the slider from these values.
            this.effectValue = new Dictionary<ImageEffect, double>
            {
                { ImageEffect.Brightness, 0 },
                { ImageEffect.Blur, 0 },
                { ImageEffect.Opacity, 1 },
                { ImageEffect.Contrast, 0 },
                { ImageEffect.Saturation, 0 },
                { ImageEffect.Hue , 0 },
                { ImageEffect.Exposure , 0 },
                { ImageEffect.Sharpen ,0 }
            };
        }

        /// <summary>
        /// Triggers when the toolbar item selected.
        /// </summary>
        /// <param name="sender">Represents the sender object</param>
        /// <param name="e">Event args</param>
        private void OnToolbarItemTapped(object? sender, ToolbarTappedEventArgs e)
        {
            // Taps from the toolbar library and Enter presses from HandleItemTapped share the same
            // path.
            this.HandleItemTapped(e.NewToolbarItem, e.PreviousToolbarItem);
        }

        /// <summary>
        /// Invoked to handle the item tapped action.
        /// </summary>
        /// <param name="tappedItem">The tapped item</param>
        /// <param name="previousItem">The previously tapped item</param>
        private void HandleItemTapped(SfToolbarItem? tappedItem, SfToolbarItem? previousItem)
        {
            // Taps are ignored until SetDependentInterfaces has supplied the action object.
            if (this.toolbarActions is null)
            {
                return;
            }

            // applySelection decides whether the tapped icon is shown as selected.
            // setSelectedToolbarItem turns false for one-shot items that must not replace the
            // current selected item.
            var applySelection = false;
            var setSelectedToolbarItem = true;
            if (tappedItem is not null)
            {
                ImageEditorToolbarItem? toolbarItem = this.GetImageToolbarItem(tappedItem);
                var eventArgs = new ToolbarItemSelectedEventArgs
                {
                    ToolbarItem = toolbarItem
                };

                // When the editor's ToolbarItemSelected event reports the tap as handled,
                // processing stops here, with no action and no change to selection or keyboard
                // state.
                if (this.imageEditorInfo.RaiseToolbarItemSelectedEvent(eventArgs))
                {
                    return;
                }

                // A null list of sub toolbars counts as having none.
                bool hasSubToolbar = toolbarItem?.SubToolbars?.Count > 0;
                // Items are dispatched by their name string, so renaming an item changes which
                // handler runs.
                switch (tappedItem.Name)
                {
                    case "Browse":
                    case "Undo":
                    case "Redo":
                    case "ZoomOut":
                    case "ZoomIn":
                    case "Reset":
                    case "Save":
                    case "SaveEdit":
                        this.OnHeaderToolbarItemTapped(tappedItem, hasSubToolbar, ref applySelection);
                        break;
                    case "Crop":
                    case "custom":
                    case "original":
                    case "ellipse":
                    case "circle":
                    case "square":
                    case "3:1":
                    case "3:2":
                    case "4:3":
                    case "5:4":
                    case "7:5":
                    case "16:9":
                    case "Rotate":
                    case "FlipHorizontal":
                    case "FlipVertical":
                        this.OnCropToolbarItemTapped(tappedItem, hasSubToolbar, ref applySelection);
                        break;
                    case "Shape":
                    case "Rectangle":
                    case "Circle":
                    case "Arrow":
                    case "Line":
                    case "Dotted":
                    case "DoubleArrow":
                    case "DottedArrow":
                    case "DottedDoubleArrow":
                    case "Polygon":
                    case "Polyline":
                    case "ShapeStrokeThickness":
                    case "ShapeStrokeColor":
                    case "ShapeFill":
                    case "ShapeStroke":
                        this.OnShapeToolbarItemTapped(tappedItem, hasSubToolbar, ref applySelection, ref setSelectedToolbarItem);
                        break;
                    case "Pen":
                    case "PenStrokeThickness" :
                    case "PenStrokeColor":
                        this.OnPenToolbarItemTapped(tappedItem, hasSubToolbar, ref applySelection);
                        break;
                    // Effects toggles its sub toolbars. Opening it first returns to the main
                    // toolbar, which closes any other open sub toolbar.
                    case "Effects":
                        if (hasSubToolbar)
                        {
                            if (!ToolbarHelper.IsIconSelected(tappedItem))
                            {
                                this.SetMainToolbarVisibility();
                                this.ShowToolbar(tappedItem);
                                applySelection = true;
                            }
                            else
                            {
                                this.HideToolbar(tappedItem);
                                this.ResetSelectedToolbarItem();
                            }
                        }

                        break;
                    case "Blur":
                    case "Contrast":
                    case "Sharpen":
                    case "Brightness":
                    case "Saturation":
                    case "Hue":
                    case "Opacity":
                    case "Exposure":
                        // ApplyEffect returns false when the same effect is tapped again, so the
                        // icon loses its selected look as the slider hides.
                        applySelection = this.ApplyEffect(tappedItem);
                        break;
                    case "Text":
                    case "AddText":
                    case "FontFamily":
                    case "TextAlignment":
                    case "FontAttributes":
                    case "TextColor":
                    case "TextBackground":
                    case "Start":
                    case "Center":
                    case "End":
                    case "DefaultText":
                    case "Handlee":
                    case "PinyonScript":
                    case "KaushanScript":
                    case "Boogaloo":
                    case "Bold":
                    case "Italic":
                        this.OnTextToolbarItemTapped(tappedItem, hasSubToolbar, ref applySelection, ref setSelectedToolbarItem);
                        break;
                    // Back discards the pending edit in the editor and restores the main toolbar,
                    // clearing the unsaved state and the tick.
                    case "Back":
                        this.toolbarActions.CancelEdit();
                        this.SetMainToolbarVisibility();
                        this.toolbarActions.HasUnsavedEdits = false;
                        this.headerActions?.ShowTickView(false);
                        break;
                    // Delete clears the text color rectangles before the annotation is removed,
                    // then returns to the main toolbar.
                    case "Delete":
                        this.headerActions?.ShowTickView(false);
                        this.SetTextIconRectColor("TextColor");
                        this.SetTextIconRectColor("TextBackground");
                        this.toolbarActions.DeleteAnnotaion();
                        this.SetMainToolbarVisibility();
                        break;
                    // A swatch with no sub toolbar applies its color at once and is not recorded
                    // as selected. This keeps the parent item, such as TextColor, in toolbarItem,
                    // which SetAnnotationColor reads for text.
                    case "Color":
                        if (hasSubToolbar)
                        {
                            this.ShowSubToolbar(tappedItem, out applySelection);
                        }
                        else
                        {
                            this.SetAnnotationColor(tappedItem);
                            setSelectedToolbarItem = false;
                        }

                        break;
                    // Opacity items toggle their own selection in OnOpacityIconTapped, so they do
                    // not replace the selected item either.
                    case "ShapeStrokeOpacity":
                    case "PenStrokeOpacity":
                    case "TextColorOpacity":
                    case "TextBackgroundOpacity":
                        this.OnOpacityIconTapped(tappedItem);
                        setSelectedToolbarItem = false;
                        break;
                    // Any other item that has sub toolbars toggles them: the first tap shows them,
                    // and the next tap hides them and clears the selection.
                    default:
                        if (hasSubToolbar)
                        {
                            if (!ToolbarHelper.IsIconSelected(tappedItem))
                            {
                                this.ShowToolbar(tappedItem);
                                applySelection = true;
                            }
                            else
                            {
                                this.HideToolbar(tappedItem);
                                this.ResetSelectedToolbarItem();
                            }
                        }

                        break;
                }

                // A tap ends keyboard mode and makes the tapped item the keyboard anchor, so a
                // later Tab continues from it.
                this.ClearKeyboardSelection();
                this.keyboardItem = this.toolbarItemsDictionary[tappedItem];
                // Focus goes back to the editor after the tap so that it keeps receiving key
                // input.
                this.imageEditorInfo.SetFocus();

                if (!setSelectedToolbarItem)
                {
                    return;
                }

                // The tapped item becomes the current selection, and the helper moves the selected
                // look from the previous item.
                this.toolbarItem = tappedItem;
                ToolbarHelper.SetIconSelection(tappedItem, previousItem, true, applySelection);
            }
        }

        /// <summary>
        /// Invoked to set the text icon's rect color.
        /// </summary>
        /// <param name="toolbarName">Specifies which item's rect has to be updated</param>
        private void SetTextIconRectColor(string toolbarName)
        {
            // Making a text property icon's color rectangle transparent removes the color preview
            // when no text annotation is selected.
            SfToolbar? toolbar = this.GetToolbar("Text");
            if (toolbar is null)
            {
                return;
            }

            SfToolbarItem? toolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == toolbarName);
            if (toolbarItem?.View is IconToolBarItem iconToolbarItem)
            {
                iconToolbarItem.SetSelectedColor(Colors.Transparent);
            }
        }

        /// <summary>
        /// Invoked to handle the header toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        /// <param name="hasSubToolbar">Denotes whether the sub toolbar is present or not</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        private void OnHeaderToolbarItemTapped(SfToolbarItem toolbarItem, bool hasSubToolbar, ref bool applySelection)
        {
            if (this.toolbarActions is null)
            {
                return;
            }

            // A header item that has sub toolbars just toggles them. Otherwise its name picks a
            // single editor command.
            if (hasSubToolbar)
            {
                this.ShowSubToolbar(toolbarItem, out applySelection);
            }
            else
            {
                switch (toolbarItem.Name)
                {
                    case "Browse":
                        this.toolbarActions.ShowImagePicker();
                        break;
                    case "Undo":
                        this.toolbarActions.Undo();
                        break;
                    case "Redo":
                        this.toolbarActions.Redo();
                        break;
                    case "ZoomOut":
                        // Each zoom tap moves the level by 0.5 from the current one. For example,
                        // 2.0 goes to 1.5 or 2.5, and EnableDisableZoomIcons later enforces the 1
                        // to maximum limits on the buttons.
                        this.toolbarActions.ZoomTo(this.toolbarActions.GetCurrentZoomLevel() - 0.5);
                        break;
                    case "ZoomIn":
                        this.toolbarActions.ZoomTo(this.toolbarActions.GetCurrentZoomLevel() + 0.5);
                        break;
                    case "Reset":
                        this.toolbarActions.Reset();
                        break;
                    case "Save":
                        this.toolbarActions.Save();
                        break;
                    case "SaveEdit":
                        this.toolbarActions.SaveEdit();
                        break;
                }
            }
        }

        /// <summary>
        /// Invoked to handle the crop toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        /// <param name="hasSubToolbar">Denotes whether the sub toolbar is present or not</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        private void OnCropToolbarItemTapped(SfToolbarItem toolbarItem, bool hasSubToolbar, ref bool applySelection)
        {
            if (this.toolbarActions is null)
            {
                return;
            }

            switch (toolbarItem.Name)
            {
                case "Crop":
                    // Crop toggles: the first tap returns to the main toolbar and opens the crop
                    // sub toolbars, and the second tap hides them and the tick.
                    if (!ToolbarHelper.IsIconSelected(toolbarItem))
                    {
                        if (hasSubToolbar)
                        {
                            this.SetMainToolbarVisibility();
                            this.ShowToolbar(toolbarItem);
                        }

                        applySelection = true;
                    }
                    else
                    {
                        if (hasSubToolbar)
                        {
                            this.headerActions?.ShowTickView(false);
                            this.HideToolbar(toolbarItem);
                        }

                        this.ResetSelectedToolbarItem();
                    }

                    // The editor is remeasured because the toolbar size it reserves includes the
                    // crop sub toolbars while they are visible.
                    this.imageEditorInfo.InvalidateMeasure();
                    break;

                case "custom":
                case "original":
                case "ellipse":
                case "circle":
                case "square":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // Free-form and shape crops map their item name to a crop type, show the
                        // tick for the pending crop, and mark the item as selected.
                        this.toolbarActions.Crop(ToolbarHelper.GetCropType(toolbarItem.Name));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "3:1":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // Ratio crops pass width and height as a Point, so 3:1 gives a frame three
                        // units wide for each unit of height.
                        this.toolbarActions.Crop(cropRatio: new Point(3, 1));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "3:2":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.Crop(cropRatio: new Point(3, 2));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "4:3":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.Crop(cropRatio: new Point(4, 3));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "5:4":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.Crop(cropRatio: new Point(5, 4));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "7:5":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.Crop(cropRatio: new Point(7, 5));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "16:9":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.Crop(cropRatio: new Point(16, 9));
                        this.headerActions?.ShowTickView(true);
                        applySelection = true;
                    }

                    break;
                case "Rotate":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // Rotate and flip act at once and never set applySelection, so their icons
                        // are not shown as selected.
                        this.toolbarActions.RotateImage();
                    }

                    break;
                case "FlipHorizontal":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.FlipImage(ImageFlipDirection.Horizontal);
                    }

                    break;
                case "FlipVertical":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.toolbarActions.FlipImage(ImageFlipDirection.Vertical);
                    }

                    break;
            }
        }

        /// <summary>
        /// Invoked to handle the shape toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        /// <param name="hasSubToolbar">Denotes whether the sub toolbar is present or not</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        /// <param name="setSelectedToolbarItem">Denotes whether the toolbar has to be selected or not</param>
        private void OnShapeToolbarItemTapped(SfToolbarItem toolbarItem, bool hasSubToolbar, ref bool applySelection, ref bool setSelectedToolbarItem)
        {
            if (this.toolbarActions is null)
            {
                return;
            }

            switch (toolbarItem.Name)
            {
                case "Shape":
                    if (hasSubToolbar)
                    {
                        // The first tap on Shape opens its sub toolbars. A second tap returns to
                        // the main toolbar, which closes them.
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.SetMainToolbarVisibility();
                        }
                    }

                    break;
                case "Rectangle":
                case "Circle":
                case "Arrow":
                case "Line":
                case "Dotted":
                case "DoubleArrow":
                case "DottedArrow":
                case "DottedDoubleArrow":
                case "Polygon":
                case "Polyline":
                    // Each shape item starts drawing its own annotation shape, found by item name.
                    this.toolbarActions.AddShape(ToolbarHelper.GetAnnotationShape(toolbarItem.Name));
                    break;
                case "ShapeStrokeThickness":
                    if (hasSubToolbar)
                    {
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            // Sibling property sub toolbars in ShapeProperty are closed first, and
                            // the thickness slider is synced to the selected shape before it
                            // appears.
                            this.HideSubToolbars("ShapeProperty", toolbarItem.Name);
                            this.OnStrokeThicknessTapped(toolbarItem.Name);
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "ShapeStrokeColor":
                    if (hasSubToolbar)
                    {
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            this.HideSubToolbars("ShapeProperty", toolbarItem.Name);
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "ShapeFill":
                case "ShapeStroke":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // Fill and stroke set IsFilled on the selected annotation and update both
                        // icons. These items do not become the selected item.
                        this.UpdateSelectedAnnotationProperty(nameof(ImageEditorShapeSettings.IsFilled), toolbarItem.Name == "ShapeFill");
                        this.ChangeFillRectSelection(toolbarItem.Name == "ShapeFill");
                        setSelectedToolbarItem = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Invoked to handle the text toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        /// <param name="hasSubToolbar">Denotes whether the sub toolbar is present or not</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        /// <param name="setSelectedToolbarItem">Denotes whether the toolbar has to be selected or not</param>
        private void OnTextToolbarItemTapped(SfToolbarItem toolbarItem, bool hasSubToolbar, ref bool applySelection, ref bool setSelectedToolbarItem)
        {
            if (this.toolbarActions is null)
            {
                return;
            }

            switch (toolbarItem.Name)
            {
                case "Text":
                    if (hasSubToolbar)
                    {
                        // Opening the Text toolbar starts from the main toolbar and disables
                        // Delete until a text annotation is selected. applySelection stays false
                        // here.
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            this.SetMainToolbarVisibility();
                            this.ShowToolbar(toolbarItem);
                            this.EnableDeleteButton(false);
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "AddText":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // AddText creates a text annotation with empty content, which the user
                        // then types into.
                        this.toolbarActions.AddText(string.Empty);
                    }

                    break;
                case "FontFamily":
                case "TextAlignment":
                case "FontAttributes":
                case "TextColor":
                    if (hasSubToolbar)
                    {
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            // Opening one text property closes the other text property sub
                            // toolbars, so only one is shown at a time.
                            this.HideSubToolbars("Text", toolbarItem.Name);
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "TextBackground":
                    if (hasSubToolbar)
                    {
                        // Siblings are closed before the toggle check, so they close whether this
                        // item opens or closes.
                        this.HideSubToolbars("Text", toolbarItem.Name);

                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "Start":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // The alignment is applied to the selected annotation, and the alignment
                        // icons are marked to match by item name.
                        this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextSettings.TextAlignment), TextAlignment.Start);
                        this.SetTextAlignmentSelection(toolbarItem.Name);
                    }

                    break;
                case "Center":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextSettings.TextAlignment), TextAlignment.Center);
                        this.SetTextAlignmentSelection(toolbarItem.Name);
                    }

                    break;
                case "End":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextSettings.TextAlignment), TextAlignment.End);
                        this.SetTextAlignmentSelection(toolbarItem.Name);
                    }

                    break;
                case "DefaultText":
                case "Handlee":
                case "PinyonScript":
                case "KaushanScript":
                case "Boogaloo":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // The item name is used as the font family value, and the same name marks
                        // the matching font icon.
                        this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextStyle.FontFamily), toolbarItem.Name);
                        this.FontFamilySelection(toolbarItem.Name);
                    }

                    break;
                case "Bold":
                case "Italic":
                    if (hasSubToolbar)
                    {
                        this.ShowSubToolbar(toolbarItem, out applySelection);
                    }
                    else
                    {
                        // Bold and italic toggle independently and are not recorded as the
                        // selected item.
                        this.OnTextFontAttributeTapped(toolbarItem);
                        setSelectedToolbarItem = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Invoked to handle the pen toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        /// <param name="hasSubToolbar">Denotes whether the sub toolbar is present or not</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        private void OnPenToolbarItemTapped(SfToolbarItem toolbarItem, bool hasSubToolbar, ref bool applySelection)
        {
            if (this.toolbarActions is null)
            {
                return;
            }

            switch (toolbarItem.Name)
            {
                case "Pen":
                    // Pen starts a freehand annotation right away and has no sub toolbar logic.
                    this.toolbarActions.AddShape(AnnotationShape.Pen);
                    break;
                case "PenStrokeThickness":
                    if (hasSubToolbar)
                    {
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            // Sibling pen property sub toolbars close before the thickness slider
                            // is synced and shown.
                            this.HideSubToolbars("Pen", toolbarItem.Name);
                            this.OnStrokeThicknessTapped(toolbarItem.Name);
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
                case "PenStrokeColor":
                    if (hasSubToolbar)
                    {
                        if (!ToolbarHelper.IsIconSelected(toolbarItem))
                        {
                            this.HideSubToolbars("Pen", toolbarItem.Name);
                            this.ShowToolbar(toolbarItem);
                            applySelection = true;
                        }
                        else
                        {
                            this.HideToolbar(toolbarItem);
                            this.ResetSelectedToolbarItem();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Invoked to show/hide sub toolbar.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        /// <param name="applySelection">Denotes whether the selection has to be applied or not</param>
        private void ShowSubToolbar(SfToolbarItem toolbarItem, out bool applySelection)
        {
            // The toggle depends on the icon's selected state, and the out value is always
            // assigned so callers learn whether the item should look selected.
            if (!ToolbarHelper.IsIconSelected(toolbarItem))
            {
                this.ShowToolbar(toolbarItem);
                applySelection = true;
            }
            else
            {
                this.HideToolbar(toolbarItem);
                this.ResetSelectedToolbarItem();
                applySelection = false;
            }
        }

        /// <summary>
        /// Invoked to show/hide sub toolbar for opacity so that it can access the is selected apply logic.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        private void OnOpacityIconTapped(SfToolbarItem toolbarItem)
        {
            // Opacity items track their own IsSelected flag instead of using the shared selection,
            // so they toggle their slider independently.
            if (toolbarItem.View is not IconToolBarItem)
            {
                return;
            }

            IconToolBarItem? iconToolbarItem = toolbarItem.View as IconToolBarItem;
            if (iconToolbarItem.IsSelected)
            {
                iconToolbarItem.IsSelected = false;
                this.HideToolbar(toolbarItem);
            }
            else
            {
                iconToolbarItem.IsSelected = true;
                this.ShowToolbar(toolbarItem);

                // With no selected annotation the slider opens at its current value, with nothing
                // to sync it from.
                if (this.selectedAnnotationSettings is null)
                {
                    return;
                }

                // The slider toolbar has the same name as the opacity item that opened it.
                SfToolbar? toolbar = this.GetToolbar(toolbarItem.Name);
                SliderToolBarItem? sliderToolbar = ToolbarHelper.GetSliderToolbar(toolbar);

                if (sliderToolbar is not null)
                {
                    if (toolbarItem.Name == "TextColorOpacity")
                    {
                        // Text color opacity is read from the text color's alpha channel. Every
                        // other opacity comes from the annotation's Opacity setting.
                        float opacity = ((ImageEditorTextSettings)this.selectedAnnotationSettings).TextStyle.TextColor.Alpha;
                        sliderToolbar.Slider.Value = opacity;
                    }
                    else
                    {
                        sliderToolbar.Slider.Value = this.selectedAnnotationSettings.Opacity;
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to handle the font attribute toolbar item selection.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be selected</param>
        private void OnTextFontAttributeTapped(SfToolbarItem toolbarItem)
        {
            // The combined attributes are rebuilt from both icons after toggling the tapped one.
            // With Bold on, tapping Italic gives Bold and Italic; tapping Bold again then leaves
            // Italic only.
            SfToolbar? toolbar = this.GetToolbar("FontAttributes");
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            FontAttributes? fontAttributes = default;
            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View is not IconToolBarItem)
                {
                    continue;
                }

                IconToolBarItem iconItem = item.View as IconToolBarItem;

                if (item.Name == "Bold")
                {
                    iconItem.IsSelected = item.Name == toolbarItem.Name ? !iconItem.IsSelected : iconItem.IsSelected;
                    if (iconItem.IsSelected)
                    {
                        fontAttributes = FontAttributes.Bold;
                    }
                }
                else if (item.Name == "Italic")
                {
                    iconItem.IsSelected = item.Name == toolbarItem.Name ? !iconItem.IsSelected : iconItem.IsSelected;
                    if (iconItem.IsSelected)
                    {
                        fontAttributes = fontAttributes is null ? FontAttributes.Italic : fontAttributes | FontAttributes.Italic;
                    }
                }
            }

            // With neither icon selected the value falls back to the enum default, which clears
            // bold and italic on the annotation.
            this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextStyle.FontAttributes), fontAttributes.GetValueOrDefault());
        }

        /// <summary>
        /// Invoked to handle the stroke thickness toolbar item value.
        /// </summary>
        /// <param name="toolbarName">The name of the stroke thickness toolbar</param>
        private void OnStrokeThicknessTapped(string toolbarName)
        {
            // Only shape annotations have a stroke thickness to load, so text or no selection
            // leaves the slider as it is.
            if (this.selectedAnnotationSettings is null || this.selectedAnnotationSettings is not ImageEditorShapeSettings shapeSettings)
            {
                return;
            }

            SfToolbar? toolbar = this.GetToolbar(toolbarName);

            SliderToolBarItem? sliderToolbar = ToolbarHelper.GetSliderToolbar(toolbar);
            if (sliderToolbar is not null)
            {
                sliderToolbar.Slider.Value = shapeSettings.StrokeThickness;

                // Polygons and polylines limit the slider to 10; other shapes allow 20. The stored
                // thickness is written to the slider before its maximum is set.
                if (this.selectedShape is not null && this.selectedShape.AnnotationShape is AnnotationShape.Polygon or AnnotationShape.Polyline)
                {
                    sliderToolbar.Slider.Maximum = 10;
                }
                else
                {
                    sliderToolbar.Slider.Maximum = 20;
                }
            }
        }

        /// <summary>
        /// Invoked to apply the specified image effect.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item whose effect to be applied on the image</param>
        /// <returns>Returns true if the image effect selection is applied</returns>
        private bool ApplyEffect(SfToolbarItem toolbarItem)
        {
            // Sub toolbar views, including the shared effects slider, are created on first use
            // before the slider is looked up.
            this.CreateSubToolbarsItemView(toolbarItem);

            SfToolbar? toolbar = this.GetToolbar("EffectsSlider");
            SliderToolBarItem? slider = ToolbarHelper.GetSliderToolbar(toolbar);

            // Without the EffectsSlider toolbar or its slider, no effect can be chosen, and the
            // item is not shown as selected.
            if (toolbar is null || slider is null)
            {
                return false;
            }

            ImageEffect effect = ToolbarHelper.GetEffect(toolbarItem.Name);
            // The tick and the unsaved flag are set even when the tap below only closes the
            // slider.
            this.headerActions?.ShowTickView(true);

            if (this.toolbarActions is not null)
            {
                this.toolbarActions.HasUnsavedEdits = true;
            }

            // Tapping the active effect while its slider is visible hides the slider and deselects
            // the item, and false keeps the icon unselected.
            if (this.selectedEffect == effect && toolbar.IsVisible)
            {
                this.SetToolbarVisibility(toolbar, false);
                this.ResetSelectedToolbarItem();
                return false;
            }

            // selectedEffect changes before the slider value is restored, so any ValueChanged
            // caused by that restore is stored under the new effect.
            this.selectedEffect = effect;
            slider.Text = SfImageEditorResources.GetLocalizedString(toolbarItem.Name);
            // The slider restores the value remembered for this effect. Switching from Brightness
            // at 0.4 to Blur and back shows 0.4 again.
            slider.Slider.Value = this.GetEffectValue();
            this.toolbarActions?.StartEffect();
            // From here on, slider changes are sent to the image until a save, cancel, or reset
            // turns this flag off.
            this.canApplyEffect = true;

            // Blur, opacity, and sharpen start at 0, while the other effects range from -1. The
            // maximum stays at 1.
            switch (this.selectedEffect)
            {
                case ImageEffect.Blur:
                case ImageEffect.Opacity:
                case ImageEffect.Sharpen:
                    slider.Slider.Minimum = 0;
                    break;
                default:
                    slider.Slider.Minimum = -1;
                    break;
            }

            // When the slider is already open for another effect, it stays in place and only its
            // label, value, and range change.
            if (!toolbar.IsVisible)
            {
                this.ShowToolbar(toolbarItem);
            }

            return true;
        }

        /// <summary>
        /// Invoked to create toolbar items view for the toolbar item having sub toolbar as a toolbar item.
        /// </summary>
        /// <param name="toolbarItem">The image toolbar item</param>
        private void CreateSubToolbarsItemView(SfToolbarItem toolbarItem)
        {
            // Each sub toolbar is built only once. A set ToolbarView marks it as created, so
            // repeated shows reuse the same views.
            ImageEditorToolbarItem? parentToolbar = this.GetImageToolbarItem(toolbarItem);
            Color iconColor = this.imageEditorInfo.ToolbarSettings.IconColor;

            Color disabledColor = this.imageEditorInfo.ToolbarSettings.DisabledColor;
            if (parentToolbar is not null && parentToolbar.SubToolbars is not null)
            {
                foreach (ImageEditorToolbar subToolbar in parentToolbar.SubToolbars)
                {
                    if (subToolbar.ToolbarView is not null)
                    {
                        continue;
                    }

                    this.CreateSubToolbarIteams(iconColor, disabledColor, parentToolbar, subToolbar);
                }
            }
        }

        /// <summary>
        /// Invoked to reset the selected item.
        /// </summary>
        private void ResetSelectedToolbarItem()
        {
            // The selected look is cleared only for icon items. The reference is dropped in every
            // case.
            if (this.toolbarItem is not null && this.toolbarItem.View is not null and IconToolBarItem)
            {
                ((IconToolBarItem)this.toolbarItem.View).IsSelected = false;
            }

            this.toolbarItem = null;
        }

        /// <summary>
        /// Invoked to show the filled toolbar based on the selected annotation.
        /// </summary>
        private void ShowFilledToolbar()
        {
            // Only rectangles, circles, and polygons can be filled, so only they get the fill and
            // stroke choice.
            if (this.selectedShape is not null && (this.selectedShape.AnnotationShape is AnnotationShape.Rectangle or AnnotationShape.Circle || this.selectedShape.AnnotationShape == AnnotationShape.Polygon))
            {
                this.EnableFilledItem(true);
            }
            else
            {
                this.EnableFilledItem(false);
            }
        }

        /// <summary>
        /// Invoked to show/hide the filled toolbar item based on the selected annotation.
        /// </summary>
        /// <param name="isVisible">Denotes whether the filled toolbar is visible or not</param>
        private void EnableFilledItem(bool isVisible)
        {
            // The fill, stroke, and separator items are shown or hidden together, and only when
            // all three have views.
            var toolbar = this.GetToolbar("ShapeStrokeColor");
            if (toolbar == null)
            {
                return;
            }

            SfToolbarItem? fillItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeFill");
            SfToolbarItem? strokeItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeStroke");
            SfToolbarItem? separator = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "Separator");

            if (fillItem?.View is not null && strokeItem?.View is not null && separator?.View is not null)
            {
                this.SetToolbarItemVisibility(fillItem, isVisible);
                this.SetToolbarItemVisibility(strokeItem, isVisible);
                this.SetToolbarItemVisibility(separator, isVisible);
            }
        }

        /// <summary>
        /// Invoked to change the fill rect's icon color.
        /// </summary>
        /// <param name="fillColor">The current fill rect color</param>
        private void ChangeFillRectColor(Color fillColor)
        {
            // Both fill and stroke icons are tinted with the current color. When the fill item is
            // missing, the stroke icon is left unchanged.
            SfToolbar? toolbar = this.GetToolbar("ShapeStrokeColor");
            if (toolbar is null)
            {
                return;
            }

            SfToolbarItem? fillToolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeFill");
            if (fillToolbarItem?.View is null || fillToolbarItem.View is not IconToolBarItem fillItem)
            {
                return;
            }

            fillItem.IconColor = fillColor;

            SfToolbarItem? strokeToolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeStroke");
            if (strokeToolbarItem?.View is null || strokeToolbarItem.View is not IconToolBarItem strokeItem)
            {
                return;
            }

            strokeItem.IconColor = fillColor;
        }

        /// <summary>
        /// Invoked to update the text rect's icon color.
        /// </summary>
        /// <param name="color">The current fill rect color</param>
        /// <param name="toolbarName">The toolbar item name</param>
        private void UpdateTextIconRectColor(Color color, string? toolbarName = null)
        {
            // The color preview rectangle of the named text property icon is set. A null name
            // matches no item, so nothing changes.
            SfToolbar? toolbar = this.GetToolbar("Text");
            if (toolbar is null)
            {
                return;
            }

            SfToolbarItem? toolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == toolbarName);
            if (toolbarItem?.View is IconToolBarItem iconToolbarItem)
            {
                iconToolbarItem.SetSelectedColor(color);
            }
        }

        /// <summary>
        /// Invoked to change the toolbar fill rect's is selected.
        /// </summary>
        /// <param name="fillSelected">Denotes whether the selected annotation is filled or not</param>
        /// <param name="color">Color</param>
        private void ChangeFillRectSelection(bool fillSelected, Color? color = null)
        {
            // Fill and stroke are exclusive choices. The stroke thickness item is disabled while
            // filled, because a filled shape shows no separate stroke width.
            SfToolbar? toolbar = this.GetToolbar("ShapeStrokeColor");
            if (toolbar is null)
            {
                return;
            }

            SfToolbarItem? fillToolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeFill");
            if (fillToolbarItem?.View is IconToolBarItem fillItem)
            {
                fillItem.IsSelected = fillSelected;
            }

            SfToolbarItem? strokeToolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(x => x.Name == "ShapeStroke");
            if (strokeToolbarItem?.View is IconToolBarItem strokeItem)
            {
                strokeItem.IsSelected = !fillSelected;
            }

            this.EnableStrokeThicknessItem(!fillSelected);

            // Without a color only the fill choice is updated. With one, the matching stroke
            // swatch is marked too.
            if (color is null)
            {
                return;
            }

            this.ChangeStrokeColor(color, "ShapeStrokeColor");
        }

        /// <summary>
        /// Invoked to change the stroke color.
        /// </summary>
        /// <param name="color">Stroke color</param>
        /// <param name="toolBarName">Toolbar name</param>
        private void ChangeStrokeColor(Color color, string toolBarName)
        {
            SfToolbar? toolbar = this.GetToolbar(toolBarName);
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            // Swatches are compared at full alpha, so a semi-transparent red annotation still
            // marks the red swatch.
            color = ImageHelper.GetColorWithAlpha(color, 1);
            foreach (SfToolbarItem toolbarItem in toolbar.Items.OfType<SfToolbarItem>())
            {
                // Only color swatches take part. Opacity items are excluded by name even though
                // they are also marked as color icons.
                if (toolbarItem.View is null or not IconToolBarItem { IsColorIcon: true } || toolbarItem.Name.Contains("Opacity"))
                {
                    continue;
                }

                IconToolBarItem icon = toolbarItem.View as IconToolBarItem;

                if (icon.IconColor.Equals(color))
                {
                    icon.IsSelected = true;
                }
                else
                {
                    icon.IsSelected = false;
                }
            }

            // While handling stroke color for text rect.
            SfToolbar? textBoardToolbar = this.GetToolbar("Text");
            // For text, the preview rectangle of the same-named item in the Text toolbar is then
            // updated.
            if (textBoardToolbar is null)
            {
                return;
            }

            SfToolbarItem? toolbarItem2 = textBoardToolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == toolBarName);

            // Text color is shown as it is. The background preview combines the background color
            // with the annotation's Opacity setting.
            if (toolbarItem2?.View is IconToolBarItem iconToolbarItem && this.selectedAnnotationSettings is ImageEditorTextSettings textSettings)
            {
                Color currentColor = null;

                if (toolBarName == "TextColor")
                {
                    currentColor = textSettings.TextStyle.TextColor;
                }
                else
                {
                    currentColor = ImageHelper.GetColorWithAlpha(ImageHelper.BrushToColorConverter(textSettings.Background), textSettings.Opacity);
                }

                iconToolbarItem.SetSelectedColor(currentColor);
            }
        }

        /// <summary>
        /// Invoked to toggle the font family toolbar item.
        /// </summary>
        /// <param name="fontFamily">Font family</param>
        private void FontFamilySelection(string? fontFamily)
        {
            // Font icons are matched by item name, and a null or empty family selects DefaultText.
            SfToolbar? toolbar = this.GetToolbar("FontFamily");
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View is not IconToolBarItem)
                {
                    continue;
                }

                IconToolBarItem icon = item.View as IconToolBarItem;
                if (item.Name == fontFamily || string.IsNullOrEmpty(fontFamily) && item.Name == "DefaultText")
                {
                    icon.IsSelected = true;
                }
                else
                {
                    icon.IsSelected = false;
                }
            }
        }


        /// <summary>
        /// Invoked to toggle the text alignment toolbar item.
        /// </summary>
        /// <param name="textAlign">Text alignment</param>
        private void SetTextAlignmentSelection(string textAlign)
        {
            // Alignment icons are matched by name, so item names must match the alignment's text
            // form: Start, Center, or End.
            SfToolbar? toolbar = this.GetToolbar("TextAlignment");
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View is not IconToolBarItem)
                {
                    continue;
                }

                IconToolBarItem icon = item.View as IconToolBarItem;
                if (item.Name == textAlign)
                {
                    icon.IsSelected = true;
                }
                else
                {
                    icon.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Invoked to toggle the bold and italic toolbar items.
        /// </summary>
        /// <param name="fontAttributes">The text font attributes to be selected</param>
        private void FontAttributesSelection(FontAttributes? fontAttributes = null)
        {
            // Each icon reflects its own flag, so Bold and Italic can both be selected, and null
            // clears both.
            SfToolbar? toolbar = this.GetToolbar("FontAttributes");
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View is not IconToolBarItem)
                {
                    continue;
                }

                IconToolBarItem icon = item.View as IconToolBarItem;
                if (item.Name == "Bold")
                {
                    icon.IsSelected = fontAttributes?.HasFlag(FontAttributes.Bold) ?? false;
                }
                else if (item.Name == "Italic")
                {
                    icon.IsSelected = fontAttributes?.HasFlag(FontAttributes.Italic) ?? false;
                }
            }
        }

        /// <summary>
        /// Invoked to enable or disable the stroke thickness toolbar item.
        /// </summary>
        /// <param name="isEnable">Denotes whether it can enable or disable the stroke thickness toolbar item</param>
        private void EnableStrokeThicknessItem(bool isEnable)
        {
            // The stroke thickness item is found by name, and its view and model are both enabled
            // or disabled together.
            SfToolbarItem? disabledIcon = this.GetToolbarItem("ShapeStrokeThickness");
            if (disabledIcon is not null)
            {
                this.SetToolbarItemEnableState(disabledIcon, isEnable);
            }
        }

        /// <summary>
        /// Invoked to set the annotation color.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        private void SetAnnotationColor(SfToolbarItem toolbarItem)
        {
            // The color comes from the tapped swatch's model. Swatches without a Color do nothing.
            ImageEditorToolbarItem? parentToolbar = this.GetImageToolbarItem(toolbarItem);

            Color? currentColor = parentToolbar?.Color;
            if (parentToolbar is null || currentColor is null)
            {
                return;
            }

            SfToolbar? targetSubToolbar = null;
            var propertyName = string.Empty;

            // For shapes, the swatch toolbar is the pen or shape stroke color toolbar, and the
            // fill and stroke icons are tinted as well.
            if (this.selectedAnnotationSettings is ImageEditorShapeSettings)
            {
                if (this.selectedShape?.AnnotationShape != AnnotationShape.Pen)
                {
                    targetSubToolbar = this.GetToolbar("ShapeStrokeColor");
                }
                else
                {
                    targetSubToolbar = this.GetToolbar("PenStrokeColor");
                }

                propertyName = nameof(ImageEditorShapeSettings.Color);
                this.ChangeFillRectColor(currentColor);
            }
            else if (this.selectedAnnotationSettings is ImageEditorTextSettings)
            {
                // For text, the open property item, TextColor or TextBackground, decides what
                // changes. Swatch taps do not replace toolbarItem, so it still points to that
                // item.
                if (this.toolbarItem is null)
                {
                    return;
                }

                targetSubToolbar = this.GetToolbar(this.toolbarItem.Name);

                double opacity;

                // The current opacity is kept when a new color is chosen. With text color alpha
                // 0.4, tapping a blue swatch gives blue at alpha 0.4.
                if (this.toolbarItem?.Name == "TextBackground")
                {
                    propertyName = nameof(ImageEditorTextSettings.Background);
                    opacity = ((ImageEditorTextSettings)this.selectedAnnotationSettings).Opacity;
                }
                else
                {
                    propertyName = nameof(ImageEditorTextStyle.TextColor);
                    opacity = ((ImageEditorTextSettings)this.selectedAnnotationSettings).TextStyle.TextColor.Alpha;
                }

                currentColor = ImageHelper.GetColorWithAlpha(currentColor, opacity);
                this.UpdateTextIconRectColor(currentColor, this.toolbarItem?.Name);
            }

            // The annotation receives the color with its opacity applied.
            this.UpdateSelectedAnnotationProperty(propertyName, currentColor);

            // The selected look is then moved to the swatch matching the color at full alpha.
            // Transparent swatches, such as the opacity items, are skipped.
            currentColor = ImageHelper.GetColorWithAlpha(currentColor, 1);
            if (targetSubToolbar is not null && targetSubToolbar.Items is not null)
            {
                foreach (SfToolbarItem item in targetSubToolbar.Items.OfType<SfToolbarItem>())
                {
                    if (item.View is IconToolBarItem { IsColorIcon: true } icon && icon.IconColor != Colors.Transparent)
                    {
                        icon.IsSelected = ((Color)icon.IconColor).Equals(currentColor);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to update the selected annotation property value.
        /// </summary>
        /// <param name="propertyName">The property name to be changed</param>
        /// <param name="value">The property value</param>
        private void UpdateSelectedAnnotationProperty(string propertyName, object value)
        {
            // Every property change goes to the selected annotation view. With nothing selected,
            // the change is dropped.
            this.selectedShape?.UpdateAnnotationSettingsChange(propertyName, value);
        }

        /// <summary>
        /// Triggers when the slider value has been changed.
        /// </summary>
        /// <param name="sender">Represents the sender object</param>
        /// <param name="e">Event args</param>
        private void OnSliderValueChanged(object? sender, SliderValueChangedEventArgs e)
        {
            // Slider identity is found by checking which named toolbar holds the sender. Both
            // thickness toolbars update StrokeThickness.
            if (ToolbarHelper.GetSliderToolbar(this.GetToolbar("ShapeStrokeThickness"), sender as SfSlider) is not null || ToolbarHelper.GetSliderToolbar(this.GetToolbar("PenStrokeThickness"), sender as SfSlider) is not null)
            {
                this.UpdateSelectedAnnotationProperty(nameof(ImageEditorShapeSettings.StrokeThickness), e.NewValue);
            }
            else if (ToolbarHelper.GetSliderToolbar(this.GetToolbar("EffectsSlider"), sender as SfSlider) is not null)
            {
                // Effect values reach the image only after ApplyEffect has enabled them. The value
                // is still remembered for the current effect either way.
                if (this.canApplyEffect)
                {
                    this.toolbarActions?.ApplyEffect(this.selectedEffect, e.NewValue);
                }

                if (this.effectValue is not null)
                {
                    // Only effects in the map are stored, so values arriving while selectedEffect
                    // is None are not kept.
                    if (this.effectValue.ContainsKey(this.selectedEffect))
                    {
                        this.effectValue[this.selectedEffect] = e.NewValue;
                    }
                }
            }
            else if (ToolbarHelper.GetSliderToolbar(this.GetToolbar("ShapeStrokeOpacity"), sender as SfSlider) is not null || ToolbarHelper.GetSliderToolbar(this.GetToolbar("PenStrokeOpacity"), sender as SfSlider) is not null)
            {
                // Shape and pen opacity sliders set the annotation's Opacity directly.
                this.UpdateSelectedAnnotationProperty(nameof(ImageEditorAnnotationSettings.Opacity), e.NewValue);
            }
            else if (ToolbarHelper.GetSliderToolbar(this.GetToolbar("TextColorOpacity"), sender as SfSlider) is not null)
            {
                ImageEditorTextSettings textSettings = this.selectedAnnotationSettings as ImageEditorTextSettings;

                if (textSettings is not null)
                {
                    // Text color opacity is stored as the text color's alpha. The preview
                    // rectangle on the TextColor icon then shows the new color.
                    Color newColor = ImageHelper.GetColorWithAlpha(textSettings.TextStyle.TextColor, e.NewValue);
                    this.UpdateSelectedAnnotationProperty(nameof(ImageEditorTextStyle.TextColor), newColor);

                    SfToolbar textToolbar = this.GetToolbar("Text");
                    if (textToolbar is null)
                    {
                        return;
                    }

                    SfToolbarItem toolbarItem = textToolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextColor");

                    if (toolbarItem?.View is IconToolBarItem iconToolbarItem)
                    {
                        iconToolbarItem.SetSelectedColor(newColor);
                    }
                }
            }
            else if (ToolbarHelper.GetSliderToolbar(this.GetToolbar("TextBackgroundOpacity"), sender as SfSlider) is not null)
            {
                // Text background opacity uses the annotation's Opacity, and the background
                // preview combines the brush color with the new value.
                this.UpdateSelectedAnnotationProperty(nameof(ImageEditorAnnotationSettings.Opacity), e.NewValue);

                SfToolbar textToolbar = this.GetToolbar("Text");
                if (textToolbar is null)
                {
                    return;
                }

                SfToolbarItem toolbarItem2 = textToolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "TextBackground");

                if (toolbarItem2?.View is IconToolBarItem iconToolbarItem && this.selectedAnnotationSettings is ImageEditorTextSettings textSettings)
                {
                    Color newColor = ImageHelper.GetColorWithAlpha(ImageHelper.BrushToColorConverter(textSettings.Background), e.NewValue);
                    iconToolbarItem.SetSelectedColor(newColor);
                }
            }
        }

        /// <summary>
        /// Invoked to hide all toolbars.
        /// </summary>
        private void HideAllToolbar()
        {
            // Every registered toolbar is hidden, and then the grid and effect state are cleared.
            // UpdateSelectedAnnotation relies on this before it opens one property toolbar.
            foreach (SfToolbar toolbar in this.toolbars.Keys)
            {
                this.SetToolbarVisibility(toolbar, false);
            }

            this.ResetLayout();
        }

        /// <summary>
        /// Invoked to set the main toolbar visibility.
        /// </summary>
        private void SetMainToolbarVisibility()
        {
            // Layouts without a MainToolbar, such as grouped ones, keep their current visibility.
            if (!this.toolbars.Keys.Any(i => i.Name == "MainToolbar"))
            {
                return;
            }

            foreach (SfToolbar toolbar in this.toolbars.Keys)
            {
                if (toolbar.Name == "MainToolbar")
                {
                    // The main toolbar is shown with its icons and their sub toolbar items
                    // deselected, and every other registered toolbar is hidden.
                    this.ResetItemSelection(toolbar);
                    this.SetToolbarVisibility(toolbar, true);
                }
                else
                {
                    this.SetToolbarVisibility(toolbar, false);
                }
            }

            this.ResetLayout();
        }

        /// <summary>
        /// Invoked to reset the grid row and column definition.
        /// </summary>
        private void ResetLayout()
        {
            // The row and column definitions are cleared, and ShowToolbar later rebuilds them to
            // match the number of visible children.
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();

            // Leaving a layout also forgets the chosen effect and its remembered values, so the
            // next effect selection starts from neutral values.
            this.selectedEffect = ImageEffect.None;

            this.LoadEffectValues();
            this.ResetSelectedToolbarItem();
        }

        /// <summary>
        /// Invoked to set toolbar visibility for specified toolbar name.
        /// </summary>
        /// <param name="name">The toolbar name</param>
        /// <param name="isVisible">Denotes whether toolbar has to be visible or not</param>
        private void SetToolbarVisibility(string name, bool isVisible = true)
        {
            // A toolbar with this name is toggled directly. Otherwise an item with this name opens
            // its sub toolbars when shown.
            SfToolbar? toolbar = this.GetToolbar(name);
            if (toolbar is not null)
            {
                this.SetToolbarVisibility(toolbar, isVisible);
            }
            else
            {
                if (isVisible)
                {
                    SfToolbarItem? toolbarItem = this.GetToolbarItem(name);
                    if (toolbarItem is not null)
                    {
                        this.ShowToolbar(toolbarItem);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to hide the sub toolbars based on the name.
        /// </summary>
        /// <param name="toolbarName">The toolbar name</param>
        /// <param name="currentToolbar">The current toolbar name</param>
        private void HideSubToolbars(string toolbarName, string currentToolbar)
        {
            // Every item of the named parent toolbar that has sub toolbars gets them closed,
            // except the one named currentToolbar.
            SfToolbar? toolbar = this.GetToolbar(toolbarName);
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                ImageEditorToolbarItem? editorToolbarItem = this.GetImageToolbarItem(item);

                if (editorToolbarItem?.SubToolbars is not null && editorToolbarItem.SubToolbars.Count > 0)
                {
                    this.HideSubToolbar(currentToolbar, editorToolbarItem);
                }
            }
        }

        /// <summary>
        /// Invoked to hide sub toolbar.
        /// </summary>
        /// <param name="currentToolbar">The current toolbar name</param>
        /// <param name="toolbarItem">The toolbar whose sub toolbars have to be hidden</param>
        private void HideSubToolbar(string currentToolbar, ImageEditorToolbarItem toolbarItem)
        {
            // Closing recurses through nested sub toolbars, and opacity icons found on the way are
            // deselected so they reopen cleanly.
            foreach (ImageEditorToolbar subToolbar in toolbarItem.SubToolbars)
            {
                if (subToolbar.Name != currentToolbar)
                {
                    this.SetToolbarVisibility(subToolbar.ToolbarView, false);
                }

                if (subToolbar.ToolbarItems is not null && subToolbar.ToolbarItems.Count > 0)
                {
                    IEnumerable<ImageEditorToolbarItem> items = subToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>();
                    foreach (ImageEditorToolbarItem item in items)
                    {
                        this.HideSubToolbar(currentToolbar, item);

                        if (item.Name.Contains("Opacity") && item.View is IconToolBarItem iconItem)
                        {
                            iconItem.IsSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to show/hide sub toobars.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        private void ShowToolbar(SfToolbarItem? toolbarItem)
        {
            // Sub toolbar views are built if needed, and then the parent toolbar holding the
            // tapped item is found. A custom layout's grid position replaces that of its core
            // toolbar.
            this.CreateSubToolbarsItemView(toolbarItem);
            SfToolbar? toolbar = this.toolbars.Keys.FirstOrDefault(t => t.Items is not null && t.Items.Contains(toolbarItem));
            int toolbarRow, toolbarColumn;

            if (toolbar is not null && this.customLayouts.ContainsKey(toolbar))
            {
                toolbarRow = Grid.GetRow(this.customLayouts[toolbar]);
                toolbarColumn = Grid.GetColumn(this.customLayouts[toolbar]);
            }
            else
            {
                toolbarRow = Grid.GetRow(toolbar);
                toolbarColumn = Grid.GetColumn(toolbar);
            }

            ImageEditorToolbarItem? item = this.GetImageToolbarItem(toolbarItem);

            if (toolbar is null || item is null)
            {
                return;
            }

            var visibleChildren = this.Children.Where(c => ((View)c).IsVisible).ToList();

            // A stored row or column beyond the number of visible children is treated as 0. For
            // example, a toolbar recorded at row 2 with only 2 visible children is placed from row
            // 0.
            if (this.imageEditorToolbar?.Orientation == ToolbarOrientation.Horizontal && toolbarRow > 0 && visibleChildren.Count <= toolbarRow)
            {
                toolbarRow = 0;
            }
            else if (this.imageEditorToolbar?.Orientation == ToolbarOrientation.Vertical && toolbarColumn > 0 && visibleChildren.Count <= toolbarColumn)
            {
                toolbarColumn = 0;
            }

            int row = toolbarRow;
            int column = toolbarColumn;

            // In overlay mode the parent hides and the sub toolbars take its place. Otherwise they
            // start one position after it.
            if (item.SubToolbarOverlay)
            {
                // Hide the parent toolbar.
                this.SetToolbarVisibility(toolbar, false);
            }
            else
            {
                row++;
                column++;
            }

            if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                // Sub toolbars span every group column, so in a grouped horizontal layout they run
                // across the whole width.
                int colSpan = Math.Max(1, this.ColumnDefinitions.Count);

                // With the toolbar at the start, sub toolbars are stacked in rows after the
                // parent, one row each.
                if (this.imageEditorToolbar.Position == ToolbarPosition.Start)
                {
                    foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
                    {
                        Grid.SetRow(subToolbar.ToolbarView, row);
                        Grid.SetColumn(subToolbar.ToolbarView, 0);
                        Grid.SetColumnSpan(subToolbar.ToolbarView, colSpan);
                        row++;
                    }
                }
                else
                {
                    // With the toolbar at the end, sub toolbars take the first rows and the
                    // already visible children move down by that count. With one sub toolbar, it
                    // takes row 0 and the main toolbar moves to row 1.
                    row = 0;
                    foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
                    {
                        Grid.SetRow(subToolbar.ToolbarView, row);
                        Grid.SetColumn(subToolbar.ToolbarView, 0);
                        Grid.SetColumnSpan(subToolbar.ToolbarView, colSpan);
                        row++;
                    }

                    // The new sub toolbars are not visible yet, so only the existing visible
                    // children are shifted.
                    visibleChildren = this.Children.Where(c => ((View)c).IsVisible).ToList();

                    foreach (View child in visibleChildren)
                    {
                        Grid.SetRow(child, Grid.GetRow(child) + row);
                    }
                }
            }
            else
            {
                // Vertical layouts mirror the horizontal case, using columns and row spans.
                int rowSpan = Math.Max(1, this.RowDefinitions.Count);

                if (this.imageEditorToolbar.Position == ToolbarPosition.Start)
                {
                    foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
                    {
                        Grid.SetRow(subToolbar.ToolbarView, 0);
                        Grid.SetColumn(subToolbar.ToolbarView, column);
                        Grid.SetRowSpan(subToolbar.ToolbarView, rowSpan);
                        column++;
                    }
                }
                else
                {
                    column = 0;
                    foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
                    {
                        Grid.SetRow(subToolbar.ToolbarView, 0);
                        Grid.SetColumn(subToolbar.ToolbarView, column);
                        Grid.SetRowSpan(subToolbar.ToolbarView, rowSpan);
                        column++;
                    }

                    visibleChildren = this.Children.Where(c => ((View)c).IsVisible).ToList();

                    foreach (View child in visibleChildren)
                    {
                        Grid.SetColumn(child, Grid.GetColumn(child) + column);
                    }
                }
            }

            // Sub toolbars become visible only after placement, so the shift above leaves them
            // where they were put.
            foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
            {
                this.SetToolbarVisibility(subToolbar.ToolbarView, true);
            }

            var visibleChildrenCount = this.Children.Where(c => ((View)c).IsVisible).Count();

            // One definition is kept for each visible child. A main toolbar with two open sub
            // toolbars gets three rows.
            if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                if (visibleChildrenCount != this.RowDefinitions.Count)
                {
                    this.RowDefinitions.Clear();
                    for (int i = 0; i < visibleChildrenCount; i++)
                    {
                        this.RowDefinitions.Add(new RowDefinition());
                    }
                }
            }
            else
            {
                if (visibleChildrenCount != this.ColumnDefinitions.Count)
                {
                    this.ColumnDefinitions.Clear();
                    for (int i = 0; i < visibleChildrenCount; i++)
                    {
                        this.ColumnDefinitions.Add(new ColumnDefinition());
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to set the toolbar visibility.
        /// </summary>
        /// <param name="toobar">The toolbar object</param>
        /// <param name="isVisible">Represents whether the toolbar has to be visible/ hidden</param>
        private void SetToolbarVisibility(View toobar, bool isVisible)
        {
            // A null view is ignored. A split toolbar toggles its custom layout, a plain toolbar
            // also updates its model, and any other view changes only its own IsVisible.
            if (toobar is null)
            {
                return;
            }

            if (this.customLayouts is not null && toobar is SfToolbar toolbar && this.customLayouts.ContainsKey(toolbar))
            {
                this.customLayouts.TryGetValue(toolbar, out var customLayout);

                if (customLayout is not null)
                {
                    customLayout.IsVisible = isVisible;
                    this.SetToolbarViewVisibility(toolbar, null, isVisible);
                }
            }
            else
            {
                if (toobar is SfToolbar subToolbar)
                {
                    this.SetToolbarViewVisibility(subToolbar, null, isVisible);
                }
                else
                {
                    toobar.IsVisible = isVisible;
                }
            }
        }

        /// <summary>
        /// Invoked to hide the toolbar layout.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item whose coretoolbar has to be hidden</param>
        private void HideToolbar(SfToolbarItem toolbarItem)
        {
            // The parent toolbar holding the item is found, and its grid position is read before
            // any visibility changes.
            SfToolbar? toolbar = this.toolbars.Keys.FirstOrDefault(t => t.Items is not null && t.Items.Contains(toolbarItem));

            int toolbarRow = Grid.GetRow(toolbar);
            int toolbarColumn = Grid.GetColumn(toolbar);

            ImageEditorToolbarItem? item = this.GetImageToolbarItem(toolbarItem);

            if (toolbar is null || item is null)
            {
                return;
            }

            int row = toolbarRow;
            int column = toolbarColumn;

            // In overlay mode the parent toolbar hidden by ShowToolbar is shown again.
            if (item.SubToolbarOverlay)
            {
                this.SetToolbarVisibility(toolbar, true);
            }
            else
            {
                row = row - 1;
                column = column - 1;
            }

            // Each sub toolbar is hidden, along with every nested one. The empty name means none
            // are kept open.
            foreach (ImageEditorToolbar subToolbar in item.SubToolbars)
            {
                this.SetToolbarVisibility(subToolbar.ToolbarView, false);

                if (subToolbar.ToolbarItems is not null && subToolbar.ToolbarItems.Count > 0)
                {
                    IEnumerable<ImageEditorToolbarItem> items = subToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>();
                    foreach (ImageEditorToolbarItem subItem in items)
                    {
                        this.HideSubToolbar(string.Empty, subItem);
                    }
                }
            }

            var visibleChildren = this.Children.Where(c => ((View)c).IsVisible).ToList();

            // With the toolbar at the end, the remaining visible children move back up by the
            // number of closed sub toolbars, never below 0. A main toolbar at row 1 returns to row
            // 0.
            if (this.imageEditorToolbar.Position == ToolbarPosition.End)
            {
                foreach (View child in visibleChildren)
                {
                    if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
                    {
                        Grid.SetRow(child, Math.Max(0, Grid.GetRow(child) - item.SubToolbars.Count));
                    }
                    else
                    {
                        Grid.SetColumn(child, Math.Max(0, Grid.GetColumn(child) - item.SubToolbars.Count));
                    }
                }
            }

            // The definitions are rebuilt to match the visible children that remain after closing.
            if (this.imageEditorToolbar.Orientation == ToolbarOrientation.Horizontal)
            {
                if (visibleChildren.Count != this.RowDefinitions.Count)
                {
                    this.RowDefinitions.Clear();
                    for (int i = 0; i < visibleChildren.Count; i++)
                    {
                        this.RowDefinitions.Add(new RowDefinition());
                    }
                }
            }
            else
            {
                if (visibleChildren.Count != this.ColumnDefinitions.Count)
                {
                    this.ColumnDefinitions.Clear();
                    for (int i = 0; i < visibleChildren.Count; i++)
                    {
                        this.ColumnDefinitions.Add(new ColumnDefinition());
                    }
                }
            }

            // The parent icon is found again by its model name and deselected, so it no longer
            // looks active once its sub toolbars are gone.
            var toolbarItem2 = this.GetToolbarItem(item.Name);
            if (toolbarItem2?.View is IconToolBarItem iconToolbarItem)
            {
                iconToolbarItem.IsSelected = false;
            }
        }

        /// <summary>
        /// Triggers when the toolbar item long pressed.
        /// </summary>
        /// <param name="sender">Represents the sender object</param>
        /// <param name="e">Event args</param>
        private void OnToolbarItemLongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
            if (e.ToolbarItem?.View is null)
            {
                return;
            }

            // A long press shows the same tooltip that a pointer entering the item would show.
            ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
        }

        /// <summary>
        /// Invoked to remove the hovered color from the icon.
        /// </summary>
        private void RemoveHover()
        {
            // Clearing hover also hides the tooltip and removes the keyboard highlight look, but
            // the keyboard item itself is kept.
            this.imageEditorInfo.HideTooltip();
            if (this.hoveredToolbarItem is not null)
            {
                this.hoveredToolbarItem.IsHovered = false;
                this.hoveredToolbarItem = null;
            }

            ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);
        }

        /// <summary>
        /// Invoked to remove the ripple effect from the icon.
        /// </summary>
        private void RemoveRippleEffect()
        {
            // The ripple is removed from the icon that last received it, and the reference is
            // cleared.
            if (this.rippleAppliedItem is not null)
            {
                this.rippleAppliedItem.RemoveEffect();
                this.rippleAppliedItem = null;
            }
        }

        /// <summary>
        /// Triggers when the pointer interacts with toolbar.
        /// </summary>
        /// <param name="sender">Represents the sender object</param>
        /// <param name="e">Event args</param>
        private void OnToolbarItemTouchInteraction(object sender, ToolbarItemTouchInteractionEventArgs e)
        {
            // Each pointer event first clears hover and tooltip, and the branches below set them
            // again for the current item.
            this.RemoveHover();

            if (e.ToolbarItem is not null && e.ToolbarItem.View is not null and IconToolBarItem)
            {
                // When the pointer moves to another icon, the previous icon's ripple is removed
                // before the new one starts.
                if (this.rippleAppliedItem is not null && e.ToolbarItem.View != this.rippleAppliedItem)
                {
                    this.rippleAppliedItem.RemoveEffect();
                }

                var iconItem = e.ToolbarItem.View as IconToolBarItem;
                if (iconItem.IsEnabled)
                {
                    // The icon returns the item that now holds the ripple, which is remembered for
                    // later removal.
                    this.rippleAppliedItem = iconItem.ApplyEffect(e);
                }

                // Enter and Exited both give an enabled icon the hover look, and every icon,
                // enabled or not, gets its tooltip.
                if (e.PointerActions == ToolbarItemPointerActions.Enter || e.PointerActions == ToolbarItemPointerActions.Exited)
                {
                    if (iconItem.IsEnabled)
                    {
                        iconItem.IsHovered = true;
                        this.hoveredToolbarItem = iconItem;
                    }

                    this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
                }
                else if (e.PointerActions == ToolbarItemPointerActions.Over && iconItem.IsEnabled)
                {
                    iconItem.IsHovered = true;
                    this.hoveredToolbarItem = iconItem;
                }
                else if (e.PointerActions == ToolbarItemPointerActions.Exit)
                {
                    // Leaving the icon removes its hover look.
                    iconItem.IsHovered = false;
                }
            }
            else if (e.ToolbarItem is not null && e.ToolbarItem.View is not null && (e.PointerActions is ToolbarItemPointerActions.Enter or ToolbarItemPointerActions.Exited))
            {
                this.ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
            }
            else
            {
                // Events without a usable item clear any leftover ripple.
                this.RemoveRippleEffect();
            }
        }

        /// <summary>
        /// Invoked to show the tooltip information.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        /// <param name="name">The icon name</param>
        private void ShowTooltip(SfToolbarItem toolbarItem, string name)
        {
            ImageEditorToolbarItem? item = this.GetImageToolbarItem(toolbarItem);
            // Tooltips appear only for items whose model allows them. The text falls back to the
            // item name when the helper has no text for it.
            if (item is null || !item.ShowTooltip || toolbarItem.View is null)
            {
                return;
            }

            View view = toolbarItem.View;
            double xPosition = 0, yPosition = 0;
            // The icon's position is summed through its parents, up to and including this layout.
            this.GetIconPosition(view, ref xPosition, ref yPosition);
            string text = ToolbarHelper.GetTooltipText(name);

            if (string.IsNullOrEmpty(text))
            {
                text = name;
            }

            var isHorizontal = this.imageEditorToolbar?.Orientation == ToolbarOrientation.Horizontal;
            TooltipPosition position;
            Rect rect;
            // With the toolbar at the start, the tooltip opens below a horizontal toolbar or to
            // the right of a vertical one, using 80% of the icon height. A 40-unit icon gives an
            // anchor 32 units high.
            if (this.imageEditorToolbar?.Position == ToolbarPosition.Start)
            {
                rect = new Rect { X = xPosition, Y = yPosition, Width = view.Width, Height = isHorizontal ? view.Height * 0.8 : view.Height };
                position = isHorizontal ? TooltipPosition.Bottom : TooltipPosition.Right;
            }
            else
            {
                rect = new Rect { X = xPosition, Y = yPosition, Width = view.Width, Height = view.Height };
                // With the toolbar at the end, the tooltip opens above a horizontal toolbar or to
                // the left of a vertical one, using the full icon bounds.
                position = isHorizontal ? TooltipPosition.Top : TooltipPosition.Left;
            }

            // Adjust the tooltip position by the scroll offset of the toolbar.
            if (toolbarItem.View.Parent.Parent is ScrollView scrollView)
            {
                // Only the scroll offset along the toolbar's own axis is subtracted.
                if (isHorizontal)
                {
                    rect.X -= scrollView.ScrollX;
                }
                else
                {
                    rect.Y -= scrollView.ScrollY;
                }
            }

            this.imageEditorInfo.ShowTooltip(text, rect, position);
        }

        /// <summary>
        /// Invoked to get the icon position.
        /// </summary>
        /// <param name="view">The view object</param>
        /// <param name="xPosition">The horizontal position</param>
        /// <param name="yPosition">The vertical position</param>
        private void GetIconPosition(View view, ref double xPosition, ref double yPosition)
        {
            if (view.Parent is not null && view.Parent is SfToolbarLayout toolbar)
            {
                toolbar.SetParentToScrollView();
            }

            // The offsets add up on the way through the parents. An icon at X 12 inside a toolbar
            // at X 0, inside this layout at X 5, gives X 17.
            xPosition += view.X;
            yPosition += view.Y;

            // The walk stops after adding this layout's own offset, or at a view without a parent.
            if (view is ToolbarLayout || view.Parent is null)
            {
                return;
            }

            if (view.Parent is View parentView)
            {
                this.GetIconPosition(parentView, ref xPosition, ref yPosition);
            }
        }

        /// <summary>
        /// Invoked to enable or disable the delete toolbar item.
        /// </summary>
        /// <param name="isEnable">Denotes whether it can enable or disable the delete toolbar item</param>
        private void EnableDeleteButton(bool isEnable)
        {
            // Delete lives in the Text toolbar, so nothing happens until that toolbar exists.
            SfToolbar? toolbar = this.GetToolbar("Text");
            if (toolbar is null)
            {
                return;
            }

            SfToolbarItem? toolbarItem = toolbar.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "Delete");
            this.SetToolbarItemEnableState(toolbarItem, isEnable);
        }

        /// <summary>
        /// Invoked to get the toolbar based on the specified name.
        /// </summary>
        /// <param name="name">Specified toolbar name</param>
        /// <returns>Returns the toolbar container object</returns>
        private SfToolbar? GetToolbar(string name)
        {
            // The first toolbar with the name is returned. Names come from MainToolbar or from
            // CreateToolbarView, which uses the parent item name or a shared name.
            return this.toolbars.Keys.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// Invoked to get the image toolbar item using either toolbar item object or specified name.
        /// </summary>
        /// <param name="toolbarItem">Represents the selected toolbar item</param>
        /// <param name="name">Represents the toolbar item name</param>
        /// <returns>Returns the image editor toolbar item object</returns>
        private ImageEditorToolbarItem? GetImageToolbarItem(SfToolbarItem? toolbarItem, string name = null)
        {
            // An item object is looked up directly. Otherwise the name is resolved to the first
            // matching item and then looked up.
            if (toolbarItem is not null)
            {
                this.toolbarItemsDictionary.TryGetValue(toolbarItem, out var imageItem);
                return imageItem;
            }

            if (!string.IsNullOrEmpty(name))
            {
                toolbarItem = this.GetToolbarItem(name);

                if (toolbarItem is not null)
                {
                    return this.GetImageToolbarItem(toolbarItem);
                }
            }

            return null;
        }

        /// <summary>
        /// Invoked to get the corresponding toolbar item using its name.
        /// </summary>
        /// <param name="name">The name of toolbar item</param>
        /// <returns>Returns the toolbar item</returns>
        private SfToolbarItem? GetToolbarItem(string name)
        {
            // This is a linear search that returns the first item registered with the name, so
            // duplicate names always resolve to the earliest item.
            return this.toolbarItemsDictionary.Keys.FirstOrDefault(i => i.Name == name);
        }

        /// <summary>
        /// Invoked to set the tick view in the header.
        /// </summary>
        /// <param name="isTickVisible">Denotes whether the tick view has to shown or not</param>
        private void SetHeaderIconsVisibility(bool isTickVisible)
        {
            // This only runs where a SaveEdit item exists. Showing the tick hides every item that
            // has a view and then shows SaveEdit alone, and hiding it restores the other items.
            SfToolbarItem? toolbarItem = this.GetToolbarItem("SaveEdit");

            if (toolbarItem is null)
            {
                return;
            }

            foreach (var item in this.toolbars.Keys)
            {
                if (item is not null && item.Items is not null)
                {
                    IEnumerable<SfToolbarItem> items = item.Items.OfType<SfToolbarItem>();
                    foreach (SfToolbarItem editItem in items)
                    {
                        if (editItem.View is not null)
                        {
                            if (isTickVisible)
                            {
                                this.SetToolbarItemVisibility(editItem, false);
                            }
                            else
                            {
                                this.SetToolbarItemVisibility(editItem, true);
                            }
                        }
                    }
                }
            }

            if (toolbarItem.View is not null)
            {
                if (isTickVisible)
                {
                    // The SaveEdit model is made visible first, because SetToolbarItemVisibility
                    // keeps items whose model is hidden hidden.
                    ImageEditorToolbarItem? editorToolbarItem = this.GetImageToolbarItem(toolbarItem);
                    if (editorToolbarItem is not null && !editorToolbarItem.IsVisible)
                    {
                        editorToolbarItem.IsVisible = true;
                    }
                }

                this.SetToolbarItemVisibility(toolbarItem, isTickVisible);
            }
        }

        /// <summary>
        /// Invoked to reset annotation selection.
        /// </summary>
        private void ResetAnnotationSelection()
        {
            // The toolbar to clear is chosen from the current selection: Pen for pens,
            // ShapeProperty for other shapes, and Text otherwise.
            if (this.selectedShape is null)
            {
                return;
            }

            SfToolbar? selectionToolbar;

            if (this.selectedShape?.AnnotationShape == AnnotationShape.Pen)
            {
                selectionToolbar = this.GetToolbar("Pen");
            }
            else if (this.selectedAnnotationSettings is ImageEditorShapeSettings)
            {
                selectionToolbar = this.GetToolbar("ShapeProperty");
            }
            else
            {
                selectionToolbar = this.GetToolbar("Text");
            }

            if (selectionToolbar is null)
            {
                return;
            }

            this.ResetItemSelection(selectionToolbar);
        }

        /// <summary>
        /// Invoked to reset the selected items.
        /// </summary>
        /// <param name="toolbar">The selected core toolbar object</param>
        private void ResetItemSelection(SfToolbar toolbar)
        {
            // All icons in the toolbar are deselected, together with the icons in the sub toolbars
            // of any item that has them.
            if (toolbar is null || toolbar.Items is null)
            {
                return;
            }

            foreach (SfToolbarItem item in toolbar.Items.OfType<SfToolbarItem>())
            {
                if (item.View is not null and IconToolBarItem)
                {
                    ((IconToolBarItem)item.View).IsSelected = false;
                }

                ImageEditorToolbarItem? editorToolbarItem = this.GetImageToolbarItem(item);

                if (editorToolbarItem?.SubToolbars is not null && editorToolbarItem.SubToolbars.Count > 0)
                {
                    this.UnSelectSubToolbarItems(editorToolbarItem);
                }
            }
        }

        /// <summary>
        /// Invoked to unselect the selected icon items in the sub toolbar.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item whose sub toolbar has to be selected</param>
        private void UnSelectSubToolbarItems(ImageEditorToolbarItem toolbarItem)
        {
            // This recurses through nested sub toolbars so that selections at every level are
            // cleared.
            foreach (ImageEditorToolbar subToolbar in toolbarItem.SubToolbars)
            {
                IEnumerable<ImageEditorToolbarItem> items = subToolbar.ToolbarItems.OfType<ImageEditorToolbarItem>();
                foreach (ImageEditorToolbarItem item in items)
                {
                    if (item.View is IconToolBarItem iconItem)
                    {
                        iconItem.IsSelected = false;
                    }

                    if (item.SubToolbars is not null && item.SubToolbars.Count > 0)
                    {
                        this.UnSelectSubToolbarItems(item);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to set the toolbar item enable state.
        /// </summary>
        /// <param name="item">The toolbar item</param>
        /// <param name="enable">Denotes whether the toolbar item has to be enabled or disabled</param>
        private void SetToolbarItemEnableState(SfToolbarItem? item, bool enable)
        {
            // Updating the model's IsEnabled keeps keyboard navigation in step, because
            // GetFirstOrLastItem filters by the model's IsEnabled.
            ToolbarHelper.ChangeToolbarIconState(item, enable, this.imageEditorInfo.ToolbarSettings);

            ImageEditorToolbarItem? editorToolbarItem = this.GetImageToolbarItem(item);
            if (editorToolbarItem is not null)
            {
                editorToolbarItem.IsEnabled = enable;
            }
        }

        /// <summary>
        /// Invoked to set the toolbar item visibility.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item</param>
        /// <param name="isVisible">Denotes whether the toolbar item has to be visible or not</param>
        private void SetToolbarItemVisibility(SfToolbarItem toolbarItem, bool isVisible)
        {
            ImageEditorToolbarItem? editorToolbarItem = this.GetImageToolbarItem(toolbarItem);

            if (toolbarItem.View is not null && editorToolbarItem is not null)
            {
                // A model marked hidden keeps its view hidden whatever is requested. Only visible
                // models follow isVisible.
                toolbarItem.View.IsVisible = editorToolbarItem.IsVisible ? isVisible : false;
            }
        }

        /// <summary>
        /// Invoked to set the toolbar visibility.
        /// </summary>
        /// <param name="toolbar">The toolbar</param>
        /// <param name="editorToolbar">The image editor toolbar</param>
        /// <param name="isVisible">Denotes whether the toolbar has to be visible or not</param>
        private void SetToolbarViewVisibility(SfToolbar toolbar, ImageEditorToolbar? editorToolbar, bool isVisible)
        {
            // The view is toggled first. The model is found from the map when none is given, and
            // its IsVisible follows unless its ToolbarView is a ToolbarLayout.
            toolbar.IsVisible = isVisible;
            if (editorToolbar is null && this.toolbars.ContainsKey(toolbar))
            {
                editorToolbar = this.toolbars[toolbar];
            }

            if (editorToolbar is not null && editorToolbar.ToolbarView is not ToolbarLayout)
            {
                editorToolbar.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// Invoked to change the keyboard selected item based on selected group item.
        /// </summary>
        /// <param name="isShiftKeyPressed">Denotes whether the shift key pressed with tab or not</param>
        /// <returns>Returns the keyboard item to be selected</returns>
        private ImageEditorToolbarItem GetKeyboardItemFromGroup(bool isShiftKeyPressed)
        {
            // Groups, and the items in each group, are walked in order, or in reverse while Shift
            // is held. Separators and hidden or disabled views are skipped.
            IEnumerable<ImageEditorToolbarGroupItem> toolbarItem = this.imageEditorToolbar.ToolbarItems.OfType<ImageEditorToolbarGroupItem>();
            if (isShiftKeyPressed)
            {
                toolbarItem = toolbarItem.Reverse();
            }

            var hasItem = false;
            ImageEditorToolbarItem sourceItem = null;
            foreach (ImageEditorToolbarGroupItem group in toolbarItem)
            {
                // The item list is copied before reversing, so the model's own order is not
                // changed.
                List<ImageEditorToolbarItem> items = group.Items.GetRange(0, group.Items.Count);
                if (isShiftKeyPressed)
                {
                    items.Reverse();
                }

                foreach (ImageEditorToolbarItem item in items)
                {
                    if (item.Name == "Separator" || (item.View is not null && (!item.View.IsVisible || !item.View.IsEnabled)))
                    {
                        continue;
                    }

                    // Without a highlighted item, the first eligible item in walk order is taken.
                    if (this.keyboardItem is null)
                    {
                        sourceItem = item;
                        break;
                    }

                    // Once the highlighted item is passed, the next eligible item is taken, even
                    // in the next group. With groups [A, B] and [C] and B highlighted, Tab gives C
                    // and Shift+Tab gives A.
                    if (keyboardItem == item)
                    {
                        hasItem = true;
                    }
                    else if (hasItem)
                    {
                        sourceItem = item;
                        break;
                    }
                }

                if (sourceItem is not null)
                {
                    break;
                }
            }

            // Null means the end of the walk was reached, and SetKeyboardSelectedItem then hands
            // focus to the editor.
            return sourceItem;
        }

        /// <summary>
        /// Invoked to get the keyboard item from visible toolbar.
        /// </summary>
        /// <param name="toolbar">The core toolbar object or custom layout object</param>
        /// <param name="currentSelectedItem">The keyboard selected item</param>
        /// <param name="isShiftkeyPressed">Denotes whether the shift key is pressed with tab or not</param>
        /// <returns>Returns the selected image editor toolbar item</returns>
        private ImageEditorToolbarItem GetFooterKeyboardItem(IView toolbar, ref ImageEditorToolbarItem currentSelectedItem, bool isShiftkeyPressed)
        {
            var hasItem = false;
            ImageEditorToolbarItem item = null;

            // Without a current item, this toolbar supplies its first item, or its last while
            // Shift is held.
            if (currentSelectedItem is null)
            {
                item = this.GetFirstOrLastItem(toolbar, isShiftkeyPressed, item);
            }
            else
            {
                // The toolbar whose items hold the highlighted item's view is found, so only that
                // toolbar continues the search from it.
                KeyValuePair<SfToolbar, ImageEditorToolbar> foundToolbar = this.toolbars.FirstOrDefault(t => t.Key.Items is not null && t.Key.Items.OfType<SfToolbarItem>().Any(i => i.View == this.keyboardItem?.View));

                // While coming from item of other footer items, we are checking whether the current footer details are matching
                // with the references which are found from the item, if it is not matching we are skipping the current footer processing.
                if (toolbar is SfToolbar currentToolbar)
                {
                    // Any other toolbar returns null, so the caller moves on to the next visible
                    // toolbar.
                    if (foundToolbar.Key != currentToolbar)
                    {
                        return item;
                    }
                }
                else if (toolbar is ToolbarCustomLayout customLayout)
                {
                    // A custom layout is matched through the core toolbar it wraps.
                    if (foundToolbar.Key != this.customLayouts.FirstOrDefault(v => v.Value == customLayout).Key)
                    {
                        return item;
                    }
                }

                ImageEditorToolbar? imageEditorToolbar = foundToolbar.Value;

                if (imageEditorToolbar is not null)
                {
                    // The model item list is copied before reversing, so Shift+Tab leaves the
                    // model's order unchanged.
                    List<IImageEditorToolbarItem> toolbarItem = imageEditorToolbar.ToolbarItems.GetRange(0, imageEditorToolbar.ToolbarItems.Count);
                    if (isShiftkeyPressed)
                    {
                        toolbarItem.Reverse();
                    }

                    foreach (ImageEditorToolbarItem toolItem in toolbarItem)
                    {
                        if (toolItem.Name == "Separator" || (toolItem.View is not null && (!toolItem.View.IsVisible || !toolItem.View.IsEnabled)))
                        {
                            continue;
                        }

                        // Passing the current item clears the reference argument. If no later item
                        // exists here, the caller's next toolbar then takes its first item, so
                        // navigation moves across toolbars.
                        if (currentSelectedItem == toolItem)
                        {
                            currentSelectedItem = null;
                            hasItem = true;
                        }
                        else if (hasItem)
                        {
                            item = toolItem;
                            break;
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Invoked to set the keyboard focus to first or last toolbar item.
        /// </summary>
        /// <param name="toolbar">The core toolbar object or custom layout object</param>
        /// <param name="isShiftkeyPressed">Denotes whether the shift key is pressed with tab or not</param>
        /// <param name="currentItem">The current keyboard selected item</param>
        /// <returns>Returns the first or last item</returns>
        private ImageEditorToolbarItem GetFirstOrLastItem(IView toolbar, bool isShiftkeyPressed, ImageEditorToolbarItem currentItem)
        {
            // Eligible items are plain items whose model is visible and enabled. Tab takes the
            // first of them, and Shift+Tab takes the last.
            if (toolbar is SfToolbar coreToolbar)
            {
                if (this.toolbars.ContainsKey(coreToolbar))
                {
                    ImageEditorToolbar imageEditorToolbar = this.toolbars[coreToolbar];
                    IImageEditorToolbarItem item;
                    if (!isShiftkeyPressed)
                    {
                        item = imageEditorToolbar.ToolbarItems.FirstOrDefault(i =>
                        {
                            // MAUI-108663 - Resolved the crash issue in ImageEditor while keyboard user performing operations.
                            return i is ImageEditorToolbarItem imageEditor && i.IsVisible && i.IsEnabled;
                          });
                    }
                    else
                    {
                        item = imageEditorToolbar.ToolbarItems.LastOrDefault(i =>
                        {
                            // MAUI-108663 - Resolved the crash issue in ImageEditor while keyboard user performing operations.
                            return i is ImageEditorToolbarItem imageEditor && i.IsVisible && i.IsEnabled;
                        });
                    }

                    // When no item is eligible, the passed value is returned unchanged, which is
                    // null when called from GetFooterKeyboardItem.
                    if (item is ImageEditorToolbarItem toolbarItem)
                    {
                        currentItem = toolbarItem;
                    }
                }
            }
            else if (toolbar is ToolbarCustomLayout customLayout)
            {
                // A custom layout is resolved back to its core toolbar, and then to that toolbar's
                // model.
                if (this.customLayouts.ContainsValue(customLayout))
                {
                    SfToolbar coreToolbarObject = this.customLayouts.FirstOrDefault(v => v.Value == customLayout).Key;
                    if (coreToolbarObject is not null)
                    {
                        if (this.toolbars.ContainsKey(coreToolbarObject))
                        {
                            ImageEditorToolbar imageEditorToolbar = this.toolbars[coreToolbarObject];
                            IImageEditorToolbarItem item;
                            if (!isShiftkeyPressed)
                            {
                                item = imageEditorToolbar.ToolbarItems.FirstOrDefault(i =>
                                {
                                    return i is ImageEditorToolbarItem imageEditor && i.IsVisible && i.IsEnabled;
                                });
                            }
                            else
                            {
                                item = imageEditorToolbar.ToolbarItems.LastOrDefault(i =>
                                {
                                    return i is ImageEditorToolbarItem imageEditor && i.IsVisible && i.IsEnabled;
                                });
                            }

                            if (item is ImageEditorToolbarItem toolbarItem)
                            {
                                currentItem = toolbarItem;
                            }
                        }
                    }
                }
            }

            return currentItem;
        }

        /// <summary>
        /// Invoked to get the visible footer toolbars in order.
        /// </summary>
        /// <param name="isShiftKeyPressed">Denotes whether the shift key is pressed with tab or not</param>
        /// <returns>Returns the list of toolbars in order</returns>
        private List<View> GetVisibleToolbars(bool isShiftKeyPressed)
        {
            // Only visible grid children take part. The helper puts them in on-screen order,
            // reversed for Shift, based on orientation.
            IEnumerable<View> visibleChildren = this.Children.Where(c => ((View)c).IsVisible).ToList().OfType<View>();
            return ToolbarHelper.ChangeVisibleChildrenOrder(visibleChildren.ToList(), isShiftKeyPressed, this.imageEditorToolbar.Orientation);
        }

        /// <summary>
        /// Invoked to reset the item selection if the selected toolbar is collapsed since collapseall event having delay.
        /// </summary>
        private void CheckSelectedKeyboardItemState()
        {
            // The toolbar that holds the highlighted item is found. When that toolbar or its
            // custom layout is hidden, the highlight and the item are both dropped.
            KeyValuePair<SfToolbar, ImageEditorToolbar> foundToolbar = this.toolbars.FirstOrDefault(t => t.Key.Items is not null && t.Key.Items.OfType<SfToolbarItem>().Any(i => i.View == this.keyboardItem?.View));

            if (foundToolbar.Key is not null)
            {
                if (this.customLayouts.ContainsKey(foundToolbar.Key))
                {
                    ToolbarCustomLayout customLayout = this.customLayouts[foundToolbar.Key];
                    if (!customLayout.IsVisible)
                    {
                        ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);
                        this.keyboardItem = null;
                    }
                }
                else
                {
                    if (!foundToolbar.Key.IsVisible)
                    {
                        ToolbarHelper.SetIconKeyboardState(this.keyboardItem, false);
                        this.keyboardItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// Invoked to clear the keyboard selection if the event triggered from tap/click.
        /// </summary>
        private void ClearKeyboardSelection()
        {
            // A tap takes keyboard mode away from the editor and returns toolbar focus, so the
            // next Tab is handled here again.
            this.imageEditorInfo.SetKeyboardFocus(false);
            this.hasKeyboardFocus = true;
        }

        /// <summary>
        /// Invoked to unregister pointer event in the toolbar.
        /// </summary>
        /// <param name="toolbar">The toolbar</param>
        private void UnWireEvents(SfToolbar toolbar)
        {
            // This mirrors WireEvents: slider toolbars never received handlers, so there is
            // nothing to remove from them.
            if (toolbar.Items is not null && toolbar.Items.OfType<SfToolbarItem>().Any(i => i.View is SliderToolBarItem))
            {
                return;
            }

            toolbar.Tapped -= this.OnToolbarItemTapped;
            toolbar.ItemTouchInteraction -= this.OnToolbarItemTouchInteraction;
        }
    }
}
