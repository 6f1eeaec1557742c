namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The signature overlay: a pad to draw a signature or a box to type one (for a signature field, or to place with a tap), and the list of the signatures made before.</summary>
    internal class SignatureViewOverlay : SemiTransparentBackgroundView
    {
        #region Fields

        /// <summary>The signatures made (drawn ink or typed stamps), newest last.</summary>
        private readonly List<Annotation> signatures = new List<Annotation>();

        /// <summary>The pad.</summary>
        private SignaturePadView? pad;

        /// <summary>The box a signature is typed into, used when nothing is drawn on the pad.</summary>
        private Entry? typedSignature;

        /// <summary>The field to sign, if any.</summary>
        private SignatureFormField? fieldToSign;

        /// <summary>The left margin of the signature list.</summary>
        private double listMargin;

        #endregion

        #region Events

        /// <summary>Occurs when the overlay should close.</summary>
        internal event EventHandler? CloseRequested;

        /// <summary>Occurs when a signature is made or picked from the list.</summary>
        internal event EventHandler<SignatureCreationCompletedEventArgs>? SignatureCreated;

        /// <summary>Occurs before the pad appears; a handler can cancel it to show its own view.</summary>
        internal event EventHandler<FormFieldModalViewAppearingEventArgs>? IntegratedSignatureViewAppearning;

        #endregion

        #region Methods

        /// <summary>Sets the field that the next signature signs.</summary>
        internal void SetSignatureFieldToSign(SignatureFormField? field)
        {
            this.fieldToSign = field;
        }

        /// <summary>Shows an empty pad unless a handler of <see cref="IntegratedSignatureViewAppearning"/> cancels it; returns true when cancelled.</summary>
        internal bool ShowSignaturePad()
        {
            // The field may be null when the signature is to be placed with a tap.
            FormFieldModalViewAppearingEventArgs args = new FormFieldModalViewAppearingEventArgs(this.fieldToSign);
            this.IntegratedSignatureViewAppearning?.Invoke(this, args);
            // On cancel nothing is built and the overlay is left as it was, so the handler can
            // show its own view.
            if (args.Cancel)
            {
                return true;
            }

            // A new pad and text box are built on every show, so strokes and text from an earlier
            // show are dropped.
            this.pad = new SignaturePadView { HeightRequest = 200, WidthRequest = 400 };
            this.typedSignature = new Entry { Placeholder = SfPdfViewerResources.GetLocalizedString("TypeSignaturePlaceHolder"), AutomationId = "SignatureText" };
            Button clear = new Button { Text = SfPdfViewerResources.GetLocalizedString("Clear"), AutomationId = "SignatureClear" };
            clear.Clicked += (sender, e) => this.pad?.ClearStrokes();
            Button create = new Button { Text = SfPdfViewerResources.GetLocalizedString("Create"), AutomationId = "SignatureCreate" };
            create.Clicked += this.Create_Clicked;
            Button close = new Button { Text = SfPdfViewerResources.GetLocalizedString("Close"), AutomationId = "SignatureClose" };
            close.Clicked += (sender, e) => this.CloseRequested?.Invoke(this, EventArgs.Empty);
            this.Content = new VerticalStackLayout { this.pad, this.typedSignature, new HorizontalStackLayout { close, clear, create } };
            this.IsVisible = true;
            return false;
        }

        /// <summary>Shows the signatures made before; a tapped one is picked to place with a tap.</summary>
        internal void ShowSignatureListDialog()
        {
            // The margin must be set before this call, because it is read only when the list is
            // built.
            VerticalStackLayout list = new VerticalStackLayout { Margin = new Thickness(this.listMargin, 0, 0, 0), BackgroundColor = Colors.White, HorizontalOptions = LayoutOptions.Start };
            for (int i = 0; i < this.signatures.Count; i++)
            {
                Annotation signature = this.signatures[i];
                // Signatures are numbered from 1 in creation order. The lambda captures the
                // annotation itself, not i.
                Button button = new Button { Text = SfPdfViewerResources.GetLocalizedString("Signature") + " " + (i + 1) };
                button.Clicked += (sender, e) => this.OnSignatureCreated(signature);
                list.Add(button);
            }

            Button create = new Button { Text = SfPdfViewerResources.GetLocalizedString("CreateSignature") };
            // The pad replaces the list. If a handler cancels the pad, the list stays shown.
            create.Clicked += (sender, e) => this.ShowSignaturePad();
            list.Add(create);
            this.Content = list;
            this.IsVisible = true;
        }

        /// <summary>Sets the left margin of the signature list.</summary>
        internal void SetSignatureListDialogMargin(double margin)
        {
            this.listMargin = margin;
        }

        /// <summary>Hides the overlay and takes it off the viewer, which adds it again to show it.</summary>
        internal void Hide()
        {
            this.IsVisible = false;
            // Cleared so that a later signature is not applied to this field.
            this.fieldToSign = null;
            (this.Parent as Syncfusion.Maui.Core.SfView)?.Children.Remove(this);
        }

        /// <summary>Lets go of what the overlay holds.</summary>
        internal void DisposeItem()
        {
            this.signatures.Clear();
            this.pad = null;
            this.typedSignature = null;
            this.Content = null;
        }

        /// <summary>Makes a signature of the pad's strokes (ink) or, when nothing is drawn, of the typed text (a stamp): fitted into the field to sign, or kept to place with a tap.</summary>
        private void Create_Clicked(object? sender, EventArgs e)
        {
            Color color = this.pad?.StrokeColor ?? Colors.Black;
            // Drawn strokes take precedence over typed text. Strokes are copied so a later Clear
            // on the pad leaves this ink unchanged. Page 0 here means not yet placed.
            Annotation? signature = this.pad?.Strokes.Count > 0 ? new InkAnnotation(this.pad.Strokes.Select(stroke => stroke.ToList()).ToList(), 0) { IsSignature = true, Color = color, BorderWidth = 2 }
                : !string.IsNullOrEmpty(this.typedSignature?.Text) ? new StampAnnotation(Point.Zero, this.typedSignature.Text, string.Empty, color) : null;
            // With nothing drawn or typed, the overlay stays open.
            if (signature == null)
            {
                return;
            }

            // A field with no widgets is treated like a free signature, kept in the list and
            // placed with a tap.
            if (this.fieldToSign != null && this.fieldToSign.Widgets.Count > 0)
            {
                this.Sign(this.fieldToSign, signature);
                this.CloseRequested?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Only free signatures are kept for the list; field signatures are not.
            this.signatures.Add(signature);
            this.OnSignatureCreated(signature);
        }

        /// <summary>Signs a field with a copy of a signature fitted into its first widget: ink scaled into it, a typed stamp measured where it goes and then fitted.</summary>
        private void Sign(SignatureFormField field, Annotation signature)
        {
            Widget widget = field.Widgets[0];
            Annotation fieldSignature;
            if (signature is InkAnnotation ink)
            {
                RectF from = ink.BoundingBox;
                // One scale for both axes keeps the aspect ratio, and the floor of 1 avoids
                // dividing by zero for a dot or a straight line. For example, 200x50 ink in a
                // 100x40 widget gives min(0.5, 0.8) = 0.5, so the ink becomes 100x25, anchored at
                // the widget's top-left.
                float scale = Math.Min(widget.Bounds.Width / Math.Max(from.Width, 1), widget.Bounds.Height / Math.Max(from.Height, 1));
                // Even indices are x and odd indices are y, so each axis is shifted to the ink's
                // origin, scaled, then moved to the widget.
                List<List<float>> fitted = ink.PointsCollection.Select(stroke => stroke.Select((value, index) => index % 2 == 0
                    ? widget.Bounds.X + ((value - from.X) * scale)
                    : widget.Bounds.Y + ((value - from.Y) * scale)).ToList()).ToList();
                // PageIndex is 0-based, while the annotation takes a 1-based page number.
                fieldSignature = new InkAnnotation(fitted, widget.PageIndex + 1) { IsSignature = true, IsFormFieldSignature = true, Color = ink.Color, BorderWidth = 2 };
            }
            else
            {
                // The stamp text is read again from the text box and placed at the widget centre,
                // then fitted once it is measured.
                fieldSignature = new StampAnnotation(widget.PageIndex + 1, new Point(widget.Bounds.Center.X, widget.Bounds.Center.Y), this.typedSignature!.Text, string.Empty, this.pad?.StrokeColor ?? Colors.Black) { IsFormFieldSignature = true };
            }

            field.AssociatedSignature = fieldSignature;
            field.Signature = fieldSignature;
            // The stamp is measured only after it is attached to the field.
            RectF measured = fieldSignature.BoundingBox;
            if (fieldSignature is StampAnnotation stamp && measured.Width > 0 && measured.Height > 0)
            {
                // The stamp is fitted and centred in the widget. For example, a 120x30 stamp in a
                // 60x40 widget scales by 0.5 to 60x15 and starts at (centre.X - 30, centre.Y -
                // 7.5). A zero-size measure leaves the bounds unset.
                float scale = Math.Min(widget.Bounds.Width / measured.Width, widget.Bounds.Height / measured.Height);
                stamp.SignatureBounds = new RectF(widget.Bounds.Center.X - (measured.Width * scale / 2), widget.Bounds.Center.Y - (measured.Height * scale / 2), measured.Width * scale, measured.Height * scale);
            }

            // False marks a field signature; a signature picked to place with a tap is raised with
            // true.
            this.SignatureCreated?.Invoke(this, new SignatureCreationCompletedEventArgs(fieldSignature, false));
        }

        /// <summary>Picks the signature to place with the next tap and closes the overlay.</summary>
        private void OnSignatureCreated(Annotation signature)
        {
            // Set before the event is raised, so handlers already see the signature to place.
            SignatureHelper.CurrentSignatureItem = signature;
            this.SignatureCreated?.Invoke(this, new SignatureCreationCompletedEventArgs(signature, true));
            this.CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
