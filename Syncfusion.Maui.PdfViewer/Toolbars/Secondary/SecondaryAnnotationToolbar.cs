/*
 * Builds the mobile secondary toolbar that the PDF viewer shows while an annotation type is being
 * drawn or edited, and routes taps on its items to the viewer's shared color, slider and
 * sticky-note sub-toolbars. The constructor fills two dictionaries that map an item key to an icon
 * glyph and a color. AddItems turns each entry into a separator or icon view, adds it to the
 * scrollable toolbar as a leading or trailing item, hides the items that only some annotation
 * types use, and mirrors it into Items. Which annotation icon and border-style icon appear depends
 * on the runtime subclass, and tap handling switches on the tapped item's Name, which is the
 * dictionary key, so keys and the strings compared in the handlers must stay in step. DisposeItem
 * unhooks the handlers wired in the constructor and releases the three inner toolbars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Base for the per-annotation secondary toolbars. Subclasses are recognised by type tests in
    /// GetAnnotationIcon, GetBorderStyleIcon and AnnotationBindingContext, so a new subclass gets
    /// no type icon or settings object until it has a branch in those methods.
    /// </summary>
    internal class SecondaryAnnotationToolbarView : Toolbar
    {

        #region Fields
        /// <summary>
        /// Viewer that owns this toolbar, supplying colors, flow direction, the view model and the
        /// shared sub-toolbars that tap handling shows and hides. It is declared nullable, but the
        /// constructor and AddItems dereference it without checks, so passing null makes
        /// construction throw.
        /// </summary>
        private SfPdfViewer? pdfViewer;
        /// <summary>
        /// View of the item touched most recently. The touch handler resets this view's background
        /// before it tracks the next one, so the pressed highlight moves from icon to icon instead
        /// of piling up.
        /// </summary>
        private View? iconView;
        #endregion

        #region Constructor
        /// <summary>
        ///     Initialize the instance of <see cref="SecondaryAnnotationToolbarView" /> class.
        /// </summary>
        /// <param name="pdfviewer">Instance of sfPdfViewer</param>
        /// <param name="toolbarName">Name of the toolbar.</param>
        public SecondaryAnnotationToolbarView(SfPdfViewer? pdfviewer, string toolbarName)
        {
            // Must be assigned before AddItems runs, because AddItems reads the separator color,
            // flow direction and view model from the viewer.
            pdfViewer = pdfviewer;
            // Set before the items are built because AddItems prefixes each item's AutomationId
            // and semantic description with Name, and the back-button handler compares Name to
            // choose the list toolbar to return to.
            Name = toolbarName;
            // The wrapper collection that AddItems fills through AddExistingItem alongside the
            // scrollable toolbar's own items.
            Items = new ToolbarItemCollection(this);

            // Items are appended in the order this dictionary enumerates. The string is either an
            // icon glyph or the marker "Separator", which AddItems turns into a divider, and the
            // Color is passed to the icon, null for most entries.
            Dictionary<string, (string, Color)> leadingAnnotationItems = new Dictionary<string, (string, Color)>
            {

                {"SecondaryAnnotationBackIcon", (ToolbarMaterialFontName.BackIcon,null!) },

                { "BackIconSeparator", ("Separator",null!) },
            };

            // Null when the subclass has no branch in GetAnnotationIcon, for example the free-text
            // toolbar, which then gets no AnnotationType slot.
            string? annotationIcon = GetAnnotationIcon();
            // Non-null only for the polygon toolbar, so only that toolbar gets a BorderStyle slot.
            string? borderStyleIcon = GetBorderStyleIcon();

            // The AnnotationType slot is added only when an icon exists. AddItems creates it
            // hidden either way.
            if (annotationIcon != null)
            {
                leadingAnnotationItems.Add("AnnotationType", (annotationIcon, null!));

            }
            // Added for every subclass. AddItems creates it hidden.
            leadingAnnotationItems.Add("Signature", (ToolbarMaterialFontName.Signature, null!));
            // Dictionary.Add throws on a duplicate key, so each key must be unique across this
            // dictionary, including these conditional ones.
            if (borderStyleIcon != null)
            {
                leadingAnnotationItems.Add("BorderStyle", (borderStyleIcon, null!));
            }

            //for free text
            {
                // The free-text color, size and separator entries are added to every toolbar, not
                // only the free-text one. AddItems creates all three hidden.
                leadingAnnotationItems.Add("TextColor", (ToolbarMaterialFontName.TextColor, null!));
                leadingAnnotationItems.Add("TextSize", (ToolbarMaterialFontName.TextSize, null!));
                leadingAnnotationItems.Add("TextPropertySeparator", ("Separator", null!));
            }

            // true places these entries in the leading group and applies the leading hide list.
            AddItems(leadingAnnotationItems, true);

            // The keys here, including the spelling "StokeColor", are the exact strings the tap
            // and tooltip handlers compare against. FillColor has an empty glyph and, like
            // StokeColor, a new Color, and these two are the only entries built with the view
            // model in AddItems.
            Dictionary<string, (string, Color)> trailingAnnotationItems = new Dictionary<string, (string, Color)>
            {
                 {"Edit", (ToolbarMaterialFontName.Edit,null!) },
                 { "TextFillColor", (ToolbarMaterialFontName.TextFillColor, null!) },
                 { "Thickness", (ToolbarMaterialFontName.Thickness, null!) },
                 { "StokeColor", (ToolbarMaterialFontName.StokeColor,new Color()) },
                { "Notes", (ToolbarMaterialFontName.Notes,null!) },
                 { "FillColor", ("",new Color()) },
                 { "Opacity", (ToolbarMaterialFontName.Opacity, null!) },
                 { "DeleteSeparator", ("Separator",null!) },
                { "Delete", (ToolbarMaterialFontName.Delete,null!) },
            };

            // false places these entries in the trailing group and applies the trailing hide list.
            AddItems(trailingAnnotationItems, false);

            // When ScrollableToolbar is null, no handlers are wired, and AddItems'
            // null-conditional adds have already skipped the visual items.
            if (ScrollableToolbar != null)
            {
                ScrollableToolbar.AutomationId = Name;
                // Background comes from the viewer's mobile toolbar color, another unchecked
                // dereference of pdfViewer.
                ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
                // Tapped drives the dispatch in SecondaryAnnotationToolbar_Tapped, and
                // ItemTouchInteraction drives the pressed highlight. DisposeItem removes both.
                ScrollableToolbar.Tapped += SecondaryAnnotationToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction +=   SecondaryAnnotationToolbar_Touch;
            }
        }
        #endregion

        #region DisposeItem
        /// <summary>
        /// Dispose the item.
        /// </summary>
        internal void DisposeItem()
        {
            // Handlers are detached first so no tap or touch event reaches this object while its
            // item views are being torn down.
            if (this.ScrollableToolbar != null)
            {
                ScrollableToolbar.Tapped -= SecondaryAnnotationToolbar_Tapped;
                ScrollableToolbar.ItemTouchInteraction -= SecondaryAnnotationToolbar_Touch;
                // Removing a delegate that was never added is a no-op for C# events, so this line
                // has no effect when long-press was not subscribed.
                ScrollableToolbar.ItemLongPressed -= SecondaryAnnotationToolbar_LongPressed;
            }

            if (ScrollableToolbar?.Items != null)
            {
                // Each item's View reference is cleared before the collection is emptied, so the
                // items no longer hold the icon views.
                for (int i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    if (ScrollableToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            // The ?. chain makes this a no-op when the toolbar or its Items is already null, for
            // example on a second DisposeItem call.
            ScrollableToolbar?.Items?.Clear();

            (ScrollableToolbar as SfView)?.Children.Clear();
            (ScrollableToolbar as SfView)?.Clear();
            // The platform handler is disconnected and detached before Dispose, so the native view
            // is released while the managed toolbar still exists.
            ScrollableToolbar?.Handler?.DisconnectHandler();
            if (ScrollableToolbar != null)
                ScrollableToolbar.Handler = null;
            ScrollableToolbar?.Dispose();
            // Nulling the field makes every later ?. access on it a no-op, so a repeated
            // DisposeItem call skips each step.
            ScrollableToolbar = null;

            // Same release pattern as the scrollable toolbar, without the handler teardown.
            if (FixedToolbar?.Items != null)
            {
                for (int i = 0; i < FixedToolbar.Items.Count; i++)
                {
                    if (FixedToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            FixedToolbar?.Items?.Clear();

            (FixedToolbar as SfView)?.Clear();
            FixedToolbar = null;

            // Same release pattern for the overlay toolbar.
            if (OverlayToolbar?.Items != null)
            {
                for (int i = 0; i < OverlayToolbar.Items.Count; i++)
                {
                    if (OverlayToolbar.Items[i] is SfToolbarItem item && item.View != null)
                    {
                        item.View = null;
                    }
                }
            }
            OverlayToolbar?.Items?.Clear();

            (OverlayToolbar as SfView)?.Clear();
            OverlayToolbar = null;

            // Dropping these references, including the last touched icon, leaves nothing that
            // points back into the released views.
            FixedToolbarView = null;
            iconView = null;
        }
        #endregion

        #region Methods

        #region AddItems
        /// <summary>
        /// For each entry in order, builds a separator or icon view, adds it to ScrollableToolbar
        /// with Leading or Trailing alignment and the key as Name, hides keys that only some
        /// annotation types use, sets accessibility ids, and records a ToolbarItem under the same
        /// key in Items.
        /// </summary>
        internal void AddItems(Dictionary<string, (string, Color)> ToolbarIconsItems, bool isLeadingItems)
        {
            foreach (KeyValuePair<string, (string, Color)> values in ToolbarIconsItems)
            {
                // Holds either a SeparatorView or a ToolbarButtonIcon. Both branches below assign
                // it before use.
                View item;

                //to set separator
                if (values.Value.Item1.Equals("Separator"))
                {
                    // A value of "Separator" selects a divider no matter what the key is, so any
                    // key can become a separator.
                    item = new SeparatorView(true);
                    item.Background = this.pdfViewer.MobileSeparatorColor;
                    // Vertical margins of 20.5 on each side make the divider shorter than the
                    // icons, which use 12.
                    item.Margin = new Thickness(0, 20.5, 0, 20.5);
                }
                else
                {
                    // Only the two color items receive the viewer's
                    // SecondaryAnnotationToolbarViewModel. Every other icon is built from its
                    // glyph and color alone.
                    if (values.Key.Equals("FillColor") || values.Key.Equals("StokeColor"))
                    {
                        item = new ToolbarButtonIcon(values.Value.Item1, values.Value.Item2, pdfViewer.SecondaryAnnotationToolbarViewModel);
                    }
                    else
                    {
                        item = new ToolbarButtonIcon(values.Value.Item1, values.Value.Item2);
                    }
                    // Margins of 4 horizontally and 12 vertically apply to every icon, including
                    // the color items.
                    item.Margin = new Thickness(4, 12, 4, 12);
                }

                if (isLeadingItems)
                {
                    // The key becomes the item's Name, which the tap, long-press and tooltip code
                    // read back.
                    ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = item, Alignment = ToolbarItemAlignment.Leading, Name = values.Key });

                    // The back arrow is turned 180 degrees in right-to-left layout so it points
                    // toward the reading start.
                    if (values.Key.Equals("SecondaryAnnotationBackIcon"))
                    {
                        if (pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                        {
                            item.Rotation = 180;
                        }
                    }

                    // Of the leading entries, only SecondaryAnnotationBackIcon and
                    // BackIconSeparator stay visible. The type icon, signature, border style and
                    // free-text properties are created hidden.
                    if (values.Key.Equals("TextColor") || values.Key.Equals("TextSize") ||
                        values.Key.Equals("TextPropertySeparator") || values.Key.Equals("AnnotationType") ||
                        values.Key.Equals("BorderStyle") || values.Key.Equals("Signature"))
                    {
                        item.IsVisible = false;
                    }
                }
                else
                {
                    // Trailing items are added after all leading items, because the constructor
                    // calls AddItems for the leading set first.
                    ScrollableToolbar?.Items?.Add(new SfToolbarItem() { View = item, Alignment = ToolbarItemAlignment.Trailing, Name = values.Key });
                    // Of the trailing entries, only Thickness and StokeColor start visible. Edit,
                    // fill, notes, opacity, text fill and the delete group are created hidden.
                    if (values.Key.Equals("FillColor") || values.Key.Equals("Edit") || values.Key.Equals("Notes") ||
                        values.Key.Equals("DeleteSeparator") || values.Key.Equals("Delete") ||
                        values.Key.Equals("TextFillColor") || values.Key.Equals("Opacity"))
                    {
                        item.IsVisible = false;
                    }
                }

                // Id is toolbar Name plus key. For example, Name "RectangleAnnotationEditToolbar"
                // with key "Delete" gives "RectangleAnnotationEditToolbarDelete".
                var accessibilitySource = Name + values.Key;
                item.AutomationId = accessibilitySource;
                // The same string is used as the screen-reader description, so the description is
                // the id, not a localized text.
                SemanticProperties.SetDescription(item, accessibilitySource);

                // The wrapper shares the same view instance as the SfToolbarItem above, so
                // changing visibility through either affects both.
                ToolbarItem toolbarItem = new ToolbarItem(item, values.Key);

                Items?.AddExistingItem(toolbarItem);
            }
        }
        #endregion

        #region GetBorderStyleIcon
        /// <summary>
        /// Get icon for border style.
        /// </summary>
        /// <returns>The Icon Text.</returns>
        private string? GetBorderStyleIcon()
        {
            // Only the polygon subclass yields the cloud glyph. Every other subclass returns null,
            // and the constructor then adds no BorderStyle entry.
            string? borderStyleIcon = null;
            if (this is PolygonSecondaryAnnotationToolbarView)
            {
                borderStyleIcon = ToolbarMaterialFontName.Cloud;
            }

            return borderStyleIcon;
        }
        #endregion

        #region GetAnnotationIcon
        /// <summary>
        /// Get annotation icon.
        /// </summary>
        /// <returns>The Icon Text.</returns>
        private string? GetAnnotationIcon()
        {
            // Checks run in else-if order and the first matching type wins. Types without a
            // branch, such as free text, get null and no AnnotationType item.
            string? icon = null;
            if (this is RectangleSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Rectangle;
            }
            else if(this is CircleSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Circle;
            }
            else if (this is LineSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Line;
            }
            else if (this is ArrowSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Arrow;
            }
            else if (this is PolylineSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Polyline;
            }
            else if (this is PolygonSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Polygon;
            }
            else if (this is HighlightAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Highlight;
            }
            else if (this is StrikeOutAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.StrikeThrough;
            }
            else if (this is UnderlineAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Underline;
            }
            else if (this is SquigglyAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Squiggly;
            }
            else if (this is InkSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Ink;
            }
            else if (this is StickyNoteSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.StickyNoteIcons;
            }
            else if (this is EraserSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Eraser;
            }
            else if (this is StampSecondaryAnnotationToolbarView)
            {
                icon = ToolbarMaterialFontName.Stamp;
            }

            return icon;
        }
        #endregion

        #region AnnotationBindingContext
        /// <summary>
        /// Maps the runtime subclass to its settings object on pdfViewer.AnnotationSettings, for
        /// example the rectangle toolbar to Square. The checks are independent ifs rather than
        /// else-ifs, so if a type matched several, the last match would win. Eraser and stamp
        /// toolbars have no branch and get null.
        /// </summary>
        private object? AnnotationBindingContext()
        {
            object? temp = null;
            if (this is RectangleSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Square;
            }

            if (this is CircleSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Circle;
            }

            if (this is LineSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Line;
            }

            if (this is ArrowSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Arrow;
            }

            if (this is PolygonSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Polygon;
            }

            if (this is PolylineSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Polyline;
            }

            if (this is HighlightAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Highlight;
            }
            if (this is StrikeOutAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.StrikeOut;
            }
            if (this is UnderlineAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Underline;
            }
            if (this is SquigglyAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Squiggly;
            }
            if (this is InkSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.Ink;
            }
            if (this is FreeTextSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.FreeText;
            }
            if (this is StickyNoteSecondaryAnnotationToolbarView)
            {
                temp = this.pdfViewer!.AnnotationSettings.StickyNote;
            }
            return temp;
        }
        #endregion

        #region SecondaryAnnotationToolbar_LongPressed
        /// <summary>
        /// Long-press shows a tooltip for any item that has a view, except the AnnotationType icon.
        /// </summary>
        void SecondaryAnnotationToolbar_LongPressed(object sender, ToolbarItemLongPressedEventArgs e)
        {
            if (e.ToolbarItem?.View == null)
                return;
            if (!e.ToolbarItem.Name.Equals("AnnotationType"))
                ShowTooltip(e.ToolbarItem, e.ToolbarItem.Name);
        }

        /// <summary>
        /// To add tooltip.
        /// </summary>
        /// <param name="toolbarItem">toolbar item as parameter</param>
        /// <param name="name">name of the item</param>
        private void ShowTooltip(SfToolbarItem toolbarItem, string? name)
        {
            // Element stays null when the item has no view, and then no tooltip rectangle is built
            // below.
            View? element = null;
            if (toolbarItem.View != null)
            {
                element = toolbarItem.View;
            }

            // Keys are renamed to resource names before lookup. For example, key "StokeColor"
            // becomes "Stroke" and "Notes" becomes "Note". Keys without a rename are looked up as
            // they are.
            if (name == "SecondaryAnnotationBackIcon")
            {
                name = "Back";
            }
            else if (name == "Notes")
            {
                name = "Note";
            }
            else if (name == "TextSize")
            {
                name = "FontSize";
            }
            else if (name == "FillColor")
            {
                name = "Fill";
            }
            else if (name == "StokeColor")
            {
                name = "Stroke";
            }

            // Both coordinates stay 0 when the viewer has no mobile bottom toolbar grid.
            double xPosition = 0;
            double yPosition = 0;

            if (this.pdfViewer.BottomToolbarGridViewMobile != null && element != null)
            {
                // Y is the top of the bottom toolbar area. For example, a viewer 800 high with a
                // bottom grid 64 high gives 736. X is the element's X within its parent.
                yPosition = this.pdfViewer.Height - this.pdfViewer.BottomToolbarGridViewMobile.Height;
                xPosition = element.X;
            }

            // The null-forgiving operator covers the nullable parameter. Name comes from the
            // item's Name here.
            string? tooltipText = SfPdfViewerResources.GetLocalizedString(name!);

            if (string.IsNullOrEmpty(tooltipText))
            {
                // When no localized string exists, the raw or renamed key is shown instead, for
                // example "Fill".
                tooltipText = name;
            }

            bool isHorizontal = ScrollableToolbar?.Orientation == ToolbarOrientation.Horizontal;

            if (element != null)
            {
                Rect rect = new Rect()
                {
                    X = xPosition,
                    Y = yPosition,
                    Width = element.Width,
                    Height = element.Height,
                };

                // In right-to-left layout the rectangle is mirrored across the viewer width. With
                // width 400, X 20 and item width 40, X becomes 400 − (20 + 40) = 340.
                if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    rect.X = pdfViewer.Width - (rect.X + rect.Width);
                }

                // Placement is Top for a horizontal toolbar and Start for a vertical one.
                TooltipPosition _ = isHorizontal ? TooltipPosition.Top : TooltipPosition.Start;
            }
        }
        #endregion

        #region SecondaryAnnotationToolbar_Touch
        /// <summary>
        /// Paints a pressed color on the touched icon and clears the previous one. Views that have
        /// a Style are never recolored, so their styled background is left alone.
        /// </summary>
        void SecondaryAnnotationToolbar_Touch(object? sender, ToolbarItemTouchInteractionEventArgs? e)
        {
            // The icon from the previous touch is reset first, so when the finger moves to another
            // item only the new one can show the pressed color.
            if (this.iconView != null && this.iconView?.Style == null)
            {
                this.iconView!.BackgroundColor = Colors.Transparent;
            }

            this.iconView = e?.ToolbarItem?.View;

            // The pressed color applies only on a Pressed action and only to enabled views. Any
            // other pointer action, such as release or cancel, sets the background back to
            // transparent.
            if (this.iconView != null && e != null && (e.PointerActions == ToolbarItemPointerActions.Pressed) && this.iconView!.IsEnabled && this.iconView?.Style == null)
            {
                this.iconView!.BackgroundColor = pdfViewer?.MobileToolbarIconIsPressedColor;
            }
            else if (this.iconView != null && this.iconView?.Style == null)
            {
                this.iconView!.BackgroundColor = Colors.Transparent;
            }
        }
        #endregion

        #region SecondaryAnnotationToolbar_Tapped
        /// <summary>
        /// Dispatches on the tapped item's key. Back leaves the annotation mode, color and size
        /// keys toggle shared sub-toolbars on the viewer, Notes toggles the sticky-note icon bar,
        /// and Delete and Edit act on the selected annotation. Opacity is handled after the chain
        /// because it uses a separate if.
        /// </summary>
        void SecondaryAnnotationToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // Name holds the dictionary key assigned in AddItems, so an item without a Name is
            // ignored.
            string? data = e.NewToolbarItem?.Name;
            if (data == null) return;
            if (e?.NewToolbarItem?.View != null)
            {
                // Accessibility is refreshed with the key on every tap, before any action runs.
                e.NewToolbarItem.View.SetAccessibility(data);
            }
            // Back tears down the edit state. It clears the annotation mode and selection, hides
            // the more-options, slider and color bars, hides this toolbar and the undo/redo
            // buttons, then shows the list toolbar that matches this toolbar's Name.
            if (data.Equals("SecondaryAnnotationBackIcon")&&(pdfViewer!=null))
            {
                // The mode is set to None before the selected annotation is deselected.
                pdfViewer.AnnotationMode = AnnotationMode.None;
                this.pdfViewer.DeselectAnnotation(this.pdfViewer.SelectedAnnotation);

                var temp = this.pdfViewer;
                if (temp != null && temp.MoreOptionToolbarLayoutViewMobile != null) temp.MoreOptionToolbarLayoutViewMobile.IsVisible = false;

                if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                }

                if (this.pdfViewer?.ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }

                // Undo and redo are hidden only when this toolbar was visible at the time of the
                // tap.
                if (this.ScrollableToolbar != null && this.ScrollableToolbar.IsVisible)
                {
                    this.ScrollableToolbar.IsVisible = false;

                    // When Toolbars is null, the lifted comparison i < null is false, so the loop
                    // does not run.
                    for (int i = 0; i < this.pdfViewer.Toolbars?.Count; i++)
                    {
                        if (this.pdfViewer.Toolbars[i] is TopToolbarView topToolbar)
                        {
                            if (topToolbar?.UndoView?.View != null)
                            {
                                topToolbar.UndoView.View.IsVisible = false;
                            }
                            if (topToolbar?.RedoView?.View != null)
                            {
                                topToolbar.RedoView.View.IsVisible = false;
                            }
                        }
                    }
                }

                //For Shape Annotation
                if (this.Name != null && (this.Name.Equals("RectangleAnnotationEditToolbar") || this.Name.Equals("CircleAnnotationEditToolbar") || this.Name.Equals("LineAnnotationEditToolbar")
                    || this.Name.Equals("ArrowAnnotationEditToolbar") || this.Name.Equals("PolygonAnnotationEditToolbar") || this.Name.Equals("PolylineAnnotationEditToolbar"))
                    )
                {
                    // Shape edit toolbars return to the shape list toolbar. The scroll indicator
                    // at the end of the list shows in left-to-right layout and the one at the
                    // start shows in right-to-left.
                    this.pdfViewer?.RenderToolbarView(this.pdfViewer.ShapeAnnotationsToolbarViewMobile!, true);
                    if (this.pdfViewer != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd != null && this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart != null)
                    {
                        if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                        {
                            this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = false;
                            this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = true;
                        }
                        else
                        {
                            this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorEnd.IsVisible = true;
                            this.pdfViewer.ShapeAnnotationsToolbarViewMobile.ScrollableIndicatorStart.IsVisible = false;
                        }
                    }
                }

                //For TextMarkup format
                if (this.Name != null && (this.Name.Equals("HighlightAnnotationEditToolbar") || this.Name.Equals("StrikeOutAnnotationEditToolbar") || this.Name.Equals("UnderlineAnnotationEditToolbar") || this.Name.Equals("SquigglyAnnotationEditToolbar"))
                    )
                {
                    // Text markup edit toolbars return to the text markup list toolbar. Toolbars
                    // whose Name matches neither list, such as ink, only hide themselves here.
                    this.pdfViewer?.RenderToolbarView(this.pdfViewer.TextMarkupToolbarViewMobile!, true);
                }

                // The sticky-note icon bar is closed by back, by the size and color keys, and by
                // Delete and Edit.
                if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null) this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (this.pdfViewer != null && (data.Equals("Thickness") || data.Equals("TextSize")))
            {
                // Thickness and TextSize share one slider sub-toolbar, which is created on first
                // use and kept on the viewer for later taps.
                if (this.pdfViewer.SliderToolbarViewMobile == null)
                {
                    this.pdfViewer.SliderToolbarViewMobile = new SliderToolbarView(this.pdfViewer);
                }
                // Any open color bar is hidden so that only one bottom bar shows at a time.
                if (this.pdfViewer?.ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                }
                if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    // All slider modes except the one chosen below are switched off, so the slider
                    // bar serves either thickness or text size.
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsStrokeOpacityToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFreeTextFontColorPalatteVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFreetextFillColorChanging = false;
                    if (data.Equals("Thickness"))
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = true;

                    }
                    else if (data.Equals("TextSize"))
                    {
                        if (this.pdfViewer?.ColorToolbarViewMobile != null)
                        {
                            this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                        }
                        this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                        this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = true;
                    }

                    // The first use inserts the bar into the viewer's toolbar grid, anchored to
                    // the bottom, 64 high and spanning three rows, then shows it. Later taps
                    // toggle visibility and refresh the slider values only when the bar becomes
                    // visible.
                    if (!this.pdfViewer.SliderToolbarViewMobile.IsAddedInView)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsAddedInView = true;
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.HeightRequest = 64d;
                        Grid.SetRowSpan(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView, 3);
                        (this.pdfViewer?.ToolbarGridView as Microsoft.Maui.Controls.Grid)?.Children.Add(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView);

                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = true;
                        this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }
                    else
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible;
                        if (this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible) this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }

                    // The stroke and fill flags of the color bar are cleared so a later color tap
                    // starts from a closed state.
                    if (this.pdfViewer.ColorToolbarViewMobile != null)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                        this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    }
                    // The 64 bottom margin matches the 64 HeightRequest used for these bars, which
                    // places this bar one bar height above the grid's bottom edge.
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64d);
                }

                if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null) this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (this.pdfViewer != null && (data.Equals("StokeColor") || data.Equals("FillColor") || data.Equals("TextFillColor") || data.Equals("TextColor")))
            {
                // The color sub-toolbar is shared by stroke, fill, text color and text fill. It is
                // created on first use and kept on the viewer.
                if (this.pdfViewer.ColorToolbarViewMobile == null)
                {
                    this.pdfViewer.ColorToolbarViewMobile = new ColorToolbarView(this.pdfViewer);
                }

                if (this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView != null)
                {

                    // The first use inserts the bar into the grid with the same bottom anchoring,
                    // height, row span and margin as the slider bar, and shows it.
                    if (!this.pdfViewer.ColorToolbarViewMobile.IsAddedInView)
                    {
                        this.pdfViewer.ColorToolbarViewMobile.IsAddedInView = true;
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.HeightRequest = 64d;
                        Grid.SetRowSpan(this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView, 3);
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64d);
                        (this.pdfViewer?.ToolbarGridView as Microsoft.Maui.Controls.Grid)?.Children.Add(this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView);

                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = true;
                    }
                    else
                    {
                        // If the slider bar is showing, it is hidden, and the color bar is set
                        // hidden too. The toggle after this if/else then shows the color bar, so
                        // tapping a color key while the slider is open switches to the color bar.
                        if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView!= null && this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                        {
                            this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                            if (this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible)
                            {
                                this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                            }
                        }
                        else
                        {
                            // When the color bar is open for another target, this toggle cancels
                            // the one that follows. For example, tapping StokeColor while the fill
                            // flag is set goes from visible to hidden here and back to visible
                            // after, so the bar stays open and only the flags below change.
                            // Tapping the same target again skips this toggle, and the bar closes.
                            if ((data.Equals("StokeColor") && ((this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible)
                            || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging) || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging)))
                            || (data.Equals("FillColor") && ((this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible)
                            || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging) || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging)))
                            || (data.Equals("TextColor") && ((this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible)
                            || (this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible) || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging)))
                            || (data.Equals("TextFillColor") && ((this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible)
                            || (this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible) || (this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging))))
                                this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible;
                        }
                        // The final toggle opens a closed bar or closes an open one, except where
                        // the toggle above has already cancelled it.
                        this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible;
                    }
                }

                // Each color key toggles its own flag and clears the other three, so after any
                // color tap at most one of the four target flags is true.
                if (data.Equals("StokeColor"))
                {
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = !this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                }

                if (data.Equals("FillColor"))
                {
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = !this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                }
                if (data.Equals("TextColor"))
                {
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = !this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = false;
                    // Choosing text color also switches off the text-size mode of the slider.
                    if (this.pdfViewer.SliderToolbarViewMobile != null)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsTextSizeToolbarVisible = false;
                    }
                }
                if (data.Equals("TextFillColor"))
                {
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging = !this.pdfViewer.ColorToolbarViewMobile.IsFreetextFillColorChanging;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFreetextFontColorChanging = false;
                }

                // The sticky-note icon bar is hidden on every color tap.
                if (this.pdfViewer?.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null) this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;

            }
            else if (this.pdfViewer != null && data.Equals("Notes"))
            {

                // The sticky-note icon bar is created on first use and also registered in the
                // viewer's Toolbars list.
                if (this.pdfViewer.StickyNoteIconsViewMobile == null)
                {
                    this.pdfViewer.StickyNoteIconsViewMobile = new StickyNoteIconsToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StickyNoteIconsViewMobile);
                }

                // The bar is shown or toggled only while the sticky-note toolbar itself is visible
                // and has a scrollable toolbar. Otherwise the tap only closes the color and slider
                // bars below.
                if (this.pdfViewer.StickyNoteIconsViewMobile.IsVisible && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                {
                    // The first use inserts the icon bar into the grid with the same bottom
                    // placement as the other sub-toolbars and shows it. Later taps toggle it.
                    if (!this.pdfViewer.StickyNoteIconsViewMobile.IsAddedInView)
                    {
                        this.pdfViewer.StickyNoteIconsViewMobile.IsAddedInView = true;

                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.VerticalOptions = LayoutOptions.End;
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.HeightRequest = 64d;
                        Grid.SetRowSpan(this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar, 3);
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.Margin = new Thickness(0, 0, 0, 64d);
                        (this.pdfViewer?.ToolbarGridView as Microsoft.Maui.Controls.Grid)?.Children.Add(this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar);
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = true;
                    }
                    else if (this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null)
                    {
                        this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = !this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible;
                    }

                }

                // The color and slider bars are closed so that only the sticky-note icons remain
                // open.
                if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }
                if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                }
            }
            else if (data.Equals("Delete") && this.pdfViewer != null && this.pdfViewer.SelectedAnnotation != null)
            {
                // Delete acts only when an annotation is selected. It first closes every
                // sub-toolbar so none stays bound to the removed annotation.
                if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }
                if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                }

                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null) this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                // The annotation is removed before the toolbar for the current annotation mode is
                // shown again.
                this.pdfViewer.RemoveAnnotation(this.pdfViewer.SelectedAnnotation);
                this.RenderCurrentAnnotationToolbar();
 
            }
            else if (data.Equals("Edit") && this.pdfViewer?.SelectedAnnotation != null)
            {
                // Edit also requires a selected annotation. It hands off to the viewer's
                // sticky-note edit layout, then closes the sub-toolbars.
                this.pdfViewer.StickyNoteEditLayout();

                if (this.pdfViewer.StickyNoteIconsViewMobile != null && this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar != null) this.pdfViewer.StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                if (this.pdfViewer.ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    this.pdfViewer.ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }
                if (this.pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                }
            }

            // This is a separate if rather than part of the chain, but no earlier branch matches
            // the key "Opacity", so it never runs together with another branch.
            if (this.pdfViewer != null && data.Equals("Opacity"))
            {
                if (this.pdfViewer.SliderToolbarViewMobile == null)
                {
                    this.pdfViewer.SliderToolbarViewMobile = new SliderToolbarView(this.pdfViewer);
                }

                if (this.pdfViewer?.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    // The fill-opacity mode is set on every tap, including a tap that toggles the
                    // bar closed.
                    this.pdfViewer.SliderToolbarViewMobile.IsFillOpacityToolbarVisible = true;

                    // The first use inserts the slider bar into the grid and loads its values.
                    // Later taps toggle it and reload the values only when it becomes visible.
                    if (!this.pdfViewer.SliderToolbarViewMobile.IsAddedInView)
                    {
                        this.pdfViewer.SliderToolbarViewMobile.IsAddedInView = true;
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.VerticalOptions = LayoutOptions.End;
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.HeightRequest = 64d;
                        Grid.SetRowSpan(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView, 3);
                        (this.pdfViewer?.ToolbarGridView as Microsoft.Maui.Controls.Grid)?.Children.Add(this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView);
                        this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }
                    else
                    {
                        this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = !this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible;

                        if (this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible) this.pdfViewer.SliderToolbarViewMobile.SetSliderValues();
                    }

                    // The bar is lifted by the same 64 margin used for the other bottom
                    // sub-toolbars.
                    this.pdfViewer.SliderToolbarViewMobile.FixedToolbarView.Margin = new Thickness(0, 0, 0, 64d);
                }
            }

        }
        #endregion

        #region RenderCurrentAnnotationToolbar
        /// <summary>
        /// After a delete, shows again the edit toolbar for the viewer's current annotation mode,
        /// when that toolbar exists. Any mode not listed here, such as free text or sticky note,
        /// shows nothing new.
        /// </summary>
        private void RenderCurrentAnnotationToolbar()
        {
            if (this.pdfViewer != null)
            {
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Highlight) && this.pdfViewer.HighlightEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.HighlightEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Underline) && this.pdfViewer.UnderlineEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.UnderlineEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.StrikeOut) && this.pdfViewer.StrikeOutEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.StrikeOutEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Squiggly) && this.pdfViewer.SquigglyEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.SquigglyEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Square) && this.pdfViewer.RectangleEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.RectangleEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Arrow) && this.pdfViewer.ArrowEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.ArrowEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Circle) && this.pdfViewer.CircleEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.CircleEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Line) && this.pdfViewer.LineEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.LineEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Polygon) && this.pdfViewer.PolygonEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.PolygonEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Polyline) && this.pdfViewer.PolylineEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.PolylineEditToolbarViewMobile, true);
                if ((this.pdfViewer.AnnotationMode == AnnotationMode.Ink) && this.pdfViewer.InkEditToolbarViewMobile != null) this.pdfViewer.RenderToolbarView(this.pdfViewer.InkEditToolbarViewMobile, true);
            }
        }
        #endregion
   
        #region Overrides
        /// <summary>
        ///  To change the visibility.
        /// </summary>
        /// <param name="isVisible">To change the visibility of toolbar.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Hiding also removes ScrollableToolbar from the viewer's toolbar grid. Passing true
            // only sets IsVisible and does not add the toolbar back to the grid.
            if (ScrollableToolbar != null) ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    (this.pdfViewer.ToolbarGridView as Microsoft.Maui.Controls.Grid)?.Children.Remove(ScrollableToolbar);
                }
            }
        }

        /// <summary>
        /// Rebuilds the item list with a new item inserted at index i. The alignment depends on
        /// where i falls: below the leading count the item is Leading. A negative i appends the
        /// item as Center.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (ScrollableToolbar?.Items == null) return;
            // The list is a copy, so inserting into it does not touch the live collection until
            // the assignment at the end.
            var itemsList = ScrollableToolbar.Items.OfType<SfToolbarItem>().ToList();
            int leadingLength = itemsList.Count(x => x.Alignment == ToolbarItemAlignment.Leading);
            int midLength = itemsList.Count(x => x.Alignment == ToolbarItemAlignment.Center);
            SfToolbarItem newItem = new SfToolbarItem() { View = toolbarItem.View, Name=toolbarItem.Name };
            if (i >= 0)
            {
                // Example: with 8 leading items and 0 center items, i = 3 inserts a Leading item
                // at position 3, while i = 10 fails both tests and inserts a Trailing item at 10.
                if (i < leadingLength)
                {
                    newItem.Alignment = ToolbarItemAlignment.Leading;
                    itemsList.Insert(i, newItem);
                }
                else if (i < midLength)
                {
                    newItem.Alignment = ToolbarItemAlignment.Center;
                    itemsList.Insert(i, newItem);
                }
                else
                {
                    newItem.Alignment = ToolbarItemAlignment.Trailing;
                    // List.Insert throws ArgumentOutOfRangeException when i is greater than the
                    // list's count.
                    itemsList.Insert(i, newItem);
                }
            }
            else
            {
                newItem.Alignment = ToolbarItemAlignment.Center;
                itemsList.Add(newItem);
            }
            // Items is replaced with a new collection rather than modified in place, so anything
            // holding the old collection no longer sees changes.
            ScrollableToolbar.Items = new System.Collections.ObjectModel.ObservableCollection<BaseToolbarItem>(itemsList);
        }


        #endregion

        #endregion
    }
}
