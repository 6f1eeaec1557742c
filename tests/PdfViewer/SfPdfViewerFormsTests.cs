using Microsoft.Maui.ApplicationModel;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Tests
{
    /// <summary>SfPdfViewer's form fields, form data, signatures and links on the form PDF of the example, shown at 800 x 600 on a UI thread of each test's own.</summary>
    public class SfPdfViewerFormsTests
    {
        #region Fields

        /// <summary>The viewer of the running test, with the form PDF loaded.</summary>
        private SfPdfViewer viewer = null!;

        #endregion

        #region Jobs

        /// <summary>Each field shows as the widget view of its kind, with the read-only, hidden and required states and the widget's look from the PDF.</summary>
        [Fact]
        public void FormFields_ShowAsTheirWidgetViews() => this.OnUiThread(() =>
        {
            Dictionary<string, string> views = WidgetViews(this.viewer).GroupBy(view => view.Widget.Field.Name).ToDictionary(group => group.Key, group => group.First().GetType().Name);
            TextFormField name = (TextFormField)this.Field("Name");

            Assert.Equal(new[] { "TextBoxWidgetView", "TextBoxWidgetView", "TextBoxWidgetView", "CheckboxWidgetView", "RadioButtonWidgetView", "ComboBoxWidgetView", "ListBoxWidgetView", "ButtonItemView", "SignatureWidgetView" }, this.viewer.FormFields.Select(field => views[field.Name]));
            Assert.Equal(3, WidgetViews(this.viewer).Count(view => view.Widget.Field.Name == "Size"));
            Assert.True(name.IsRequired && this.Field("Email").ReadOnly && !WidgetView(this.viewer, "Notes").IsVisible);
            Assert.Equal((2f, Colors.Blue, Color.FromRgb(255, 255, 204)), (name.Widgets[0].BorderWidth, name.Widgets[0].BorderColor, WidgetView(this.viewer, "Name").BackgroundColor));
            Assert.Equal(new[] { "India", "Japan", "USA" }, ((ComboBoxFormField)this.Field("Country")).Items);
            Assert.Equal("info@example.com", FindAll<Entry>(WidgetView(this.viewer, "Email")).Single().Text);
        });

        /// <summary>Typing into a text box and tapping the other fields change their values with focus and value events; a button goes to its destination.</summary>
        [Fact]
        public void TapsAndTyping_FillTheFields() => this.OnUiThread(() =>
        {
            List<string> events = new List<string>();
            this.viewer.FormFieldFocusChanged += (s, e) => events.Add($"{e.FormField.Name} focus {e.HasFocus}");
            this.viewer.FormFieldValueChanged += (s, e) => events.Add($"{e.FormField.Name} {e.OldValue} -> {e.NewValue}");
            Entry name = FindAll<Entry>(WidgetView(this.viewer, "Name")).Single();

            name.Focus();
            name.Text = "Ann";
            name.Unfocus();
            Tap(this.viewer, 1, new Point(50, 170));
            Tap(this.viewer, 1, new Point(50, 210));
            Tap(this.viewer, 1, new Point(140, 252));
            Tap(this.viewer, 1, new Point(140, 264 + 10));
            Tap(this.viewer, 1, new Point(80, 372));
            RunUntil(() => this.viewer.PageNumber == 2);

            Assert.Equal(new[] { "Name focus True", "Name  -> Ann", "Name focus False", "Agree False -> True", "Size M -> S", "Country Japan -> India" }, events);
            Assert.Equal(704, this.viewer.VerticalOffset ?? 0, 0);
        });

        /// <summary>In the multi-select list, a tap with Ctrl held adds an item and one with the right Shift held selects the range up to it.</summary>
        [Fact]
        public void ListBox_CtrlAndShiftTaps_AddAndExtendTheSelection() => this.OnUiThread(() =>
        {
            ListBoxFormField colors = (ListBoxFormField)this.Field("Colors");
            void TapWith(KeyboardKey key, double item)
            {
                this.viewer.GetListeners<IKeyboardListener>().ToList().ForEach(listener => listener.OnPreviewKeyDown(new KeyEventArgs(key)));
                Tap(this.viewer, 1, new Point(140, 280 + (item * FormConstants.DefaultItemHeight)));
                this.viewer.GetListeners<IKeyboardListener>().ToList().ForEach(listener => listener.OnKeyUp(new KeyEventArgs(key)));
            }

            Tap(this.viewer, 1, new Point(140, 280 + (2.2 * FormConstants.DefaultItemHeight)));
            TapWith(KeyboardKey.Ctrl, 0.2);
            Assert.Equal(new[] { "Blue", "Red" }, colors.SelectedItems);
            TapWith(KeyboardKey.Ctrl, 0.2);
            TapWith(KeyboardKey.RightShift, 0.2);
            Assert.Equal(new[] { "Red", "Green", "Blue" }, colors.SelectedItems);
        });

        /// <summary>Undo takes back a widget restyled from code and a field edit, which the view shows; redo does them again.</summary>
        [Fact]
        public void UndoRedo_RevertFieldEditsAndRestyles() => this.OnUiThread(() =>
        {
            Widget email = this.Field("Email").Widgets[0];
            Tap(this.viewer, 1, new Point(50, 170));
            email.BackgroundColor = Colors.LightGreen;
            Color restyled = WidgetView(this.viewer, "Email").BackgroundColor;

            this.viewer.UndoCommand.Execute(null);
            Color undone = WidgetView(this.viewer, "Email").BackgroundColor;
            this.viewer.UndoCommand.Execute(null);
            bool uncheckedAfterUndo = ((CheckboxFormField)this.Field("Agree")).IsChecked;
            this.viewer.RedoCommand.Execute(null);

            Assert.Equal((Colors.LightGreen, Colors.Transparent, false), (restyled, undone, uncheckedAfterUndo));
            Assert.True(((CheckboxFormField)this.Field("Agree")).IsChecked);
        });

        /// <summary>ClearFormData clears only the page asked for (all with 0); the values filled are in the document SaveDocument writes.</summary>
        [Fact]
        public void ClearFormDataAndSaveDocument_KeepWhatTheyShould() => this.OnUiThread(() =>
        {
            ((ComboBoxFormField)this.Field("Country")).SelectedItem = "USA";
            ((ListBoxFormField)this.Field("Colors")).SelectedItems.Add("Red");
            ((TextFormField)this.Field("Name")).Text = "Ann";
            this.viewer.ClearFormData(2);
            string kept = Values(this.viewer);
            MemoryStream saved = new MemoryStream();
            this.viewer.SaveDocument(saved);
            this.viewer.ClearFormData(1);
            string cleared = Values(this.viewer);

            LoadAndWait(this.viewer, saved.ToArray());

            Assert.Equal("Ann|info@example.com|hidden note|False|M|USA|Green,Red", kept);
            Assert.Equal("|||False|||", cleared);
            Assert.Equal(kept, Values(this.viewer));
        });

        /// <summary>A signature drawn in the dialog that AnnotationMode.Signature opens is placed once, centred where the page is tapped.</summary>
        [Fact]
        public void Signature_DrawnAndPlacedByATap() => this.OnUiThread(() =>
        {
            List<string> events = new List<string>();
            this.viewer.SignatureModalViewAppearing += (s, e) => events.Add("appearing");
            this.viewer.SignatureModalViewDisappearing += (s, e) => events.Add("disappearing");
            this.viewer.SignatureCreated += (s, e) => events.Add("created " + e.Signature.GetType().Name);

            this.viewer.AnnotationMode = AnnotationMode.Signature;
            Draw(this.viewer, new Point(10, 10), new Point(70, 40));
            FindAll<Button>(this.viewer).Single(button => button.AutomationId == "SignatureCreate").SendClicked();
            Tap(this.viewer, 1, new Point(300, 200));
            Tap(this.viewer, 1, new Point(300, 400));

            Assert.Equal(new[] { "appearing", "created InkAnnotation", "disappearing" }, events);
            InkAnnotation signature = Assert.IsType<InkAnnotation>(Assert.Single(this.viewer.Annotations));
            Assert.Equal(new PointF(300, 200), signature.BoundingBox.Center);
        });

        /// <summary>A document link goes to its page and point; a hyperlink raises HyperlinkClicked and opens the dialog, whose Open hands the address to the browser; the switches stop both.</summary>
        [Fact]
        public void Links_GoToTheirPageOrOpenTheHyperlink() => this.OnUiThread(() =>
        {
            List<string> clicked = new List<string>();
            this.viewer.HyperlinkClicked += (s, e) => clicked.Add(e.Uri);
            Assert.True(RunUntil(() => Links(this.viewer, 1).Count == 2));

            Tap(this.viewer, 1, new Point(310, 50));
            RunUntil(() => this.viewer.PageNumber == 2);
            double offset = this.viewer.VerticalOffset ?? 0;
            this.viewer.GoToPage(1);
            Tap(this.viewer, 1, new Point(310, 90));
            FindAll<Button>(this.viewer).Single(button => button.AutomationId.EndsWith("OpenButton")).SendClicked();
            this.viewer.EnableDocumentLinkNavigation = false;
            this.viewer.EnableHyperlinkNavigation = false;
            Tap(this.viewer, 1, new Point(310, 50));
            Tap(this.viewer, 1, new Point(310, 90));
            RunUntil(() => false, 300);

            Assert.Equal(904, offset, 0);
            Assert.Equal(new[] { HyperlinkUri }, clicked);
            Assert.Contains(HyperlinkUri, Browser.OpenedUris);
            Assert.Equal(1, this.viewer.PageNumber);
        });

        #endregion

        #region Rules

        /// <summary>Form data exported in each format imports back into the cleared fields.</summary>
        [Theory]
        [InlineData(DataFormat.XFdf)]
        [InlineData(DataFormat.Fdf)]
        [InlineData(DataFormat.Json)]
        [InlineData(DataFormat.Xml)]
        public void FormData_RoundTripsInEachFormat(DataFormat format) => this.OnUiThread(() =>
        {
            ((TextFormField)this.Field("Name")).Text = "Zoë (a \"quoted\" \\ name)";
            ((CheckboxFormField)this.Field("Agree")).IsChecked = true;
            ((RadioButtonFormField)this.Field("Size")).SelectedItem = "L";
            ((ListBoxFormField)this.Field("Colors")).SelectedItems.Clear();
            string filled = Values(this.viewer);
            MemoryStream data = new MemoryStream();

            this.viewer.ExportFormData(data, format);
            this.viewer.ClearFormData();
            this.viewer.ImportFormData(new MemoryStream(data.ToArray()), format);

            Assert.Equal(filled, Values(this.viewer));
        });

        /// <summary>Data naming no field, or giving a field a value it does not take, throws and changes nothing, unless the import goes on past errors.</summary>
        [Fact]
        public void ImportFormData_BadData_ThrowsUnlessToldToGoOn() => this.OnUiThread(() =>
        {
            byte[] data = "{ \"Nickname\": \"Al\", \"Agree\": \"Maybe\", \"Name\": \"Al\" }"u8.ToArray();

            Assert.Throws<InvalidDataException>(() => this.viewer.ImportFormData(new MemoryStream(data), DataFormat.Json));
            string afterError = Values(this.viewer);
            this.viewer.ImportFormData(new MemoryStream(data), DataFormat.Json, true);

            Assert.StartsWith("|", afterError);
            Assert.StartsWith("Al|info@example.com|hidden note|False|", Values(this.viewer));
        });

        /// <summary>After an import that fails, typing into a field still raises FormFieldValueChanged and records an undo step.</summary>
        [Fact]
        public void ImportFormData_AfterBadData_EditsStillRaiseTheEventAndUndo() => this.OnUiThread(() =>
        {
            List<string> changes = new List<string>();
            this.viewer.FormFieldValueChanged += (s, e) => changes.Add($"{e.FormField.Name} {e.OldValue} -> {e.NewValue}");
            Entry name = FindAll<Entry>(WidgetView(this.viewer, "Name")).Single();
            Assert.Throws<InvalidDataException>(() => this.viewer.ImportFormData(new MemoryStream("{ \"Nickname\": \"Al\" }"u8.ToArray()), DataFormat.Json));

            name.Focus();
            name.Text = "Ann";
            name.Unfocus();
            this.viewer.UndoCommand.Execute(null);

            Assert.Equal(new[] { "Name  -> Ann", "Name Ann -> " }, changes);
            Assert.Equal(string.Empty, ((TextFormField)this.Field("Name")).Text);
        });

        /// <summary>Taps on a read-only or hidden field change nothing.</summary>
        [Fact]
        public void ReadOnlyAndHiddenFields_TakeNoTaps() => this.OnUiThread(() =>
        {
            CheckboxFormField agree = (CheckboxFormField)this.Field("Agree");
            RadioButtonFormField size = (RadioButtonFormField)this.Field("Size");
            agree.ReadOnly = true;
            size.IsHidden = true;

            Tap(this.viewer, 1, new Point(50, 170));
            Tap(this.viewer, 1, new Point(50, 210));

            Assert.Equal((false, "M"), (agree.IsChecked, size.SelectedItem));
        });

        /// <summary>A typed signature made for a signature field is that field's signature, fitted into its widget.</summary>
        [Fact]
        public void SignatureField_TypedSignatureFitsTheWidget() => this.OnUiThread(() =>
        {
            Tap(this.viewer, 1, new Point(140, 430));
            FindAll<Entry>(this.viewer).Single(entry => entry.AutomationId == "SignatureText").Text = "Ann Lee";
            FindAll<Button>(this.viewer).Single(button => button.AutomationId == "SignatureCreate").SendClicked();

            StampAnnotation signature = Assert.IsType<StampAnnotation>(((SignatureFormField)this.Field("Sign")).Signature);
            RectF widget = this.Field("Sign").Widgets[0].Bounds;
            Assert.Contains(signature, this.viewer.Annotations);
            Assert.True(widget.Contains(signature.BoundingBox.Center) && signature.BoundingBox.Width <= widget.Width + 0.01 && signature.BoundingBox.Height <= widget.Height + 0.01);
        });

        /// <summary>A handler that cancels the signature dialog gets no dialog, and the viewer is back in no annotation mode: taps fill fields again.</summary>
        [Fact]
        public void SignatureDialog_CancelledByTheHandler_LeavesNoMode() => this.OnUiThread(() =>
        {
            this.viewer.SignatureModalViewAppearing += (s, e) => e.Cancel = true;

            this.viewer.AnnotationMode = AnnotationMode.Signature;
            Tap(this.viewer, 1, new Point(50, 170));

            Assert.Empty(FindAll<SignaturePadView>(this.viewer));
            Assert.Equal(AnnotationMode.None, this.viewer.AnnotationMode);
            Assert.True(((CheckboxFormField)this.Field("Agree")).IsChecked);
        });

        /// <summary>A link's view lies over its bounds and keeps its target: the page (from 1) and the point from the page's top left, or the address.</summary>
        [Fact]
        public void LinkViews_KeepTheirTargets() => this.OnUiThread(() =>
        {
            List<LinkView> links = Links(this.viewer, 1);

            Assert.Equal(new[] { (new Rect(260, 40, 100, 20), 2, (Point?)new Point(0, 300), (string?)null), (new Rect(260, 80, 100, 20), 0, null, HyperlinkUri) }, links.Select(link => (link.Frame, link.DestinationPageNumber, link.Destination, link.Uri)));
        });

        #endregion

        #region Methods

        /// <summary>Gets the values of the fields that hold one, joined by bars (a list box's items by commas).</summary>
        private static string Values(SfPdfViewer viewer)
        {
            return string.Join("|", viewer.FormFields.Where(field => field is not ButtonFormField and not SignatureFormField).Select(field => field switch
            {
                TextFormField text => text.Text,
                CheckboxFormField box => box.IsChecked ? "True" : "False",
                RadioButtonFormField radio => radio.SelectedItem,
                ComboBoxFormField combo => combo.SelectedItem,
                ListBoxFormField list => string.Join(",", list.SelectedItems),
                _ => null,
            }));
        }

        /// <summary>Gets a form field by name.</summary>
        private FormField Field(string name)
        {
            return this.viewer.FormFields.Single(field => field.Name == name);
        }

        /// <summary>Runs a test on a thread of its own, as an app's UI thread, with a viewer shown and the form PDF loaded; rethrows what the test threw.</summary>
        private void OnUiThread(Action test)
        {
            Host.OnUiThread(() =>
            {
                this.viewer = new SfPdfViewer();
                Host.Show(this.viewer, 800, 600);
                LoadAndWait(this.viewer, MakePdf().ToArray());
                test();
            });
        }

        #endregion
    }
}
