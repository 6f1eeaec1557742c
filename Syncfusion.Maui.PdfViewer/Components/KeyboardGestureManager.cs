/*
 * Turns keyboard input on the PDF viewer into viewer commands. The constructor registers the
 * instance as a keyboard listener on the given viewer, so key events arrive through its callbacks.
 * On preview key-down, each list box form field gets the event first. Then the key is matched to
 * zoom, page navigation, copy, undo/redo, closing open UI or deleting an annotation. Key-up is
 * only forwarded to the list box fields.
 */
using System.Linq;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Handles keyboard gesture.
    /// </summary>
    internal class KeyboardGestureManager : IKeyboardListener
    {
        /// <summary>
        /// The viewer that the keys act on. It is assigned in the constructor.
        /// </summary>
        private SfPdfViewer? m_pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGestureManager"/> class.
        /// </summary>
        /// <param name="pdfViewer">The pdf viewer.</param>
        internal KeyboardGestureManager(SfPdfViewer pdfViewer)
        {
            m_pdfViewer = pdfViewer;
            // From this point on, key events on the viewer reach this instance.
            m_pdfViewer.AddKeyboardListener(this);
        }
        #region Eventhandler
        /// <summary>
        /// Returns callback for OnPreviewKeyDown event.
        /// </summary>
        /// <param name="args"></param>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        public void OnPreviewKeyDown(KeyEventArgs args)
        {
            if (m_pdfViewer == null) return;

            // This runs before the switch and ignores modifiers, so list box fields see every key,
            // including ones the switch later marks handled.
            CheckEditableListBoxReceivesKeyEvent(true, args);

            switch (args.Key)
            {
                // Ctrl+plus raises zoom by a quarter step, for example from 1.0 to 1.25.
                case KeyboardKey.OemPlus:
                    if (args.IsCtrlKeyPressed)
                    {
                        // Zoom in
                        m_pdfViewer.ZoomFactor += 0.25;
                        // Only the Ctrl combination is marked handled. The bare key is left
                        // unhandled.
                        args.Handled = true;
                    }
                    break;
                // Ctrl+minus lowers zoom by the same step, for example from 1.25 back to 1.0.
                case KeyboardKey.OemMinus:
                    if (args.IsCtrlKeyPressed)
                    {
                        // Zoom out
                        m_pdfViewer.ZoomFactor -= 0.25;
                        args.Handled = true;
                    }
                    break;
                // Ctrl+Left and Ctrl+Right move one page. Ctrl+Up and Ctrl+Down jump to the first
                // or last page.
                case KeyboardKey.Left:
                    if (args.IsCtrlKeyPressed)
                    {
                        //Previous page
                        m_pdfViewer.GoToPreviousPage();
                        args.Handled = true;
                    }
                    break;
                case KeyboardKey.Right:
                    if (args.IsCtrlKeyPressed)
                    {
                        //Next page
                        m_pdfViewer.GoToNextPage();
                        args.Handled = true;
                    }
                    break;
                case KeyboardKey.Up:
                    if (args.IsCtrlKeyPressed)
                    {
                        // First page
                        m_pdfViewer.GoToFirstPage();
                        args.Handled = true;
                    }
                    break;
                case KeyboardKey.Down:
                    if (args.IsCtrlKeyPressed)
                    {
                        //last page
                        m_pdfViewer.GoToLastPage();
                        args.Handled = true;
                    }
                    break;

                // Escape needs no modifier and never sets Handled. It closes open UI, drops form
                // field focus and leaves annotation mode before deselecting.
                case KeyboardKey.Escape:
                    {
                        //Clear the annotation selection if any
                        m_pdfViewer.CloseRenameEntry();
                        m_pdfViewer.CloseAllDialogs();
                        m_pdfViewer.UnfocusFormFields();
                        m_pdfViewer.CloseOverlayToolbar(false);
                        m_pdfViewer.AnnotationMode = AnnotationMode.None;
                        // SelectedAnnotation is passed as it stands, even when nothing is
                        // selected.
                        m_pdfViewer.DeselectAnnotation(m_pdfViewer.SelectedAnnotation);
                    }
                    break;
                case KeyboardKey.C:
                    if (args.IsCtrlKeyPressed)
                    {
                        m_pdfViewer.CopySelectedText();
                        args.Handled = true;
                    }
                    break;
                // Delete needs no modifier and does not mark the event handled. With no selected
                // annotation it does nothing.
                case KeyboardKey.Delete:
                    //Delete the selected annotation
                    if (m_pdfViewer.SelectedAnnotation != null)
                        m_pdfViewer.RemoveAnnotation(m_pdfViewer.SelectedAnnotation);
                    break;
                // Ctrl+Z and Ctrl+Y step the viewer's undo and redo.
                case KeyboardKey.Z:
                    if (args.IsCtrlKeyPressed)
                    {
                        m_pdfViewer.Undo();
                        args.Handled = true;
                    }
                    break;
                case KeyboardKey.Y:
                    if (args.IsCtrlKeyPressed)
                    {
                        m_pdfViewer.Redo();
                        args.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// The body is empty because key-down handling lives in OnPreviewKeyDown.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        public void OnKeyDown(KeyEventArgs args)
        {
        }

        //EXTLAND-20979: PDF Viewer - EditableListBox formfield - Up and down arrow keys not working
        private void CheckEditableListBoxReceivesKeyEvent(bool keyDown, KeyEventArgs args)
        {
            // The null-forgiving operator relies on the constructor having set m_pdfViewer, since
            // OnKeyUp reaches here without a null check. The query runs again on each event, so
            // list box fields added later are included.
            var pendingFields = m_pdfViewer!.FormFields.Where(field => field is ListBoxFormField);

            foreach (var item in pendingFields)
            {
                ListBoxFormField? tempField = item as ListBoxFormField;
                if (tempField != null)
                {
                    // The flag picks the field's down or up handler. Every list box field gets the
                    // event, not only a focused one.
                    if (keyDown)
                        tempField.OnKeyDown(args);
                    else
                        tempField.OnKeyUp(args);
                }
            }
        }

        /// <summary>
        /// No viewer command is tied to releasing a key. Only the list box fields get it.
        /// </summary>
        public void OnKeyUp(KeyEventArgs args)
        {
            CheckEditableListBoxReceivesKeyEvent(false, args!);
        }
        #endregion
    }
}
