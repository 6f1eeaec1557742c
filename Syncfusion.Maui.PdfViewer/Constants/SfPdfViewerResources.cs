/*
 * Resolves a resource key to display text for the PDF viewer. GetLocalizedString first asks the
 * inherited resource lookup and falls back to the hard-coded English table in GetDefaultString
 * when that lookup is unavailable or returns nothing. The only shared state it touches is the
 * inherited static ResourceManager and Culture. Culture is reassigned on each lookup that reaches
 * GetString. Every path returns a non-null string: the resource text, an English default, or an
 * empty string for an unknown key.
 */
using Syncfusion.Maui.Core.Localization;
using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the resources of SfPdfViewer.
    /// </summary>
    public class SfPdfViewerResources : LocalizationResourceAccessor
    {
        #region Internal methods

        /// <summary>
        /// The lookup has two stages, with the fallback chosen by an empty result. For example,
        /// with no ResourceManager, "Save" yields "Save" from the table and an unlisted key such as
        /// "Foo" yields "". With a ResourceManager whose entry for "Save" is non-empty, that entry
        /// is returned and the table is never consulted.
        /// </summary>
        internal static string GetLocalizedString(string text)
        {
            // Starting empty means that when ResourceManager is null the IsNullOrEmpty check below
            // routes straight to the built-in table, with no separate branch needed.
            string localizedString = string.Empty;

            // This null check on the shared static ResourceManager decides whether any localized
            // lookup is attempted. When it is null, neither Culture nor GetString is touched.
            if (LocalizationResourceAccessor.ResourceManager != null)
            {
                // Culture is reassigned from CurrentUICulture immediately before each GetString
                // call rather than once. The value in place therefore matches the current UI
                // culture at the moment of this lookup.
                Culture = CultureInfo.CurrentUICulture;
                // The result may be null or empty when the key has no entry; the check below
                // treats both the same way.
                localizedString = GetString(text);
            }
            // A missing entry and an entry whose value is empty both fall back here. A localized
            // resource therefore cannot blank out a label; it gets the English default instead.
            if (string.IsNullOrEmpty(localizedString))
            {
                // For a key absent from the table this still yields an empty string, so callers
                // receive "" rather than null.
                localizedString = GetDefaultString(text);
            }
            // At this point the value is the resource text, an English default, or "" for an
            // unknown key.
            return localizedString;
        }

        /// <summary>
        /// Gets the default string for the given key.
        /// </summary>
        /// <param name="text">Key of the resource.</param>
        /// <returns>Default value for given key.</returns>
        private static string GetDefaultString(string text)
        {
            // The empty default is the result for any key not listed below, including null,
            // because == between null and a string literal is false.
            string defaultName = string.Empty;
            // Matching uses string ==, which is ordinal and case-sensitive: "Ok" yields "OK", but
            // "ok" or "OK" yields "". Branches are tested top to bottom and the keys are distinct,
            // so at most one assignment runs per call.
            if (text == "EnterPassword")
            {
                // Like many entries, this value spells out the key's words with spaces. Others,
                // such as RequestPassword below, hold a sentence that does not follow the key's
                // spelling.
                defaultName = "Enter Password";
            }
            else if (text == "RequestPassword")
            {
                // Multi-sentence values like this are returned verbatim, with their punctuation
                // included.
                defaultName = "This PDF file is protected. Please enter the password to open it.";
            }
            else if (text == "Ok")
            {
                // The key and value differ only in case; the value is the uppercase "OK".
                defaultName = "OK";
            }
            else if (text == "PasswordErrorHint")
            {
                defaultName = "Check your password";
            }
            else if (text == "PageNumberHint")
            {
                defaultName = "Enter page number here";
            }
            else if (text == "Cancel")
            {
                defaultName = "Cancel";
            }
            else if (text == "Error")
            {
                defaultName = "Error";
            }
            else if (text == "DocumentLoadFailed")
            {
                defaultName = "Failed to load the PDF document";
            }
            else if (text == "Close")
            {
                // The value is fully uppercase even though the key is "Close", so it differs in
                // case from the Cancel and Open labels.
                defaultName = "CLOSE";
            }
            else if (text == "OpenWebPage")
            {
                defaultName = "Open Web Page";
            }
            else if (text == "CanOpenWebPage")
            {
                defaultName = "Do you want to open";
            }
            else if (text == "Open")
            {
                defaultName = "Open";
            }
            else if (text == "Outline")
            {
                defaultName = "Outline";
            }
            else if (text == "NoOutline")
            {
                defaultName = "No Outline";
            }
            else if (text == "NoBookmarks")
            {
                defaultName = "No Bookmarks";
            }
            else if (text == "Copy")
            {
                defaultName = "Copy";
            }
            else if (text == "Underline")
            {
                defaultName = "Underline";
            }
            else if (text == "Highlight")
            {
                defaultName = "Highlight";
            }
            else if (text == "Squiggly")
            {
                defaultName = "Squiggly";
            }
            else if (text == "Strikeout")
            {
                defaultName = "Strikeout";
            }
            else if (text == "Save")
            {
                defaultName = "Save";
            }
            else if (text == "StickyNoteEditorPlaceholder")
            {
                defaultName = "Write Your Note...";
            }
            else if (text == "Draw your signature")
            {
                // This key is itself the display phrase, spaces included, unlike the single-token
                // keys around it. A caller must pass exactly "Draw your signature" to match, and
                // the value returned is the identical string.
                defaultName = "Draw your signature";
            }
            else if (text == "Color")
            {
                defaultName = "Color";
            }
            else if (text == "Clear")
            {
                defaultName = "Clear";
            }
            else if (text == "FreeTextEditorPlaceHolder")
            {
                defaultName = "Text...";
            }
            else if (text == "AddFreeTextToastMessage")
            {
                // This run of keys, through AddSignatureToastMessage, all end in ToastMessage and
                // map to full instructional sentences rather than short labels.
                defaultName = "Tap to add a free text";
            }
            else if (text == "AddHighlightToastMessage")
            {
                defaultName = "Drag over a text to highlight it";
            }
            else if (text == "AddUnderlineToastMessage")
            {
                defaultName = "Drag over a text to underline it";
            }
            else if (text == "AddStrikeoutToastMessage")
            {
                defaultName = "Drag over a text to strike it through";
            }
            else if (text == "AddSquigglyToastMessage")
            {
                defaultName = "Drag over a text to add a squiggly underline";
            }
            else if (text == "DrawSquareToastMessage")
            {
                defaultName = "Drag to draw a square";
            }
            else if (text == "DrawCircleToastMessage")
            {
                defaultName = "Drag to draw a circle";
            }
            else if (text == "DrawLineToastMessage")
            {
                defaultName = "Drag to drawn a line";
            }
            else if (text == "DrawArrowToastMessage")
            {
                defaultName = "Drag to draw an arrow";
            }
            else if (text == "DrawPolygonToastMessage")
            {
                // The polygon, polyline and cloud entries say "Tap to begin" where the square,
                // circle, line and arrow entries say "Drag".
                defaultName = "Tap to begin drawing a polygon";
            }
            else if (text == "DrawPolylineToastMessage")
            {
                defaultName = "Tap to begin drawing a polyline";
            }
            else if (text == "DrawCloudToastMessage")
            {
                defaultName = "Tap to begin drawing a cloud";
            }
            else if (text == "DrawInkToastMessage")
            {
                defaultName = "Drag to draw an ink";
            }
            else if (text == "EraseInkToastMessage")
            {
                defaultName = "Drag over an ink to erase it";
            }
            else if (text == "AddStickyNoteToastMessage")
            {
                defaultName = "Tap to add a sticky note";
            }
            else if (text == "AddStampToastMessage")
            {
                defaultName = "Tap to add the stamp";
            }
            else if (text == "AddSignatureToastMessage")
            {
                defaultName = "Tap to add the signature";
            }
            else if (text == "Rename")
            {
                defaultName = "Rename";
            }
            else if (text == "Delete")
            {
                defaultName = "Delete";
            }
            else if (text == "AddSignature")
            {
                defaultName = "Add Signature";
            }
            else if (text == "SaveSignature")
            {
                defaultName = "Save Signature";
            }
            else if (text == "Draw")
            {
                defaultName = "Draw";
            }
            else if (text == "Type")
            {
                defaultName = "Type";
            }
            else if (text == "Upload")
            {
                defaultName = "Upload";
            }
            else if (text == "TypeSignaturePlaceHolder")
            {
                defaultName = "Type your signature";
            }
            else if (text == "Signature")
            {
                defaultName = "Signature";
            }
            else if (text == "Create")
            {
                defaultName = "Create";
            }
            else if (text == "Insert")
            {
                defaultName = "Insert";
            }
            else if (text == "UploadImage")
            {
                defaultName = "Upload an image";
            }
            else if (text == "DragAndDropImage")
            {
                defaultName = "Drag and drop an image here.";
            }
            else if (text == "GoToPage")
            {
                // The key "GoToPage" returns "Go to Page", with a lowercase "to" and capitalised
                // "Page", so the value cannot be derived mechanically from the key.
                defaultName = "Go to Page";
            }
            else if (text == "CreateStamps")
            {
                defaultName = "Create Stamps";
            }
            else if (text == "Apply")
            {
                defaultName = "Apply";
            }
            else if (text == "Bookmarks")
            {
                defaultName = "Bookmarks";
            }
            else if (text == "StandardStamps")
            {
                defaultName = "Standard Stamps";
            }
            else if (text == "CustomStamps")
            {
                defaultName = "Custom Stamps";
            }
            else if (text == "Enter")
            {
                defaultName = "Enter";
            }
            else if (text == "SearchPlaceholder")
            {
                defaultName = "Find in the document";
            }
            else if (text == "NoMatchesWereFoundToastMessage")
            {
                // The two "no matches" messages are separate keys. This one and
                // NoMoreMatchesWereFoundToastMessage further down return different sentences and
                // are never substituted for each other.
                defaultName = "No matches were found.";
            }
            else if (text == "MatchCase")
            {
                defaultName = "Match Case";
            }
            else if (text == "Stroke")
            {
                defaultName = "Stroke";
            }
            else if (text == "Print")
            {
                defaultName = "Print";
            }
            else if (text == "ContinuousPage")
            {
                defaultName = "Continuous page";
            }
            else if (text == "PageByPage")
            {
                defaultName = "Page by page";
            }
            else if (text == "Line")
            {
                defaultName = "Line";
            }
            else if (text == "Arrow")
            {
                defaultName = "Arrow";
            }
            else if (text == "Square")
            {
                defaultName = "Square";
            }
            else if (text == "Circle")
            {
                defaultName = "Circle";
            }
            else if (text == "Polyline")
            {
                defaultName = "Polyline";
            }
            else if (text == "Polygon")
            {
                defaultName = "Polygon";
            }
            else if (text == "FitToPage")
            {
                // "Fit to Page" and "Fit to Width" keep title case, while nearby entries such as
                // "Continuous page" and "Page by page" use sentence case; each value is returned
                // exactly as written.
                defaultName = "Fit to Page";
            }
            else if (text == "FitToWidth")
            {
                defaultName = "Fit to Width";
            }
            else if (text == "Cloud")
            {
                defaultName = "Cloud";
            }
            else if (text == "InvalidPageNumber")
            {
                defaultName = "Invalid page number";
            }
            else if (text == "CreateSignature")
            {
                defaultName = "Create Signature";
            }
            else if (text == "Thickness")
            {
                defaultName = "Thickness";
            }
            else if (text == "Opacity")
            {
                defaultName = "Opacity";
            }
            else if (text == "NoColor")
            {
                defaultName = "No Color";
            }
            else if (text == "Text")
            {
                defaultName = "Text";
            }
            else if (text == "Border")
            {
                defaultName = "Border";
            }
            else if (text == "Fill")
            {
                defaultName = "Fill";
            }
            else if (text == "Note")
            {
                defaultName = "Note";
            }
            else if (text == "Comment")
            {
                defaultName = "Comment";
            }
            else if (text == "Key")
            {
                defaultName = "Key";
            }
            else if (text == "Help")
            {
                defaultName = "Help";
            }
            else if (text == "Paragraph")
            {
                defaultName = "Paragraph";
            }
            else if (text == "NewParagraph")
            {
                defaultName = "New Paragraph";
            }
            else if (text == "NoMoreMatchesWereFoundToastMessage")
            {
                defaultName = "No more matches were found";
            }
            else if (text == "PreviousPage")
            {
                defaultName = "Previous page";
            }
            else if (text == "NextPage")
            {
                defaultName = "Next page";
            }
            else if (text == "Annotations")
            {
                // From here to the end, most values are short labels in sentence case, e.g.
                // "PageLayoutMode" becomes "Page layout mode".
                defaultName = "Annotations";
            }
            else if (text == "Search")
            {
                defaultName = "Search";
            }
            else if (text == "PageLayoutMode")
            {
                defaultName = "Page layout mode";
            }
            else if (text == "TextMarkups")
            {
                defaultName = "Text markups";
            }
            else if (text == "FreeText")
            {
                defaultName = "Free text";
            }
            else if (text == "Ink")
            {
                defaultName = "Ink";
            }
            else if (text == "InkEraser")
            {
                defaultName = "Ink eraser";
            }
            else if (text == "Shapes")
            {
                defaultName = "Shapes";
            }
            else if (text == "Stamps")
            {
                defaultName = "Stamps";
            }
            else if (text == "StickyNote")
            {
                defaultName = "Sticky note";
            }
            else if (text == "ColorPicker")
            {
                defaultName = "Color picker";
            }
            else if (text == "Undo")
            {
                defaultName = "Undo";
            }
            else if (text == "Redo")
            {
                defaultName = "Redo";
            }
            else if (text == "StickyNoteIcons")
            {
                defaultName = "Sticky note icons";
            }
            else if (text == "PageNumberEntry")
            {
                defaultName = "Page number entry";
            }
            else if (text == "ZoomMode")
            {
                defaultName = "Zoom mode";
            }
            else if (text == "PageCount")
            {
                defaultName = "Page count";
            }
            else if (text == "FontSize")
            {
                defaultName = "Font size";
            }
            else if (text == "MoreItems")
            {
                defaultName = "More items";
            }
            else if (text == "Back")
            {
                // "Back" maps to itself; like several keys, its value is identical to the key.
                defaultName = "Back";
            } 
            else if (text == "TextFillColor")
            {
                defaultName = "Text fill color";
            }
            else if (text == "TextColor")
            {
                defaultName = "Text color";
            }
            else if (text == "of")
            {
                // The lowercase key "of" maps to itself. It is the only all-lowercase key, and
                // because matching is case-sensitive, "Of" would return "".
                defaultName = "of";
            }
            else if (text == "AddBookmark")
            {
                defaultName = "Add bookmark";
            }
            else if (text == "XFAFormNotSupportedMessage")
            {
                // This and the next entry return complete error sentences ending in periods,
                // unchanged.
                defaultName = "This PDF cannot be loaded because it contains an XFA form.";
            }
            else if (text == "InvalidPasswordError")
            {
                // This is the last key tested; anything not matched by this point leaves
                // defaultName at its initial empty value.
                defaultName = "Can't open an encrypted document. The password is invalid.";
            }
            // The result is either the one matched value or the initial empty string; an unknown
            // key raises no exception and is reported to GetLocalizedString as "".
            return defaultName;
        }
        #endregion
    }
}
