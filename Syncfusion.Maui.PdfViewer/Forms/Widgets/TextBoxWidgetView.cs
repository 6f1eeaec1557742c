/*
 * Hosts an editable entry for a text form field. The entry is created on the first size allocation
 * and wrapped in an SfTextInputLayout with its strokes, corners and spacing removed. Field changes
 * to Text, ReadOnly and IsHidden are pushed into the entry through the dispatcher. The entry's
 * text is written back to the field only when focus leaves, and both focus events are reported to
 * the field. Dispose detaches handlers, disposes child input views and disconnects the platform
 * handler.
 */
using System.Collections.Generic;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a class to renders the text box form field.
    /// </summary>
    internal class TextBoxWidgetView : FormWidgetView
    {
        #region Fields

        private InputView? textInputView;
        private SfTextInputLayout? layout;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxWidgetView" /> class.
        /// </summary>
        /// <param name="fieldItem"></param>
        internal TextBoxWidgetView(Widget fieldItem) : base(fieldItem)
        {
            // Any widget property change re-copies the background color to this view.
            Widget.PropertyChanged += Widget_PropertyChanged;
            InputTransparent = true;
        }

        private void Widget_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            BackgroundColor = Widget.BackgroundColor;
        }

        /// <summary>
        /// Occurs when the size of the handle.
        /// </summary>
        /// <param name="width">The width of the handle.</param>
        /// <param name="height">The height of the hadnle.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The padding equals the border width scaled to page size, and it is reapplied on
            // every allocation.
            Padding = (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
            // The first allocation builds the entry; later ones only resize it to the new height.
            if (textInputView == null)
                Initialize();
            else
                textInputView.HeightRequest = Height;
        }

        /// <inheritdoc/>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            // Changes that arrive before the entry exists are dropped here; the entry's
            // constructor and Initialize read Text and ReadOnly from the field when the entry is
            // built.
            if (textInputView != null && Widget.Field is TextFormField textField)
            {
                if (propertyName == "Text")
                    DispatcherUtils.Dispatch(this, () => textInputView.Text = textField.Text);
                else if (propertyName == "ReadOnly")
                    DispatcherUtils.Dispatch(this, () => textInputView.IsReadOnly = textField.ReadOnly);
                else if (propertyName == "IsHidden")
                    DispatcherUtils.Dispatch(this, () => textInputView.IsVisible = !textField.IsHidden);
            }
        }

        /// <inheritdoc/>
        internal void RemoveFocus()
        {
            // Does nothing before the entry has been built.
            textInputView?.Unfocus();
        }

        #region Methods

        private void Initialize()
        {
            textInputView = new TextInputView(Widget);
            if (textInputView != null)
            {
                textInputView.IsReadOnly = Widget.Field.ReadOnly;
                textInputView.Unfocused += TextInputView_Unfocused;
                textInputView.Focused += TextInputView_Focused;
                // Very small minimum sizes let the entry be laid out inside tiny field rectangles.
                textInputView.MinimumHeightRequest = 1;
                textInputView.MinimumWidthRequest = 0.1;
                textInputView.HeightRequest = Height;
                // The layout reserves no space for assistive labels, draws no stroke and has a
                // transparent container; its negative top padding of 4 moves the content up.
                layout = new SfTextInputLayout()
                {
                    ReserveSpaceForAssistiveLabels = false,
                    OutlineCornerRadius = 0,
                    ContainerType = ContainerType.Filled,
                    ContainerBackground = new SolidColorBrush(Colors.Transparent),
                    InputViewPadding = new Thickness(2, 0, 2, 0),
                    Padding = new Thickness(0, -4, 0, 0),
                    FocusedStrokeThickness = 0,
                    UnfocusedStrokeThickness = 0
                };
                layout.Content = textInputView;
                Children.Add(layout);
            }
        }

        /// <summary>
        /// Maps a PDF text alignment to a MAUI alignment; Left and any unlisted value map to Start.
        /// The text entry views also use it for their horizontal alignment.
        /// </summary>
        internal static TextAlignment GetTextAlignment(Syncfusion.Pdf.Graphics.PdfTextAlignment pdfTextAlignment)
        {
            switch (pdfTextAlignment)
            {
                case Syncfusion.Pdf.Graphics.PdfTextAlignment.Left:
                default:
                    return TextAlignment.Start;
                case Syncfusion.Pdf.Graphics.PdfTextAlignment.Right:
                    return TextAlignment.End;
                case Syncfusion.Pdf.Graphics.PdfTextAlignment.Center:
                    return TextAlignment.Center;
            }
        }

        private void TextInputView_Focused(object? sender, FocusEventArgs e)
        {
            // Tells the field that this widget's entry has gained focus.
            Widget.Field.OnFocusChanged(true);
        }

        private void TextInputView_Unfocused(object? sender, FocusEventArgs e)
        {
            // The field's Text is committed only here, on losing focus; while typing, the entry
            // only updates the field's IntermediateText.
            if (textInputView != null && Widget.Field is TextFormField textField)
                textField.Text = textInputView.Text;

            Widget.Field.OnFocusChanged(false);
        }

        /// <summary>
        /// Releases all the resource used by <see cref="TextBoxWidgetView"/>
        /// </summary>
        internal void Dispose()
        {
            // The focus handlers are detached first, so disposal cannot trigger a write-back to
            // the field.
            if (textInputView != null)
            {
                textInputView.Unfocused -= TextInputView_Unfocused;
                textInputView.Focused -= TextInputView_Focused;
            }

            if (Widget != null)
            {
                Widget.PropertyChanged -= Widget_PropertyChanged;
            }

            if (layout != null)
            {
                layout = null;
            }

            base.Dispose();
            // Child entries of either type are removed and disposed, which detaches their
            // TextChanged handlers and drops their field references.
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] is TextInputView textInput)
                {
                    Children.Remove(textInput);
                    textInput.Dispose();
                }
            }

            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] is UISingleLineTextInputView textInput)
                {
                    Children.Remove(textInput);
                    textInput.Dispose();
                }
            }

            // With the reference cleared, a later size allocation would go through Initialize and
            // build a new entry.
            textInputView = null;
            Children.Clear();
            Clear();
            // Disconnects the platform handler after all children are cleared.
            Handler?.DisconnectHandler();
        }
        #endregion
    }
}
