namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The signature overlay: a pad to draw a signature (for a signature field, or to place with a tap), and the list of the signatures made before.</summary>
    internal class SignatureViewOverlay : SemiTransparentBackgroundView
    {
        #region Fields

        /// <summary>The signatures made, newest last.</summary>
        private readonly List<InkAnnotation> signatures = new List<InkAnnotation>();

        /// <summary>The pad.</summary>
        private SignaturePadView? pad;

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
            FormFieldModalViewAppearingEventArgs args = new FormFieldModalViewAppearingEventArgs(this.fieldToSign);
            this.IntegratedSignatureViewAppearning?.Invoke(this, args);
            if (args.Cancel)
            {
                return true;
            }

            this.pad = new SignaturePadView { HeightRequest = 200, WidthRequest = 400 };
            Button clear = new Button { Text = SfPdfViewerResources.GetLocalizedString("Clear"), AutomationId = "SignatureClear" };
            clear.Clicked += (sender, e) => this.pad?.ClearStrokes();
            Button create = new Button { Text = SfPdfViewerResources.GetLocalizedString("Create"), AutomationId = "SignatureCreate" };
            create.Clicked += this.Create_Clicked;
            Button close = new Button { Text = SfPdfViewerResources.GetLocalizedString("Close"), AutomationId = "SignatureClose" };
            close.Clicked += (sender, e) => this.CloseRequested?.Invoke(this, EventArgs.Empty);
            this.Content = new VerticalStackLayout { this.pad, new HorizontalStackLayout { close, clear, create } };
            this.IsVisible = true;
            return false;
        }

        /// <summary>Shows the signatures made before; a tapped one is picked to place with a tap.</summary>
        internal void ShowSignatureListDialog()
        {
            VerticalStackLayout list = new VerticalStackLayout { Margin = new Thickness(this.listMargin, 0, 0, 0), BackgroundColor = Colors.White, HorizontalOptions = LayoutOptions.Start };
            for (int i = 0; i < this.signatures.Count; i++)
            {
                InkAnnotation signature = this.signatures[i];
                Button button = new Button { Text = SfPdfViewerResources.GetLocalizedString("Signature") + " " + (i + 1) };
                button.Clicked += (sender, e) => this.OnSignatureCreated(signature);
                list.Add(button);
            }

            Button create = new Button { Text = SfPdfViewerResources.GetLocalizedString("CreateSignature") };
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

        /// <summary>Hides the overlay.</summary>
        internal void Hide()
        {
            this.IsVisible = false;
            this.fieldToSign = null;
        }

        /// <summary>Lets go of what the overlay holds.</summary>
        internal void DisposeItem()
        {
            this.signatures.Clear();
            this.pad = null;
            this.Content = null;
        }

        /// <summary>Makes an ink signature of the pad's strokes: fitted into the field to sign, or kept to place with a tap.</summary>
        private void Create_Clicked(object? sender, EventArgs e)
        {
            if (this.pad == null || this.pad.Strokes.Count == 0)
            {
                return;
            }

            List<List<float>> strokes = this.pad.Strokes.Select(stroke => stroke.ToList()).ToList();
            InkAnnotation signature = new InkAnnotation(strokes, 0) { IsSignature = true, Color = this.pad.StrokeColor, BorderWidth = 2 };
            if (this.fieldToSign != null && this.fieldToSign.Widgets.Count > 0)
            {
                Widget widget = this.fieldToSign.Widgets[0];
                RectF from = signature.BoundingBox;
                float scale = Math.Min(widget.Bounds.Width / Math.Max(from.Width, 1), widget.Bounds.Height / Math.Max(from.Height, 1));
                List<List<float>> fitted = strokes.Select(stroke => stroke.Select((value, index) => index % 2 == 0
                    ? widget.Bounds.X + ((value - from.X) * scale)
                    : widget.Bounds.Y + ((value - from.Y) * scale)).ToList()).ToList();
                InkAnnotation fieldSignature = new InkAnnotation(fitted, widget.PageIndex + 1) { IsSignature = true, IsFormFieldSignature = true, Color = signature.Color, BorderWidth = 2 };
                this.fieldToSign.AssociatedSignature = fieldSignature;
                this.fieldToSign.Signature = fieldSignature;
                this.SignatureCreated?.Invoke(this, new SignatureCreationCompletedEventArgs(fieldSignature, false));
                this.CloseRequested?.Invoke(this, EventArgs.Empty);
                return;
            }

            this.signatures.Add(signature);
            this.OnSignatureCreated(signature);
        }

        /// <summary>Picks the signature to place with the next tap and closes the overlay.</summary>
        private void OnSignatureCreated(InkAnnotation signature)
        {
            SignatureHelper.CurrentSignatureItem = signature;
            this.SignatureCreated?.Invoke(this, new SignatureCreationCompletedEventArgs(signature, true));
            this.Hide();
        }

        #endregion
    }
}
