/*
 * Builds and runs the desktop annotation toolbar of the PDF viewer. The constructor passes
 * key-to-glyph dictionaries to AddItems, which picks a view type per key, keeps the view in a
 * button property, adds it to the scrollable toolbar and wraps it into Items; the property and
 * sub-buttons start hidden. Taps are dispatched by item name: they switch the viewer's
 * AnnotationMode, or create popups on the viewer on first use and toggle them later.
 * Icon_PropertyChanged re-aligns open popups under their icons, AnnotationsToolbar_Touch paints
 * hover colors, and DisposeItem detaches handlers and drops every reference.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Derives from Toolbar, whose ScrollableToolbar, FixedToolbar, OverlayToolbar and Items
    /// members this class fills and tears down. RenderTextMarkupAndShapesToolbarView receives the
    /// viewer's secondary desktop toolbars as this type, so they are instances of it or of a
    /// subclass, and the button properties below serve them as well.
    /// </summary>
    internal class AnnotationsToolbarViewDesktop : Toolbar
    {
        #region Fields

        /// <summary>
        /// Owning viewer, set once by the constructor and nulled by DisposeItem; the handlers test
        /// it for null before touching the viewer, and the tap handler returns early without it.
        /// </summary>
        private SfPdfViewer? pdfViewer;
        /// <summary>
        /// Toolbar item view that last received a pointer event in AnnotationsToolbar_Touch; its
        /// background is reset to transparent when the next pointer event arrives, before the new
        /// view is painted.
        /// </summary>
        private View? iconView;

        #endregion

        #region Internal Properties

        /// <summary>
        /// The button properties are filled by AddItems only for views added without leading or
        /// trailing alignment, so a view added with either flag leaves its property null;
        /// DisposeItem nulls all of them again.
        /// </summary>
        internal View? TextMarkupButton { get; set; }

        /// <summary>
        /// Opens the shared shape list; tapping it also clears button highlights and leaves any
        /// annotation mode.
        /// </summary>
        internal View? ShapeButton { get; set; }

        internal View? InkButton { get; set; }

        /// <summary>
        /// Filled from the InkEraser key; a plain button that toggles the eraser mode.
        /// </summary>
        internal View? EraserButton { get; set; }

        internal View? FreeTextButton { get; set; }

        internal View? StickyNoteButton { get; set; }

        /// <summary>
        /// Hidden when created; opens the sticky note icon list.
        /// </summary>
        internal View? StickyNoteIconsButton { get; set; }

        /// <summary>
        /// Hidden when created; which palette a tap opens depends on the current mode or selected
        /// annotation.
        /// </summary>
        internal View? ColorPickerButton { get; set; }

        internal View? ThicknessButton { get; set; }

        /// <summary>
        /// Its background is kept in step with the stamp menu's visibility by
        /// StampMoreOptionLayoutViewDesktop_PropertyChanged.
        /// </summary>
        internal View? StampButton { get; set; }

        /// <summary>
        /// Its background doubles as the open state of the signature dialog in the tap handler.
        /// </summary>
        internal View? SignatureButton { get; set; }

        /// <summary>
        /// The text markup sub-buttons from Highlight to Squiggly start hidden; on the secondary
        /// toolbars RenderCurrentAnnotationToolbar reads them to paint the active mode's button
        /// pressed.
        /// </summary>
        internal View? HighlightButton { get; set; }

        internal View? UnderlineButton { get; set; }

        internal View? StrikeoutButton { get; set; }

        internal View? SquigglyButton { get; set; }

        /// <summary>
        /// Filled from the Square key; like the other shape sub-buttons it starts hidden and its
        /// tap opens the shared shape list.
        /// </summary>
        internal View? RectangleButton { get; set; }

        internal View? CircleButton { get; set; }

        internal View? LineButton { get; set; }

        internal View? ArrowButton { get; set; }

        internal View? PolylineButton { get; set; }

        internal View? PolygonButton { get; set; }

        /// <summary>
        /// Filled from the Cloud key; also a fallback anchor for the shape list when the Shapes
        /// button is hidden.
        /// </summary>
        internal View? CloudButton { get; set; }

        /// <summary>
        /// Hidden when created; a tap removes the selected annotation and does nothing when no
        /// annotation is selected.
        /// </summary>
        internal View? DeleteButton { get; set; }

        /// <summary>
        /// Drop-down showing the free text font size; AddItems fixes its width at 88, the same
        /// width the font size list opened under it is created with.
        /// </summary>
        internal View? FreeTextFontSizeButton { get; set; }
        #endregion

        # region private fields
        /// <summary>
        /// Item keys. Each one is at once the dictionary key, the SfToolbarItem and ToolbarItem
        /// name, the automation id suffix and the value that the tap dispatch and the popup lookups
        /// compare against, so changing one string changes all of these together.
        /// </summary>
        private string textMarkupText = "TextMarkups";
        private string highlightText = "Highlight";
        private string underlineText = "Underline";
        private string strikeoutText = "Strikeout";
        private string squigglyText = "Squiggly";
        private string inkText = "Ink";
        private string inkEraserText = "InkEraser";
        private string freetextText = "FreeText";
        private string shapeText = "Shapes";
        private string squareText = "Square";
        private string circleText = "Circle";
        private string lineText = "Line";
        private string arrowText = "Arrow";
        private string polylineText = "Polyline";
        private string polygonText = "Polygon";
        private string cloudText = "Cloud";
        private string stampText = "Stamps";
        private string stickynoteText = "StickyNote";
        private string signatureText = "Signature";
        /// <summary>
        /// ColorPickerText and DeleteText are internal, unlike the other keys, so other types in
        /// the assembly can read them.
        /// </summary>
        internal string ColorPickerText = "ColorPicker";
        private string thicknessText = "Thickness";
        internal string DeleteText = "Delete";
        private string stickyNoteIconsText = "StickyNoteIcons";
        /// <summary>
        /// Close is the only trailing item and the only key without a button property.
        /// </summary>
        private string closeText = "Close";
        private string fontSizeText = "FontSize";
        #endregion

        #region default Constructor

        /// <summary>
        /// The order of steps matters: Name and Items are set before AddItems runs, and the event
        /// hookups come after both AddItems calls so that the scrollable toolbar already holds
        /// every item. If ScrollableToolbar is null the views are still created and wrapped into
        /// Items, but none is shown and no handler is wired.
        /// </summary>
        internal AnnotationsToolbarViewDesktop(SfPdfViewer pdfviewer, string toolbarName)
        {
            this.pdfViewer = pdfviewer;
            // Set before AddItems because it prefixes every item's automation id and screen reader
            // description.
            this.Name = toolbarName;
            // Must exist before AddItems, which wraps each new view into it; the null-conditional
            // call there would otherwise skip every wrapper.
            this.Items = new ToolbarItemCollection(this);

            // Maps each key to the glyph name handed to its view. Two entries are not glyphs: the
            // value Separator makes AddItems build a SeparatorView, and the FontSize value 12px is
            // passed to the font size drop-down. Keys must be unique, since a repeated key makes
            // the initializer throw ArgumentException. The toolbar order follows the enumeration
            // of this dictionary.
            var leadingItems = new Dictionary<string, string>
            {
                {this.textMarkupText, ToolbarMaterialFontName.TextMarkup },
                {this.highlightText, ToolbarMaterialFontName.Highlight },
                {this.underlineText, ToolbarMaterialFontName.Underline },
                {this.strikeoutText, ToolbarMaterialFontName.StrikeThrough },
                {this.squigglyText, ToolbarMaterialFontName.Squiggly },
                {this.freetextText, ToolbarMaterialFontName.FreeText },
                {this.inkText, ToolbarMaterialFontName.Ink },
                {this.inkEraserText, ToolbarMaterialFontName.Eraser },
                {this.shapeText, ToolbarMaterialFontName.Shape },
                { this.squareText, ToolbarMaterialFontName.Rectangle },
                { this.circleText, ToolbarMaterialFontName.Circle },
                { this.lineText, ToolbarMaterialFontName.Line },
                { this.arrowText, ToolbarMaterialFontName.Arrow },
                { this.polylineText, ToolbarMaterialFontName.Polyline },
                { this.polygonText, ToolbarMaterialFontName.Polygon },
                { this.cloudText, ToolbarMaterialFontName.Cloud },
                {this.stampText, ToolbarMaterialFontName.Stamp },
                {this.stickynoteText, ToolbarMaterialFontName.Notes },
                { this.signatureText, ToolbarMaterialFontName.Signature },
                {"ColorPickerSeparator", "Separator" },
                {this.ColorPickerText, ToolbarMaterialFontName.ColorPicker },
                {this.fontSizeText, "12px"},
                {this.thicknessText, ToolbarMaterialFontName.Thickness },
                {this.stickyNoteIconsText, ToolbarMaterialFontName.StickyNoteIcons },
                {this.DeleteText, ToolbarMaterialFontName.Delete},
            };

            // Both flags false: every view is added without an explicit alignment, stored in its
            // button property and watched by Icon_PropertyChanged.
            this.AddItems(leadingItems, false, false);

            // Close is kept in its own dictionary so that it can be added with trailing alignment.
            var trailingItems = new Dictionary<string, string>()
            {
                {this.closeText, ToolbarMaterialFontName.Close },
            };


            // Trailing items skip the button property and Icon_PropertyChanged wiring in AddItems,
            // so Close never triggers popup placement.
            this.AddItems(trailingItems, false, true);

            if (this.ScrollableToolbar != null)
            {
                // The whole toolbar's automation id is the bare toolbar name; each item's is that
                // name followed by its key.
                this.ScrollableToolbar.AutomationId = this.Name;
                this.ScrollableToolbar.Background = this.pdfViewer.ToolbarDesktopBackgroundColor;
                // Taps drive mode switching and popups, pointer interactions drive hover and
                // pressed colors, and PropertyChanged watches visibility to color the top
                // toolbar's annotation icon; DisposeItem removes these same three subscriptions.
                this.ScrollableToolbar.Tapped += this.AnnotationsToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction += this.AnnotationsToolbar_Touch;
                this.ScrollableToolbar.PropertyChanged += this.ScrollableToolbar_PropertyChanged;
                // Forced left-to-right so icon X values are measured from the left edge; the popup
                // placement code converts them itself when the viewer is right-to-left.
                this.ScrollableToolbar.FlowDirection = Microsoft.Maui.FlowDirection.LeftToRight;
            }
        }

#endregion

        #region Internal Methods

        /// <summary>
        /// Tears the toolbar down. The three toolbar handlers are detached first so that the
        /// clearing below cannot run the tap, touch or visibility handlers. Afterwards Items, Name
        /// and pdfViewer are null and the toolbars are gone, so AddItems on this instance adds
        /// nothing to any toolbar.
        /// </summary>
        internal void DisposeItem()
        {
            if (this.ScrollableToolbar != null)
            {
                this.ScrollableToolbar.Tapped -= this.AnnotationsToolbar_Tapped;
                this.ScrollableToolbar.ItemTouchInteraction -= this.AnnotationsToolbar_Touch;
                this.ScrollableToolbar.PropertyChanged -= this.ScrollableToolbar_PropertyChanged;
            }

            if (this.ScrollableToolbar?.Items is not null)
            {
                // Each view type that registers a keyboard listener has it removed before the view
                // is detached from its item; other views, such as separators, are only detached.
                for (var i = 0; i < this.ScrollableToolbar.Items.Count; i++)
                {
                    if (this.ScrollableToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem && toolbarItem.View is not null)
                    {
                        if (toolbarItem.View is ToolbarButtonIcon buttonIcon)
                        {
                            buttonIcon.RemoveKeyBoardListerner();
                        }
                        else if (toolbarItem.View is ToolbarIconWithDropDown toolbarIcon)
                        {
                            toolbarIcon.RemoveKeyBoardListerner();
                        }
                        else if (toolbarItem.View is ToolbarIconWithDropdownforZoomPercentage toolbarIconWithDropdownforZoomPercentage)
                        {
                            toolbarIconWithDropdownforZoomPercentage.RemoveKeyBoardListerner();
                        }
                       
                        toolbarItem.View = null;
                    }
                }
            }
            // Items, children and the control itself are emptied, its platform handler is
            // disconnected and the control is disposed before the reference is dropped; the
            // handler is disconnected before Dispose runs.
            this.ScrollableToolbar?.Items?.Clear();
            this.ScrollableToolbar?.Children.Clear();
            this.ScrollableToolbar?.Clear();
            this.ScrollableToolbar?.Handler?.DisconnectHandler();
            this.ScrollableToolbar?.Dispose();
            this.ScrollableToolbar = null;

            // The fixed and overlay toolbars only have their views detached and their collections
            // cleared; unlike the scrollable toolbar they are not disposed here.
            if (this.FixedToolbar?.Items != null)
            {
                for (var i = 0; i < this.FixedToolbar.Items.Count; i++)
                {
                    if (this.FixedToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarItem && toolbarItem.View is not null)
                    {
                        toolbarItem.View = null;
                    }
                }
            }

            this.FixedToolbar?.Items?.Clear();
            this.FixedToolbar?.Clear();
            this.FixedToolbar = null;

            if (this.OverlayToolbar?.Items != null)
            {
                for (var i = 0; i < this.OverlayToolbar.Items.Count; i++)
                {
                    if (this.OverlayToolbar.Items[i] is Syncfusion.Maui.Toolbar.SfToolbarItem toolbarguide && toolbarguide.View is not null)
                    {
                        toolbarguide.View = null;
                    }
                }
            }

            this.OverlayToolbar?.Items?.Clear();
            this.OverlayToolbar?.Clear();
            this.OverlayToolbar = null;
            // Every cached view, including the pointer-tracking iconView and all button
            // properties, is dropped so that this object no longer holds references to the old
            // buttons.
            this.FixedToolbarView = null;
            this.iconView = null;
            this.TextMarkupButton = null;
            this.ShapeButton = null;
            this.InkButton = null;
            this.EraserButton = null;
            this.FreeTextButton = null;
            this.StickyNoteButton = null;
            this.StickyNoteIconsButton = null;
            this.ColorPickerButton = null;
            this.ThicknessButton = null;
            this.StampButton = null;
            this.SignatureButton = null;
            this.HighlightButton = null;
            this.UnderlineButton = null;
            this.StrikeoutButton = null;
            this.SquigglyButton = null;
            this.RectangleButton = null;
            this.CircleButton = null;
            this.LineButton = null;
            this.ArrowButton = null;
            this.PolylineButton = null;
            this.PolygonButton = null;
            this.CloudButton = null;
            this.DeleteButton = null;
            this.FreeTextFontSizeButton = null;

            for (var i = 0; i < (this.Items?.toolbarItems?.Count ?? 0); i++)
            {
                var item = this.Items?.toolbarItems[i];
                this.Items?.toolbarItems.Remove(item);
            }

            this.Items?.toolbarItems.Clear();
            this.Items = null;
            this.Name = null;
            this.pdfViewer = null;
        }

        /// <summary>
        /// Creates one view per dictionary entry and places it. The view type is chosen by value,
        /// then key: a Separator value gives a separator, the FontSize key gives the
        /// percentage-style drop-down, keys whose tap opens a list, palette or dialog get a
        /// drop-down icon, and the rest (FreeText, Ink, InkEraser, StickyNote, Delete, Close) get a
        /// plain button. Leading wins over trailing; with both flags false the view is stored in
        /// its button property. Every view is then named, possibly hidden, and wrapped into Items.
        /// </summary>
        internal void AddItems(Dictionary<string, string> ToolbarIconsItems, bool isLeadingItems, bool isTrailing)
        {
            foreach (var item in ToolbarIconsItems)
            {
                View view;
                // Tested on the value, not the key, so any entry whose value is Separator becomes
                // a separator whatever its key is.
                if (item.Value.Equals("Separator"))
                {
                    view = new SeparatorView(true);
                    // Colored only when the viewer is present; otherwise the separator keeps its
                    // own default color.
                    if (view is SeparatorView separatorView && pdfViewer != null)
                        separatorView.Color = pdfViewer.PrimaryToolbarViewDesktopSeparatorColor;
                    // 16 above and below, against 8 for the icon views.
                    view.Margin = new Thickness(0, 16, 0, 16);
                    view.IsVisible = true;
                }
                else if (item.Key.Equals(this.fontSizeText))
                {
                    // The value is passed unchanged; for the FontSize entry that is 12px, not a
                    // glyph name. No margin is set on this view, unlike the icon views.
                    view = new ToolbarIconWithDropdownforZoomPercentage(item.Value, true);
                }
                else if (item.Key.Equals(this.textMarkupText) || item.Key.Equals(this.shapeText) || item.Key.Equals(this.stampText)
               || item.Key.Equals(this.signatureText) || item.Key.Equals(this.stickyNoteIconsText) || item.Key.Equals(this.ColorPickerText)
               || item.Key.Equals(this.thicknessText) || item.Key.Equals(this.highlightText) || item.Key.Equals(this.underlineText)
               || item.Key.Equals(this.strikeoutText) || item.Key.Equals(this.squigglyText)|| item.Key.Equals(this.squareText)
               || item.Key.Equals(this.circleText) || item.Key.Equals(this.lineText) || item.Key.Equals(this.arrowText)
               || item.Key.Equals(this.polylineText) || item.Key.Equals(this.polygonText) || item.Key.Equals(cloudText))
                {
                    view = new ToolbarIconWithDropDown(item.Value);
                    view.Margin = new Thickness(4, 8, 4, 8);

                }
                else
                {
                    view = new ToolbarButtonIcon(item.Value);
                    view.Margin = new Thickness(4, 8, 4, 8);
                }

                // Leading and trailing items get an explicit alignment and are neither stored in
                // button properties nor watched for property changes.
                if (isLeadingItems)
                {
                    this.ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view, Alignment = ToolbarItemAlignment.Leading,Name=item.Key });
                }
                else if (isTrailing)
                {
                    this.ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view, Alignment = ToolbarItemAlignment.Trailing, Name = item.Key });
                }
                else
                {

                    // Each key matches at most one of these checks, so each view lands in at most
                    // one property; a key with no match, such as the separator, is still watched
                    // and added below.
                    if (item.Key.Equals(this.textMarkupText))
                    {
                        this.TextMarkupButton = view;
                    }

                    if (item.Key.Equals(this.freetextText))
                    {
                        this.FreeTextButton = view;
                    }

                    if (item.Key.Equals(this.inkText))
                    {
                        this.InkButton = view;
                    }

                    if (item.Key.Equals(this.inkEraserText))
                    {
                        this.EraserButton = view;
                    }

                    if (item.Key.Equals(this.shapeText))
                    {
                        this.ShapeButton = view;
                    }

                    if (item.Key.Equals(this.stampText))
                    {
                        this.StampButton = view;
                    }

                    if (item.Key.Equals(this.stickynoteText))
                    {
                        this.StickyNoteButton = view;
                    }
                    
                    if (item.Key.Equals(this.signatureText))
                    {
                        this.SignatureButton = view;
                    }

                    if (item.Key.Equals(this.ColorPickerText))
                    {
                        this.ColorPickerButton = view;
                    }

                    if (item.Key.Equals(this.thicknessText))
                    {
                        this.ThicknessButton = view;
                    }

                    if (item.Key.Equals(this.stickyNoteIconsText))
                    {
                        this.StickyNoteIconsButton = view;
                    }

                    if (item.Key.Equals(this.highlightText))
                    {
                        this.HighlightButton = view;
                    }

                    if (item.Key.Equals(this.underlineText))
                    {
                        this.UnderlineButton = view;
                    }

                    if (item.Key.Equals(this.strikeoutText))
                    {
                        this.StrikeoutButton = view;
                    }

                    if (item.Key.Equals(this.squigglyText))
                    {
                        this.SquigglyButton = view;
                    }

                    if (item.Key.Equals(this.squareText))
                    {
                        this.RectangleButton = view;
                    }

                    if (item.Key.Equals(this.circleText))
                    {
                        this.CircleButton = view;
                    }

                    if(item.Key.Equals(this.lineText))
                    {
                        this.LineButton = view;
                    }

                    if (item.Key.Equals(this.arrowText))
                    {
                        this.ArrowButton = view;
                    }

                    if (item.Key.Equals(this.polylineText))
                    {
                        this.PolylineButton = view;
                    }

                    if (item.Key.Equals(this.polygonText))
                    {
                        this.PolygonButton = view;
                    }

                    if (item.Key.Equals(this.cloudText))
                    {
                        this.CloudButton = view;
                    }

                    if (item.Key.Equals(this.DeleteText))
                    {
                        this.DeleteButton = view;
                    }

                    if (item.Key.Equals(this.fontSizeText))
                    {
                        this.FreeTextFontSizeButton = view;
                        // 88 matches the width the font size list is created with in the tap
                        // handler.
                        this.FreeTextFontSizeButton.WidthRequest = 88;
                    }

                    // Any property change on these views, including layout changes of X and Width,
                    // re-runs the popup placement in Icon_PropertyChanged.
                    view.PropertyChanged += this.Icon_PropertyChanged;
                    // Added without an alignment, so the SfToolbarItem keeps its default
                    // alignment; AddItemInToolbar later counts items by alignment.
                    this.ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = view , Name = item.Key});

                }

                // Delete, the sticky note icon picker, the color picker and its separator,
                // thickness, the text markup and shape sub-buttons and font size are hidden; this
                // class never makes them visible again, so only the mode and list buttons and
                // Close start visible.
                if (item.Key.Equals(DeleteText) || item.Key.Equals(this.stickyNoteIconsText) || item.Key.Equals("ColorPickerSeparator") || item.Key.Equals(this.ColorPickerText) || item.Key.Equals(this.thicknessText)||item.Key.Equals(this.highlightText)||item.Key.Equals(this.underlineText)
                    || item.Key.Equals(this.strikeoutText) || item.Key.Equals(this.squigglyText) || item.Key.Equals(this.squareText)||item.Key.Equals(this.circleText) || item.Key.Equals(this.lineText) || item.Key.Equals(this.arrowText)
                    || item.Key.Equals(this.polylineText) || item.Key.Equals(this.polygonText) || item.Key.Equals(cloudText) || item.Key.Equals(fontSizeText))
                {
                    view.IsVisible = false;
                }
                // Name and key are joined with no separator: a Name of Annotation and the key Ink
                // give AnnotationInk. A null Name yields the key alone, because concatenating null
                // adds an empty string.
                var toolBarName = Name + item.Key;
                view.AutomationId = toolBarName;
                // The same string doubles as the screen reader description.
                SemanticProperties.SetDescription(view, toolBarName);

                // The ToolbarItem wrapper pairs the view with its key in the Items collection,
                // separate from the SfToolbarItem added to the scrollable toolbar above; both hold
                // the same view instance.
                var toolbarItem = new ToolbarItem(view, item.Key);
                this.Items?.AddExistingItem(toolbarItem);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs for every property change of the scrollable toolbar but acts only on IsVisible. The
        /// top toolbar's annotation icon is painted pressed while the secondary toolbar grid is
        /// visible and transparent otherwise, so the result depends on the grid's state at the
        /// moment this toolbar's visibility changes, not on this toolbar's own visibility.
        /// </summary>
        private void ScrollableToolbar_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (this.pdfViewer != null && this.pdfViewer.SecondaryToolbarGridViewDesktop != null && this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible)
                {
                    if (this.pdfViewer.TopToolbarDesktop != null && this.pdfViewer.TopToolbarDesktop.AnnotationIcon != null)
                    {
                        this.pdfViewer.TopToolbarDesktop.AnnotationIcon.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                    }
                }
                else
                {
                    if (this.pdfViewer != null && this.pdfViewer.TopToolbarDesktop != null && this.pdfViewer.TopToolbarDesktop.AnnotationIcon != null)
                    {
                        this.pdfViewer.TopToolbarDesktop.AnnotationIcon.Background = Colors.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Re-anchors every open popup under its icon whenever a watched icon changes a property,
        /// which covers layout passes that move or resize icons. Each popup uses the same rule:
        /// with X as the icon's left edge, or when right-to-left its distance from the toolbar's
        /// right edge, the popup's left margin is X plus icon width minus popup width, so the
        /// popup's right edge lines up with the icon's. Example: X 300, width 40 and list width 176
        /// give 300 + 40 - 176 = 164.
        /// </summary>
        private void Icon_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Read once and reused by every placement below.
            var isrightToLeft = this.pdfViewer?.FlowDirection == FlowDirection.RightToLeft;

            if (this.pdfViewer?.StampMoreOptionLayoutViewDesktop != null && this.pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible)
            {
                // Icons are found by SfToolbarItem name, so only items added to the scrollable
                // toolbar under this key are matched.
                var stampIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.stampText)?.View;
                if (stampIcon != null)
                {
                    // A zero X or Width is taken as not laid out yet and the placement is skipped;
                    // this also skips an icon sitting exactly at X 0. Unlike the shape and text
                    // markup icons, the stamp icon is used even while hidden.
                    if (stampIcon.X > 0 && stampIcon.Width > 0)
                    {
                        // Right-to-left example: toolbar width 1000, icon X 300 and width 40 give
                        // 1000 - 300 - 40 = 660, the gap between the icon's right edge and the
                        // toolbar's right edge.
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - stampIcon.X - stampIcon.Width : stampIcon.X;
                        // Uses the stamp menu's own width constant, the same value the menu is
                        // created with in the tap handler.
                        this.pdfViewer.StampMoreOptionLayoutViewDesktop.Margin = new Thickness(rightMargin + stampIcon.Width - ToolbarConstants.StampListViewToolbarWidth, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }

            if (this.pdfViewer?.ShapeAnnotationListViewLayout != null && this.pdfViewer.ShapeAnnotationListViewLayout.IsVisible)
            {
                // When the Shapes button is hidden, the list anchors under the first visible shape
                // button in the order rectangle, circle, line, arrow, polyline, polygon, cloud; if
                // none is visible the margin is left as it was.
                var shapeIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.shapeText)?.View;
                if (shapeIcon != null && shapeIcon.IsVisible)
                {
                    if (shapeIcon.X > 0 && shapeIcon.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - shapeIcon.X - shapeIcon.Width : shapeIcon.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + shapeIcon.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.RectangleButton != null && this.RectangleButton.IsVisible)
                {
                    if (this.RectangleButton.X > 0 && this.RectangleButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.RectangleButton.X - this.RectangleButton.Width : this.RectangleButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.RectangleButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.CircleButton != null && this.CircleButton.IsVisible)
                {
                    if (this.CircleButton.X > 0 && this.CircleButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.CircleButton.X - this.CircleButton.Width : this.CircleButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.CircleButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.LineButton != null && this.LineButton.IsVisible)
                {
                    if (this.LineButton.X > 0 && this.LineButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.LineButton.X - this.LineButton.Width : this.LineButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.LineButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.ArrowButton != null && this.ArrowButton.IsVisible)
                {
                    if (this.ArrowButton.X > 0 && this.ArrowButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.ArrowButton.X - this.ArrowButton.Width : this.ArrowButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.ArrowButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.PolylineButton != null && this.PolylineButton.IsVisible)
                {
                    if (this.PolylineButton.X > 0 && this.PolylineButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.PolylineButton.X - this.PolylineButton.Width : this.PolylineButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.PolylineButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.PolygonButton != null && this.PolygonButton.IsVisible)
                {
                    if (this.PolygonButton.X > 0 && this.PolygonButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.PolygonButton.X - this.PolygonButton.Width : this.PolygonButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.PolygonButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.CloudButton != null && this.CloudButton.IsVisible)
                {
                    if (this.CloudButton.X > 0 && this.CloudButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.CloudButton.X - this.CloudButton.Width : this.CloudButton.X;
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + this.CloudButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }

            // Set the Position of text markup annotation list view under the darwing modification toolbar
            if (this.pdfViewer?.TextMarkupListViewLayout != null && this.pdfViewer.TextMarkupListViewLayout.IsVisible)
            {
                // When the TextMarkups button is hidden the fallback order is underline,
                // highlight, strikeout, squiggly, which differs from the order the buttons are
                // added in.
                var textMarkupIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.textMarkupText)?.View;
                if (textMarkupIcon != null && textMarkupIcon.IsVisible)
                {
                    if (textMarkupIcon.X > 0 && textMarkupIcon.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - textMarkupIcon.X - textMarkupIcon.Width : textMarkupIcon.X;
                        this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + textMarkupIcon.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.UnderlineButton != null && this.UnderlineButton.IsVisible)
                {
                    if (this.UnderlineButton.X > 0 && this.UnderlineButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.UnderlineButton.X - this.UnderlineButton.Width : this.UnderlineButton.X;
                        this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + this.UnderlineButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.HighlightButton != null && this.HighlightButton.IsVisible)
                {
                    if (this.HighlightButton.X > 0 && this.HighlightButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.HighlightButton.X - this.HighlightButton.Width : this.HighlightButton.X;
                        this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + this.HighlightButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.StrikeoutButton != null && this.StrikeoutButton.IsVisible)
                {
                    if (this.StrikeoutButton.X > 0 && this.StrikeoutButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.StrikeoutButton.X - this.StrikeoutButton.Width : this.StrikeoutButton.X;
                        this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + this.StrikeoutButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
                else if (this.SquigglyButton != null && this.SquigglyButton.IsVisible)
                {
                    if (this.SquigglyButton.X > 0 && this.SquigglyButton.Width > 0)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - this.SquigglyButton.X - this.SquigglyButton.Width : this.SquigglyButton.X;
                        this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + this.SquigglyButton.Width - ToolbarConstants.ListViewWidthDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }
            // The custom stamp list opens beside the stamp menu rather than under an icon: its
            // left margin is the menu's left margin plus the menu's width, and its top is 47 below
            // the usual list top. It comes after the stamp menu placement above, so both use the
            // menu margin from the same pass.
            if (this.pdfViewer?.CustomStampListView != null && this.pdfViewer.StampMoreOptionLayoutViewDesktop != null && this.pdfViewer.CustomStampListView.IsVisible)
            {
                this.pdfViewer.CustomStampListView.Margin = new Thickness(this.pdfViewer.StampMoreOptionLayoutViewDesktop.Margin.Left + this.pdfViewer.StampMoreOptionLayoutViewDesktop.Width,
                                         ToolbarConstants.ListViewToolbarTopMargin + 47, 0, 0);
            }

            // The standard stamp list uses the same left edge but sits only 5 below the list top.
            if (this.pdfViewer?.StandardStampListView != null && this.pdfViewer.StampMoreOptionLayoutViewDesktop != null && this.pdfViewer.StandardStampListView.IsVisible)
            {
                this.pdfViewer.StandardStampListView.Margin = new Thickness(this.pdfViewer.StampMoreOptionLayoutViewDesktop.Margin.Left + this.pdfViewer.StampMoreOptionLayoutViewDesktop.Width,
                                        ToolbarConstants.ListViewToolbarTopMargin + 5, 0, 0);
            }

            // The signature dialog is placed through the viewer rather than by a margin set here,
            // and it is recomputed whether or not the dialog is open.
            var signatureIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.signatureText)?.View;
            if (signatureIcon != null)
            {
                if (signatureIcon.X > 0 && signatureIcon.Width > 0)
                {
                    var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - signatureIcon.X - signatureIcon.Width : signatureIcon.X;
                    this.pdfViewer?.SetSignatureListDialogMargin(rightMargin + signatureIcon.Width - ToolbarConstants.SignatureViewWidthDesktop);
                }
            }

            // All four color palettes share the color picker icon and the ColorPickerDesktop
            // width, so whichever one is open appears in the same spot; the hidden ones are moved
            // as well.
            var colorIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.ColorPickerText)?.View;
            if (colorIcon != null)
            {
                if (colorIcon.X > 0 && colorIcon.Width > 0)
                {
                    if (this.pdfViewer != null && this.pdfViewer.ColorPalette != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - colorIcon.X - colorIcon.Width : colorIcon.X;
                        this.pdfViewer.ColorPalette.Margin = new Thickness(rightMargin + colorIcon.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }

                    if (this.pdfViewer != null && this.pdfViewer.FreeTextColorPalette != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - colorIcon.X - colorIcon.Width : colorIcon.X;
                        this.pdfViewer.FreeTextColorPalette.Margin = new Thickness(rightMargin + colorIcon.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                    if (this.pdfViewer != null && this.pdfViewer.StrokeAndFillColorPalette != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - colorIcon.X - colorIcon.Width : colorIcon.X;
                        this.pdfViewer.StrokeAndFillColorPalette.Margin = new Thickness(rightMargin + colorIcon.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                    if (this.pdfViewer != null && this.pdfViewer.OpacityPalette != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - colorIcon.X - colorIcon.Width : colorIcon.X;
                        this.pdfViewer.OpacityPalette.Margin = new Thickness(rightMargin + colorIcon.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }

            // The thickness palette is aligned with the ColorPickerDesktop width constant too.
            var thicknessIcon = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.thicknessText)?.View;
            if (thicknessIcon != null)
            {
                if (thicknessIcon.X > 0 && thicknessIcon.Width > 0)
                {
                    if (this.pdfViewer != null && this.pdfViewer.ThicknessPalette != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - thicknessIcon.X - thicknessIcon.Width : thicknessIcon.X;
                        this.pdfViewer.ThicknessPalette.Margin = new Thickness(rightMargin + thicknessIcon.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }

            // The font size and sticky note icon lists each use their own width constant but the
            // same top margin.
            var fontSizeItem = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.fontSizeText)?.View;
            if (fontSizeItem != null)
            {

                if (fontSizeItem.X > 0 && fontSizeItem.Width > 0)
                {
                    if (this.pdfViewer != null && this.pdfViewer.FontSizeListViewLayout != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - fontSizeItem.X - fontSizeItem.Width : fontSizeItem.X;
                        this.pdfViewer.FontSizeListViewLayout.Margin = new Thickness(rightMargin + fontSizeItem.Width - ToolbarConstants.FontSizeListView, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }

            var stickyItem = this.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == this.stickyNoteIconsText)?.View;
            if (stickyItem != null)
            {
                if (stickyItem.X > 0 && stickyItem.Width > 0)
                {
                    if (this.pdfViewer != null && this.pdfViewer.StickyNoteIconListViewLayout != null)
                    {
                        var rightMargin = isrightToLeft && ScrollableToolbar != null ? ScrollableToolbar.Width - stickyItem.X - stickyItem.Width : stickyItem.X;
                        this.pdfViewer.StickyNoteIconListViewLayout.Margin = new Thickness(rightMargin + stickyItem.Width - ToolbarConstants.StickyNoteIconListView, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }
           
        }

        private void AnnotationsToolbar_LongPressed(object? sender, ToolbarItemLongPressedEventArgs e)
        {
        }

        /// <summary>
        /// Paints hover and press feedback only on plain button icons without a Style; drop-down
        /// icons are left alone. The previously tracked view is reset to transparent first, so
        /// moving from one button to another does not leave the old one painted; the new view then
        /// gets the pressed color on Entered, the hovered color on Released or Hover, and
        /// transparent on Exited. Disabled views are only reset. Focus goes back to the viewer at
        /// the end of every event.
        /// </summary>
        private void AnnotationsToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs e)
        {
            if (this.iconView != null)
            {
                var buttonIconView = this.iconView as ToolbarButtonIcon;
                if (buttonIconView != null && buttonIconView.Style == null)
                {
                    this.iconView.Background = Colors.Transparent;
                }
            }
            // A null event or an item without a view clears the tracked view, so the next event
            // has nothing to reset.
            this.iconView = e == null || e.ToolbarItem?.View == null ? null : e.ToolbarItem?.View;

            if (this.iconView != null && this.iconView.IsEnabled && e != null && e.PointerActions == ToolbarItemPointerActions.Entered && pdfViewer != null)
            {
                var buttonIconView = this.iconView as ToolbarButtonIcon;
                if (buttonIconView != null && buttonIconView.Style == null)
                {
                    this.iconView.Background = pdfViewer.DesktopToolbarIconIsPressedColor;
                }
            }
            else if (iconView != null && iconView.IsEnabled && ((e != null && e.PointerActions == ToolbarItemPointerActions.Released) || (e != null && e.PointerActions == ToolbarItemPointerActions.Hover)) && pdfViewer != null)
            {
                var buttonIconView = this.iconView as ToolbarButtonIcon;
                if (buttonIconView != null && buttonIconView.Style == null)
                {
                    this.iconView.Background = pdfViewer.DesktopToolbarIconIsHoveredColor;
                }
            }
            else if ((this.iconView != null) && (e != null ? e.PointerActions == ToolbarItemPointerActions.Exited : false))
            {
                var buttonIconView = this.iconView as ToolbarButtonIcon;
                if (buttonIconView != null && buttonIconView.Style == null)
                {
                    this.iconView.Background = Colors.Transparent;
                }
            }

            // Runs even when no color changed, so keyboard focus stays on the viewer after any
            // pointer activity over the toolbar.
            this.pdfViewer?.FocusPDFViewer();
        }

        /// <summary>
        /// Central dispatch for taps, keyed on the tapped item's name. Mode buttons (FreeText, Ink,
        /// InkEraser, StickyNote) toggle AnnotationMode and show their secondary toolbar; list
        /// buttons build their popup on first use and toggle it afterwards; property buttons act on
        /// the current mode or selected annotation; Close hides the whole annotation row. Popups
        /// are stored on the viewer and kept, so later taps only move and toggle them.
        /// </summary>
        private void AnnotationsToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            var name = e.NewToolbarItem?.Name;
            var isrightToLeft = this.pdfViewer?.FlowDirection == FlowDirection.RightToLeft;
            // Left offset of the tapped icon, mirrored for right-to-left viewers as in
            // Icon_PropertyChanged; it stays 0 when the item has no view or the scrollable toolbar
            // is gone.
            double rightMargin = 0;
            if (e?.NewToolbarItem?.View != null && this.ScrollableToolbar != null)
            {
                rightMargin = isrightToLeft ? this.ScrollableToolbar.Width - e.NewToolbarItem.View.X - e.NewToolbarItem.View.Width : e.NewToolbarItem.View.X;
            }

            // Unnamed items and a missing viewer end the tap here, before focus is handed back to
            // the viewer.
            if (name == null || this.pdfViewer == null)
            {
                return;
            }

            if(e?.NewToolbarItem?.View!=null)
            {
                // The item key becomes the view's accessibility name on every tap.
                e.NewToolbarItem.View.SetAccessibility(name,"", Microsoft.Maui.SemanticHeadingLevel.None);
            }

            // The tapped view is required in this branch because the list is placed from the
            // view's width.
            if ((name.Equals(this.textMarkupText) || name.Equals(this.highlightText) || name.Equals(this.underlineText) || name.Equals(this.strikeoutText) || name.Equals(this.squigglyText))
                && e?.NewToolbarItem?.View != null)
            {
                // An open edit toolbar for the selected annotation is closed before the list
                // opens.
                if (this.pdfViewer.SelectedAnnotation != null)
                {
                    this.pdfViewer.OpenOrCloseAnnotationEditToolbar(this.pdfViewer.SelectedAnnotation, false);
                }

                // Only the TextMarkups button clears highlights and leaves the current mode;
                // tapping Highlight or another sub-button keeps the mode and just toggles the
                // list.
                if (name.Equals(this.textMarkupText))
                {
                    this.ClearButtonHighlights();
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }

                if (this.pdfViewer.TextMarkupAnnotationListView == null)
                {
                    this.pdfViewer.TextMarkupAnnotationListView = new TextMarkupAnnotationListView(this.pdfViewer);
                }

                // First tap: the list container is built 176 wide and 178 high, aligned right
                // under the icon, added to the viewer and shown with its highlight cleared. With
                // icon X 300 and width 40 its left margin is 164.
                if (this.pdfViewer.TextMarkupListViewLayout == null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.TextMarkupListViewLayout = new MoreOptionToolbarLayout();
                    this.pdfViewer.TextMarkupListViewLayout.Background = this.pdfViewer.TextMarkupAnnotationListViewBackgroundColor;
                    this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 176, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    this.pdfViewer.TextMarkupListViewLayout.WidthRequest = 176;
                    this.pdfViewer.TextMarkupListViewLayout.HeightRequest = 178;
                    this.pdfViewer.TextMarkupListViewLayout.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.TextMarkupListViewLayout.HorizontalOptions = LayoutOptions.Start;
                    this.pdfViewer.TextMarkupListViewLayout.Content = this.pdfViewer.TextMarkupAnnotationListView.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.TextMarkupListViewLayout);
                    this.pdfViewer.TextMarkupAnnotationListView.DisappearHighlight();
                }
                else
                {
                    // The margin is refreshed before toggling, so the list follows the icon even
                    // if it moved while hidden.
                    this.pdfViewer.TextMarkupListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 176, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    if (this.pdfViewer.TextMarkupListViewLayout.IsVisible)
                    {
                        this.pdfViewer.TextMarkupListViewLayout.IsVisible = false;
                    }
                    else
                    {
                        // A second tap on the same button hides the list; otherwise other overlays
                        // are closed first and only then is this list made visible.
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.TextMarkupListViewLayout.IsVisible = true;
                        this.pdfViewer.TextMarkupAnnotationListView.DisappearHighlight();
                    }
                }
            }
            else if (name.Equals(this.freetextText))
            {
                // The secondary toolbar is created once and registered in the viewer's Toolbars
                // list; later taps reuse it.
                if (this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop == null)
                {
                    this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop = new FreeTextSecondaryAnnotationToolbarViewDesktop(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop);
                }

                // Button highlights are cleared on every tap, whether the mode is being turned on
                // or off.
                this.ClearButtonHighlights();
                // Tapping again while already in free text mode turns annotation mode off without
                // touching the secondary toolbar.
                if (this.pdfViewer.AnnotationMode == AnnotationMode.FreeText)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }
                else
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.FreeText;
                    this.pdfViewer.RenderToolbarView(this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop, true);
                    // The English message is used when the localized lookup returns null.
                    this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("AddFreeTextToastMessage") ?? "Tap to add a free text", LayoutOptions.Center);
                    // The label is updated only when the secondary toolbar's font size button is
                    // the percentage-style drop-down; it shows the setting followed by px, so a
                    // size of 12 reads 12px.
                    if (this.pdfViewer?.FreeTextSecondaryAnnotationToolbarViewDesktop?.FreeTextFontSizeButton is ToolbarIconWithDropdownforZoomPercentage iconWithDropdownforZoomPercentage)
                    {
                        iconWithDropdownforZoomPercentage.TextLabel.Text = this.pdfViewer.AnnotationSettings.FreeText.FontSize.ToString() + "px";
                    }
                }
            }
            else if (name.Equals(this.inkText))
            {
                // Same toggle pattern as free text, without a label update.
                if (this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop == null)
                {
                    this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop = new InkSecondaryAnnotationToolbarViewDesktop(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop);
                }

                this.ClearButtonHighlights();
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Ink)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }
                else
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.Ink;
                    this.pdfViewer.RenderToolbarView(this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop, true);
                    this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("DrawInkToastMessage") ?? "Drag to draw an ink", LayoutOptions.Center);
                }
            }
            else if (name.Equals(this.inkEraserText))
            {
                // Same toggle pattern for the eraser mode and its secondary toolbar.
                if (this.pdfViewer.EraserSecondaryAnnotationToolbarViewDesktop == null)
                {
                    this.pdfViewer.EraserSecondaryAnnotationToolbarViewDesktop = new EraserSecondaryAnnotationToolbarViewDesktop(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.EraserSecondaryAnnotationToolbarViewDesktop);
                }

                this.ClearButtonHighlights();
                if (this.pdfViewer.AnnotationMode == AnnotationMode.InkEraser)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }
                else
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.InkEraser;
                    this.pdfViewer.RenderToolbarView(this.pdfViewer.EraserSecondaryAnnotationToolbarViewDesktop, true);
                    this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("EraseInkToastMessage") ?? "Drag over an ink to erase it", LayoutOptions.Center);
                }
            }
            else if (name.Equals(this.shapeText) || name.Equals(this.squareText) || name.Equals(this.circleText) || name.Equals(this.lineText)
                || name.Equals(this.arrowText) || name.Equals(this.polylineText) || name.Equals(this.polygonText) || name.Equals(cloudText))
            {
                // Shapes and every individual shape button share one list; as with text markup,
                // only the Shapes button itself clears highlights and the mode.
                if (this.pdfViewer.SelectedAnnotation != null)
                {
                    this.pdfViewer.OpenOrCloseAnnotationEditToolbar(this.pdfViewer.SelectedAnnotation, false);
                }

                if (name.Equals(this.shapeText))
                {
                    this.ClearButtonHighlights();
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }

                if (this.pdfViewer.ShapeAnnotationListView == null)
                {
                    this.pdfViewer.ShapeAnnotationListView = new ShapeAnnotationListView(this.pdfViewer);
                }

                // Built 176 wide and 300 high. This branch does not require a tapped view, so the
                // margin is set only when one exists.
                if (this.pdfViewer.ShapeAnnotationListViewLayout == null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.ShapeAnnotationListViewLayout = new MoreOptionToolbarLayout();
                    this.pdfViewer.ShapeAnnotationListViewLayout.Background = this.pdfViewer.ShapeAnnotationListViewBackgroundColor;
                    if (e?.NewToolbarItem?.View != null)
                    {
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 176, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                    this.pdfViewer.ShapeAnnotationListViewLayout.WidthRequest = 176;
                    this.pdfViewer.ShapeAnnotationListViewLayout.HeightRequest = 300;
                    this.pdfViewer.ShapeAnnotationListViewLayout.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.ShapeAnnotationListViewLayout.HorizontalOptions = LayoutOptions.Start;
                    this.pdfViewer.ShapeAnnotationListViewLayout.Content = this.pdfViewer.ShapeAnnotationListView.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.ShapeAnnotationListViewLayout);
                    this.pdfViewer.ShapeAnnotationListView.DisappearHighlight();
                }
                else
                {
                    if (this.pdfViewer.ShapeAnnotationListViewLayout.IsVisible)
                    {
                        this.pdfViewer.ShapeAnnotationListViewLayout.IsVisible = false;
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.ShapeAnnotationListViewLayout.IsVisible = true;
                        this.pdfViewer.ShapeAnnotationListView.DisappearHighlight();
                    }

                    // Here the margin is applied after the toggle; the result is the same either
                    // way because it does not depend on visibility.
                    if (e?.NewToolbarItem?.View != null)
                    {
                        this.pdfViewer.ShapeAnnotationListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 176, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    }
                }
            }
            else if (this.pdfViewer != null && name.Equals(this.stampText))
            {
                // Every stamp tap clears highlights, leaves annotation mode and closes an edit
                // toolbar; the standard and custom stamp lists, the custom stamp dialog and the
                // context menu are made ready before the menu is shown.
                this.ClearButtonHighlights();
                if (this.pdfViewer.StandardStampListView == null)
                {
                    this.pdfViewer.StandardStampListView = new StampListView(this.pdfViewer);
                }

                if (this.pdfViewer.CustomStampListView == null)
                {
                    this.pdfViewer.CustomStampListView = new CustomStampListView(this.pdfViewer);
                }

                // Called on every stamp tap, not only the first.
                this.pdfViewer.CreateCustomStampDialog();
                if (this.pdfViewer.SelectedAnnotation != null)
                {
                    this.pdfViewer.OpenOrCloseAnnotationEditToolbar(this.pdfViewer.SelectedAnnotation, false);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.StampContextMenu == null)
                {
                    this.pdfViewer.StampContextMenu = new StampContextMenu(this.pdfViewer);
                }

                // The stamp menu is built only once its context menu has items: it wraps the
                // context menu's toolbar at the stamp list width and a height of 144, and its
                // PropertyChanged is watched so the stamp button's pressed color follows its
                // visibility. No margin is set in this branch.
                if (this.pdfViewer.StampMoreOptionLayoutViewDesktop == null && this.pdfViewer?.StampContextMenu?.ScrollableToolbar?.Items != null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop = new MoreOptionToolbarLayout();
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.Background = this.pdfViewer.StampContextMenuBackgroundColor;
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.WidthRequest = ToolbarConstants.StampListViewToolbarWidth;
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.HeightRequest = 144;
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.HorizontalOptions = LayoutOptions.Start;
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.Content = this.pdfViewer.StampContextMenu.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.StampMoreOptionLayoutViewDesktop);
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.PropertyChanged += this.StampMoreOptionLayoutViewDesktop_PropertyChanged;
                }
                else if (this.pdfViewer?.StampMoreOptionLayoutViewDesktop != null && e?.NewToolbarItem?.View != null)
                {
                    this.pdfViewer.StampMoreOptionLayoutViewDesktop.Background = this.pdfViewer.StampContextMenuBackgroundColor;
                    if (this.pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible)
                    {
                        this.pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible = false;
                        if (this.pdfViewer.StandardStampListView != null && this.pdfViewer.CustomStampListView != null)
                        {
                            this.pdfViewer.StandardStampListView.IsVisible = false;
                            this.pdfViewer.CustomStampListView.IsVisible = false;
                        }
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible = true;
                    }
                }
            }
            else if (this.pdfViewer != null && name.Equals(this.stickynoteText))
            {
                if (this.pdfViewer.StickyNoteSecondaryAnnotationToolbarViewDesktop == null)
                {
                    this.pdfViewer.StickyNoteSecondaryAnnotationToolbarViewDesktop = new StickyNoteSecondaryAnnotationToolbarViewDesktop(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StickyNoteSecondaryAnnotationToolbarViewDesktop);
                }

                this.ClearButtonHighlights();
                if (this.pdfViewer.AnnotationMode == AnnotationMode.StickyNote)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
                }
                else
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.StickyNote;
                    this.pdfViewer.RenderToolbarView(this.pdfViewer.StickyNoteSecondaryAnnotationToolbarViewDesktop, true);
                    this.pdfViewer.ShowToast(SfPdfViewerResources.GetLocalizedString("AddStickyNoteToastMessage") ?? "Tap to add a sticky note", LayoutOptions.Center);
                }
            }
            else if (this.pdfViewer != null && name.Equals(this.signatureText))
            {
                // Signature taps leave annotation mode and close an edit toolbar first.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.SelectedAnnotation != null)
                {
                    this.pdfViewer.OpenOrCloseAnnotationEditToolbar(this.pdfViewer.SelectedAnnotation, false);
                }

                // The signature button's background doubles as the dialog's open state: a
                // transparent or missing color means closed, so the tap paints it pressed and
                // shows the dialog; any other color means open, so the tap clears it and closes
                // overlays. Assigning a Color converts to a SolidColorBrush, so the next tap finds
                // the brush type tested here; any other brush leaves both unchanged. The button is
                // read through the viewer's AnnotationsToolbarViewDesktop, not this instance.
                if (this.pdfViewer.AnnotationsToolbarViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop.SignatureButton != null)
                {
                    var view = this.pdfViewer.AnnotationsToolbarViewDesktop.SignatureButton;
                    if (view.Background is SolidColorBrush background)
                    {
                        if (background.Color == null || background.Color == Colors.Transparent)
                        {
                            this.pdfViewer.AnnotationsToolbarViewDesktop.SignatureButton.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                            this.pdfViewer.CloseOverlayToolbar(false);
                            this.pdfViewer.ShowSignatureListDialog();
                        }
                        else
                        {
                            this.pdfViewer.AnnotationsToolbarViewDesktop.SignatureButton.Background = Colors.Transparent;
                            this.pdfViewer.CloseOverlayToolbar(false);
                        }
                    }
                }
                // The dialog is placed with the same right-aligned rule using the signature dialog
                // width.
                if (e?.NewToolbarItem?.View != null)
                {
                    var signtureRightMargin = rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.SignatureViewWidthDesktop;
                    this.pdfViewer.SetSignatureListDialogMargin(signtureRightMargin);
                }
            }
            else if (name.Equals(this.ColorPickerText) && this.pdfViewer != null)
            {
                // All four palettes are created on first use, whichever one this tap will show.
                if (this.pdfViewer.ColorPalette == null)
                    this.pdfViewer.CreateColorPalette();

                if (this.pdfViewer.StrokeAndFillColorPalette == null)
                    this.pdfViewer.CreateStrokeAndFillColorPalette();

                if (this.pdfViewer.FreeTextColorPalette == null)
                    this.pdfViewer.CreateFreeTextColorPalette();

                if (this.pdfViewer.OpacityPalette == null)
                    this.pdfViewer.CreateOpacityPalette();
                // Which palette toggles depends on mode or selection: this one covers ink, the
                // text markups, sticky notes and the line, arrow and polyline modes; the checks
                // below cover free text, closed shapes and stamps. The four checks are
                // independent, so a mode of one kind and a selection of another can toggle two
                // palettes in one tap, and a tap matching none of them does nothing.
                if ((this.pdfViewer != null && this.pdfViewer.ColorPalette != null) && (this.pdfViewer.AnnotationMode == AnnotationMode.Ink ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.Highlight || this.pdfViewer.AnnotationMode == AnnotationMode.Underline ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.StrikeOut || this.pdfViewer.AnnotationMode == AnnotationMode.Squiggly ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.StickyNote || this.pdfViewer.SelectedAnnotation is StickyNoteAnnotation ||
                    this.pdfViewer.SelectedAnnotation is InkAnnotation || this.pdfViewer.SelectedAnnotation is HighlightAnnotation ||
                    this.pdfViewer.SelectedAnnotation is UnderlineAnnotation || this.pdfViewer.SelectedAnnotation is StrikeOutAnnotation ||
                    this.pdfViewer.SelectedAnnotation is SquigglyAnnotation || this.pdfViewer.SelectedAnnotation is LineAnnotation ||
                    this.pdfViewer.SelectedAnnotation is PolylineAnnotation || this.pdfViewer.AnnotationMode == AnnotationMode.Arrow ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.Line || this.pdfViewer.AnnotationMode == AnnotationMode.Polyline))
                {
                    // On the way out the palette is hidden before the overlay close; on the way in
                    // the overlays are closed before it is shown.
                    if (this.pdfViewer.ColorPalette.IsVisible)
                    {
                        this.pdfViewer.ColorPalette.IsVisible = false;
                        this.pdfViewer.CloseOverlayToolbar(false);
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.ColorPalette.IsVisible = true;
                    }
                    if(e?.NewToolbarItem?.View!=null)
                    this.pdfViewer.ColorPalette.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                }

                if ((this.pdfViewer != null && this.pdfViewer.FreeTextColorPalette != null) && (this.pdfViewer.AnnotationMode == AnnotationMode.FreeText ||
                    (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation)))
                {
                    if (this.pdfViewer.FreeTextColorPalette.IsVisible)
                    {
                        this.pdfViewer.FreeTextColorPalette.IsVisible = false;
                        this.pdfViewer.CloseOverlayToolbar(false);
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.FreeTextColorPalette.IsVisible = true;
                    }
                    if(e?.NewToolbarItem?.View!=null)
                    this.pdfViewer.FreeTextColorPalette.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                }

                if ((this.pdfViewer != null && this.pdfViewer.StrokeAndFillColorPalette != null) && (this.pdfViewer.AnnotationMode == AnnotationMode.Circle
                    || this.pdfViewer.AnnotationMode == AnnotationMode.Square || this.pdfViewer.AnnotationMode == AnnotationMode.Polygon ||
                    this.pdfViewer.SelectedAnnotation is CircleAnnotation || this.pdfViewer.SelectedAnnotation is SquareAnnotation ||
                    this.pdfViewer.SelectedAnnotation is PolygonAnnotation))
                {
                    if (this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
                    {
                        this.pdfViewer.StrokeAndFillColorPalette.IsVisible = false;
                        this.pdfViewer.CloseOverlayToolbar(false);
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.StrokeAndFillColorPalette.IsVisible = true;
                    }

                    if(e?.NewToolbarItem?.View!=null)
                    this.pdfViewer.StrokeAndFillColorPalette.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                }
                // Stamps get only an opacity palette, tied to stamp mode or a selected stamp.
                if ((this.pdfViewer != null && this.pdfViewer.OpacityPalette != null) && (this.pdfViewer.AnnotationMode == AnnotationMode.Stamp ||
                    this.pdfViewer.SelectedAnnotation is StampAnnotation))
                {
                    if (this.pdfViewer.OpacityPalette.IsVisible)
                    {
                        this.pdfViewer.OpacityPalette.IsVisible = false;
                        this.pdfViewer.CloseOverlayToolbar(false);
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.OpacityPalette.IsVisible = true;
                    }

                    if (e != null && e.NewToolbarItem != null && e.NewToolbarItem.View != null)
                        this.pdfViewer.OpacityPalette.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                }
            }
            else if(name.Equals(this.DeleteText) && this.pdfViewer != null && this.pdfViewer.SelectedAnnotation != null)
            {
                this.pdfViewer.CloseOverlayToolbar(false);
                this.pdfViewer.RemoveAnnotation(this.pdfViewer.SelectedAnnotation);
                this.RenderCurrentAnnotationToolbar();
            }
            else if (name.Equals(this.fontSizeText) && this.pdfViewer != null)
            {
                // The font size list is created 88 wide and 296 high on the first tap and toggled
                // afterwards; its selected entry is refreshed each time it opens.
                if (this.pdfViewer.FontSizeListView == null)
                    this.pdfViewer.FontSizeListView = new FontSizeListView(this.pdfViewer);

                if (this.pdfViewer.FontSizeListViewLayout == null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.FontSizeListViewLayout = new MoreOptionToolbarLayout();
                    this.pdfViewer.FontSizeListViewLayout.Background = this.pdfViewer.PageSizeListViewBackgroundColor;
                    if (e?.NewToolbarItem?.View != null)
                        this.pdfViewer.FontSizeListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 88, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    this.pdfViewer.FontSizeListViewLayout.WidthRequest = 88;
                    this.pdfViewer.FontSizeListViewLayout.HeightRequest = 296;
                    this.pdfViewer.FontSizeListViewLayout.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.FontSizeListViewLayout.HorizontalOptions = LayoutOptions.Start;
                    this.pdfViewer.FontSizeListViewLayout.Content = this.pdfViewer.FontSizeListView.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.FontSizeListViewLayout);
                    this.pdfViewer.FontSizeListView.UpdateSelectedItem();
                }
                else
                {
                    if (e?.NewToolbarItem?.View != null)
                        this.pdfViewer.FontSizeListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 88, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    if (this.pdfViewer.FontSizeListViewLayout.IsVisible)
                    {
                        this.pdfViewer.FontSizeListViewLayout.IsVisible = false;
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.FontSizeListViewLayout.IsVisible = true;
                        this.pdfViewer.FontSizeListView.UpdateSelectedItem();
                    }
                }
            }
            else if (name.Equals(this.thicknessText) && this.pdfViewer != null)
            {
                // The palette opens only for the shape, ink, eraser and free text modes or a
                // selected shape, ink or free text annotation; otherwise the tap only makes sure
                // the palette exists.
                if (this.pdfViewer.ThicknessPalette == null)
                    this.pdfViewer.CreateThicknessPalette();
                if ((this.pdfViewer != null && this.pdfViewer.ThicknessPalette != null) && (this.pdfViewer.AnnotationMode == AnnotationMode.Square || this.pdfViewer.AnnotationMode == AnnotationMode.Circle ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.Line || this.pdfViewer.AnnotationMode == AnnotationMode.Arrow || this.pdfViewer.AnnotationMode == AnnotationMode.Polyline ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.Polygon || this.pdfViewer.AnnotationMode == AnnotationMode.Ink || this.pdfViewer.AnnotationMode == AnnotationMode.FreeText ||
                    this.pdfViewer.AnnotationMode == AnnotationMode.InkEraser ||
                    this.pdfViewer.SelectedAnnotation is ShapeAnnotation || this.pdfViewer.SelectedAnnotation is InkAnnotation || this.pdfViewer.SelectedAnnotation is FreeTextAnnotation))
                {

                    if (this.pdfViewer.ThicknessPalette.IsVisible)
                    {
                        this.pdfViewer.ThicknessPalette.IsVisible = false;
                        this.pdfViewer.CloseOverlayToolbar(false);
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.ThicknessPalette.IsVisible = true;
                    }
                    if(e?.NewToolbarItem?.View!=null)
                    this.pdfViewer.ThicknessPalette.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - ToolbarConstants.ColorPickerDesktop, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                }
            }
            else if (name.Equals(this.stickyNoteIconsText) && this.pdfViewer != null)
            {
                // The sticky note icon list is 177 wide and 296 high, and its selection is
                // refreshed each time it opens.
                if (this.pdfViewer.StickyNoteIconListView == null)
                    this.pdfViewer.StickyNoteIconListView = new StickyNoteIconListView(this.pdfViewer);

                if (this.pdfViewer.StickyNoteIconListViewLayout == null)
                {
                    this.pdfViewer.CloseOverlayToolbar(false);
                    this.pdfViewer.StickyNoteIconListViewLayout = new MoreOptionToolbarLayout();
                    this.pdfViewer.StickyNoteIconListViewLayout.Background = this.pdfViewer.StickyNoteIconListViewBackgroundColor;
                    if (e?.NewToolbarItem?.View != null)
                        this.pdfViewer.StickyNoteIconListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 177, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    this.pdfViewer.StickyNoteIconListViewLayout.WidthRequest = 177;
                    this.pdfViewer.StickyNoteIconListViewLayout.HeightRequest = 296;
                    this.pdfViewer.StickyNoteIconListViewLayout.VerticalOptions = LayoutOptions.Start;
                    this.pdfViewer.StickyNoteIconListViewLayout.HorizontalOptions = LayoutOptions.Start;
                    this.pdfViewer.StickyNoteIconListViewLayout.Content = this.pdfViewer.StickyNoteIconListView.ScrollableToolbar;
                    this.pdfViewer.Children.Add(this.pdfViewer.StickyNoteIconListViewLayout);
                    this.pdfViewer.StickyNoteIconListView.UpdateSelection();
                }
                else
                {
                    if (e?.NewToolbarItem?.View != null)
                        this.pdfViewer.StickyNoteIconListViewLayout.Margin = new Thickness(rightMargin + e.NewToolbarItem.View.Width - 177, ToolbarConstants.ListViewToolbarTopMargin, 0, 0);
                    if (this.pdfViewer.StickyNoteIconListViewLayout.IsVisible)
                    {
                        this.pdfViewer.StickyNoteIconListViewLayout.IsVisible = false;
                    }
                    else
                    {
                        this.pdfViewer.CloseOverlayToolbar(false);
                        this.pdfViewer.StickyNoteIconListViewLayout.IsVisible = true;
                        this.pdfViewer.StickyNoteIconListView.UpdateSelection();
                    }
                }
            }
            else if (name.Equals(this.closeText) && this.pdfViewer != null)
            {
                // Close turns things off in this order: mode, selection, overlays, the secondary
                // toolbar grid, the annotation toolbar and finally the row height. Because the
                // grid is hidden before the scrollable toolbar, that toolbar's IsVisible handler,
                // when it is this instance, finds the grid already hidden and clears the top
                // toolbar's annotation icon.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;
                if (this.pdfViewer.SelectedAnnotation != null)
                    this.pdfViewer.DeselectAnnotation(this.pdfViewer.SelectedAnnotation);
                this.pdfViewer.CloseOverlayToolbar(false);
                if (this.pdfViewer.SecondaryToolbarGridViewDesktop != null)
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                if (this.pdfViewer.AnnotationsToolbarViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                    this.pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                // Row 1 is the row ChangeVisibility sizes to 56 when showing this toolbar; a
                // height of 0 collapses it. The grid needs at least two rows here.
                if (this.pdfViewer.ToolbarGridView != null)
                    this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
            }
            // Focus returns to the viewer after every named tap, whichever branch ran.
            this.pdfViewer?.Focus();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Show the annotation toolbar according to the selected annotation.
        /// </summary>
        private void RenderCurrentAnnotationToolbar()
        {
            // The choice follows AnnotationMode, not the selection. At most one branch runs since
            // the mode holds one value; the free text, sticky note, eraser and stamp modes match
            // none and render nothing.
            if (this.pdfViewer != null)
            {
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Highlight && this.pdfViewer.HighlightAnnotationToolbarViewDesktop != null && this.pdfViewer.HighlightAnnotationToolbarViewDesktop.HighlightButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.HighlightAnnotationToolbarViewDesktop, this.pdfViewer.HighlightAnnotationToolbarViewDesktop.HighlightButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Underline && this.pdfViewer.UnderlineAnnotationToolbarViewDesktop != null && this.pdfViewer.UnderlineAnnotationToolbarViewDesktop.UnderlineButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.UnderlineAnnotationToolbarViewDesktop, this.pdfViewer.UnderlineAnnotationToolbarViewDesktop.UnderlineButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.StrikeOut && this.pdfViewer.StrikeOutAnnotationToolbarViewDesktop != null && this.pdfViewer.StrikeOutAnnotationToolbarViewDesktop.StrikeoutButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.StrikeOutAnnotationToolbarViewDesktop, this.pdfViewer.StrikeOutAnnotationToolbarViewDesktop.StrikeoutButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Squiggly && this.pdfViewer.SquigglyAnnotationToolbarViewDesktop != null && this.pdfViewer.SquigglyAnnotationToolbarViewDesktop.SquigglyButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.SquigglyAnnotationToolbarViewDesktop, this.pdfViewer.SquigglyAnnotationToolbarViewDesktop.SquigglyButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Square && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.RectangleButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.RectangleButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Arrow && this.pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop.ArrowButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.ArrowSecondaryAnnotationToolbarViewDesktop.ArrowButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Circle && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.CircleButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.CircleButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Line && this.pdfViewer.LineSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.LineSecondaryAnnotationToolbarViewDesktop.LineButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.LineSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.LineSecondaryAnnotationToolbarViewDesktop.LineButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Polygon && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Polyline && this.pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop.PolylineButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.PolylineSecondaryAnnotationToolbarViewDesktop.PolylineButton);
                if (this.pdfViewer.AnnotationMode == AnnotationMode.Ink && this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop.InkButton != null)
                    this.RenderTextMarkupAndShapesToolbarView(this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop, this.pdfViewer.InkSecondaryAnnotationToolbarViewDesktop.InkButton);
            }
        }

        /// <summary>
        /// Shows the given secondary toolbar and paints its mode button pressed when the button is
        /// enabled; a disabled button keeps its current background.
        /// </summary>
        private void RenderTextMarkupAndShapesToolbarView(AnnotationsToolbarViewDesktop annotationsToolbarViewDesktop, View buttonView)
        {
            if (this.pdfViewer != null)
            {
                this.pdfViewer.RenderToolbarView(annotationsToolbarViewDesktop, true);
                if (annotationsToolbarViewDesktop != null && buttonView.IsEnabled)
                {
                    buttonView.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                }
            }
        }

        /// <summary>
        /// Mirrors the stamp menu's visibility onto the stamp button after any property change of
        /// the menu: pressed while visible, transparent otherwise.
        /// </summary>
        private void StampMoreOptionLayoutViewDesktop_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.pdfViewer?.StampMoreOptionLayoutViewDesktop != null && this.pdfViewer.StampMoreOptionLayoutViewDesktop.IsVisible)
            {
                if (this.pdfViewer.AnnotationsToolbarViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop.StampButton != null)
                {
                    this.pdfViewer.AnnotationsToolbarViewDesktop.StampButton.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                }
            }
            else
            {
                if (this.pdfViewer != null && this.pdfViewer.AnnotationsToolbarViewDesktop != null && this.pdfViewer.AnnotationsToolbarViewDesktop.StampButton != null)
                {
                    this.pdfViewer.AnnotationsToolbarViewDesktop.StampButton.Background = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Resets the 19 mode and list buttons to transparent; the color picker, thickness, font
        /// size, sticky note icon and delete buttons are not touched. Callers run it before
        /// changing mode so the previous mode's button does not stay painted.
        /// </summary>
        internal void ClearButtonHighlights()
        {
            if (this.TextMarkupButton != null)
                this.TextMarkupButton.Background = Colors.Transparent;
            if (this.HighlightButton != null)
                this.HighlightButton.Background = Colors.Transparent;
            if (this.UnderlineButton != null)
                this.UnderlineButton.Background = Colors.Transparent;
            if (this.StrikeoutButton != null)
                this.StrikeoutButton.Background = Colors.Transparent;
            if (this.SquigglyButton != null)
                this.SquigglyButton.Background = Colors.Transparent;
            if (this.RectangleButton != null)
                this.RectangleButton.Background = Colors.Transparent;
            if (this.CircleButton != null)
                this.CircleButton.Background = Colors.Transparent;
            if (this.LineButton != null)
                this.LineButton.Background = Colors.Transparent;
            if (this.ArrowButton != null)
                this.ArrowButton.Background = Colors.Transparent;
            if (this.PolylineButton != null)
                this.PolylineButton.Background = Colors.Transparent;
            if (this.PolygonButton != null)
                this.PolygonButton.Background = Colors.Transparent;
            if (this.FreeTextButton != null)
                this.FreeTextButton.Background = Colors.Transparent;
            if (this.InkButton != null)
                this.InkButton.Background = Colors.Transparent;
            if (this.EraserButton != null)
                this.EraserButton.Background = Colors.Transparent;
            if (this.StampButton != null)
                this.StampButton.Background = Colors.Transparent;
            if (this.ShapeButton != null)
                this.ShapeButton.Background = Colors.Transparent;
            if (this.StickyNoteButton != null)
                this.StickyNoteButton.Background = Colors.Transparent;
            if (this.SignatureButton != null)
                this.SignatureButton.Background = Colors.Transparent;
            if (this.CloudButton != null)
                this.CloudButton.Background = Colors.Transparent;
        }

#endregion

        #region Overrides

        /// <summary>
        /// Shows or hides this toolbar and its row. When a viewer is present with ShowToolbars
        /// false, nothing changes. Showing sets row 1 to 56 and shows the secondary grid only if
        /// the grid is hidden; hiding always collapses both. The scrollable toolbar's visibility
        /// changes first, so its IsVisible handler reads the grid state from before this call.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
            if(this.pdfViewer != null && !this.pdfViewer.ShowToolbars)
            {
                return;
            }
            if(this.ScrollableToolbar != null)
            this.ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null && this.pdfViewer.SecondaryToolbarGridViewDesktop != null)
            {
                if (isVisible && !this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible)
                {
                    // Requires ToolbarGridView to have at least two rows; 56 is the height of the
                    // annotation toolbar row.
                    this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(56);
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = isVisible;
                }
                else if(!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                    this.pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = isVisible;
                }

                this.pdfViewer.RenderToolbarView(this, isVisible);
            }
        }

        /// <summary>
        /// Inserts an item at a flat index across the scrollable toolbar's items and takes its
        /// alignment from the section the index falls in. With 3 leading and 2 center items, index
        /// 1 becomes leading, 4 becomes center, and 5 or more becomes trailing, clamped to the end;
        /// a negative index appends a center item at the end of the list. The collection is
        /// rebuilt, so entries that are not SfToolbarItem are dropped.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (this.ScrollableToolbar?.Items == null)
                return;

            // Works on a copy so the live collection is untouched until it is replaced at the end.
            var items = this.ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            int leadingCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Leading);
            int centerCount = items.Count(x => x.Alignment == ToolbarItemAlignment.Center);

            var newItem = new SfToolbarItem
            {
                View = toolbarItem.View,
                Name = toolbarItem.Name
            };

            if (i >= 0)
            {
                if (i < leadingCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Leading;
                    items.Insert(i, newItem);
                }
                else if (i < leadingCount + centerCount)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    items.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.Trailing;
                    // Clamping keeps an index past the end from throwing, since Insert at Count
                    // appends; the leading and center branches never need it because their index
                    // is below the item count.
                    items.Insert(System.Math.Min(i, items.Count), newItem);
                }
            }
            else
            {
                newItem.Alignment = ToolbarItemAlignment.Center;
                items.Add(newItem);
            }

            // Assigning a new collection instead of editing in place applies the whole reordered
            // list in one step; code holding the old collection instance no longer sees the
            // toolbar's items.
            ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(items);
        }
        #endregion

    }
}
