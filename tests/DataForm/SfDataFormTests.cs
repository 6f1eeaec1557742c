/*
 * Drives SfDataForm end to end. Each test builds a form over a sample object through Show, lets
 * Host lay it out at a fixed size, then acts on the editors by focus, text, taps and keys. It then
 * checks what reaches the object, the items, the layout and the drawn text. Show, Tap and Key end
 * by running Host so queued layout and focus work settles before assertions read state. No state
 * is shared between tests, and the two private classes at the end supply nullable and
 * DateOnly/TimeOnly properties.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.DataForm;
using Syncfusion.Maui.Inputs;
using static Example.DataFormSample;

namespace Tests;

/// <summary>The jobs of SfDataForm, through the control as a host app uses it; edits go through the editors' stand-ins as a user's would.</summary>
public class SfDataFormTests
{
    /// <summary>
    /// Setup runs after DataObject is set but before Host.Show, so settings such as
    /// AutoGenerateItems, Items, RegisterEditor, CommitMode or handlers of GenerateDataFormItem are
    /// in place before the first layout. Width is always 400; height defaults to 600, and the
    /// scrolling tests pass 150 so later rows fall out of view.
    /// </summary>
    private static SfDataForm Show(object dataObject, Action<SfDataForm>? setup = null, double height = 600)
    {
        var form = new SfDataForm { DataObject = dataObject };
        setup?.Invoke(form);
        Host.Show(form, 400, height);
        return form;
    }

    /// <summary>
    /// Single throws unless the form has exactly one ScrollViewExt child, and the cast throws if
    /// its content is not a DataFormLayout. Its Children hold only the item views currently placed,
    /// which the scroll and collapse tests use to tell whether an item is shown.
    /// </summary>
    private static DataFormLayout Layout(SfDataForm form) => (DataFormLayout)form.Children.OfType<ScrollViewExt>().Single().Content!;

    /// <summary>
    /// Focus comes first so the text changes while the editor is focused, as a user's typing would;
    /// under the default commit mode the value then waits for the focus to leave (see
    /// EditsReachTheObjectWhenTheCommitModeSays).
    /// </summary>
    private static void Type(InputView entry, string text)
    {
        entry.Focus();
        entry.Text = text;
    }

    private static void Tap(View view)
    {
        SendTap(view);
        Host.Run();
    }

    /// <summary>
    /// The handled flag is taken from the key dispatch itself, before Host.Run; tests read false as
    /// the key being left to pass on, as with Tab on the last editor or Enter in a multiline
    /// editor.
    /// </summary>
    private static bool Key(View view, KeyboardKey key, bool shift = false)
    {
        bool handled = SendKey(view, key, shift);
        Host.Run();
        return handled;
    }

    /// <summary>
    /// Replays the view's drawing into a recording canvas sized to the view, finds the first
    /// DrawString call with exactly this text and fails the test if there is none. Example: calls
    /// set_FontColor(Red), DrawString("a"), set_FontColor(Blue), DrawString("b") give Blue for "b".
    /// </summary>
    private static (string Text, Color? Color) DrawnText(View view, string text)
    {
        var (canvas, recorder) = RecordingCanvas.Create();
        ((SfView)view).Draw(canvas, new RectF(0, 0, (float)view.Width, (float)view.Height));
        int index = recorder.Calls.FindIndex(call => call.Name == "DrawString" && (string?)call.Args[0] == text);
        Assert.True(index >= 0, $"'{text}' is not drawn");
        // Take(index) limits the search to calls before the string, so the colour is the last
        // FontColor set ahead of it and colours set for later text do not count; the as-cast
        // yields null when that argument is not a Color.
        var color = recorder.Calls.Take(index).LastOrDefault(call => call.Name == "set_FontColor").Args?[0] as Color;
        return (text, color);
    }

    [Fact]
    public void GeneratesOneItemPerPropertyWithTheEditorThatFitsIt()
    {
        var form = Show(new Account());
        // One item per property of Account, in this order; the following asserts read the defaults
        // of Account through the editors, such as Age 30, Plan Plus and Subscribe false.
        Assert.Equal(new[] { "Id", "Password", "Age", "Subscribe", "Plan", "Name", "Note", "BirthDate", "StartTime" }, form.Items.Cast<DataFormItem>().Select(item => item.FieldName));
        Assert.True(Editor<Entry>(form, "Password").IsPassword);
        Assert.Equal("6 to 20 characters", Editor<Entry>(form, "Password").Placeholder);
        Assert.Equal(30, Editor<SfNumericEntry>(form, "Age").Value);
        Assert.False(Editor<SfNumericEntry>(form, "Id").IsEditable);
        Assert.False(Editor<SfCheckBox>(form, "Subscribe").IsChecked);
        SfComboBox plan = Editor<SfComboBox>(form, "Plan");
        Assert.Equal(new object[] { Plan.Basic, Plan.Plus, Plan.Pro }, plan.ItemsSource!.Cast<object>());
        Assert.Equal(Plan.Plus, plan.SelectedItem);
        Assert.Equal("Age", form.GetDataFormItem("Age").LabelView!.Text);
        // In the single default column each item sits 56 below the previous one: nine items give
        // 0, 56, ..., 448. The later tests rely on 56 being the height of a row that shows no
        // message.
        Assert.Equal(new[] { 0d, 56, 112, 168, 224, 280, 336, 392, 448 }, form.Items.Select(item => ItemView(form, ((DataFormItem)item).FieldName).Y));
    }

    [Fact]
    public void HandMadeItemsEditTheirPropertiesWhenItemsAreNotGenerated()
    {
        var form = Show(new Account(), form =>
        {
            // With generation off, only the two items given here appear, and LabelText replaces
            // the property name as the label.
            form.AutoGenerateItems = false;
            form.Items = new ObservableCollection<DataFormViewItem> { new DataFormNumericItem { FieldName = "Age", LabelText = "Years" }, new DataFormCheckBoxItem { FieldName = "Subscribe" } };
        });
        Assert.Equal(new[] { "Years", "Subscribe" }, form.Items.Cast<DataFormItem>().Select(item => item.LabelView!.Text));
        Assert.Equal(30, Editor<SfNumericEntry>(form, "Age").Value);

        // Adding to the live Items collection after the form is shown adds an editor; after
        // Host.Run it is placed third, at 2 × 56 = 112.
        form.Items.Add(new DataFormComboBoxItem { FieldName = "Plan" });
        Host.Run();
        Assert.Equal(Plan.Plus, Editor<SfComboBox>(form, "Plan").SelectedItem);
        Assert.Equal(112, ItemView(form, "Plan").Y);

        // A numeric item bound to the string Name shows a null value.
        form.Items.Add(new DataFormNumericItem { FieldName = "Name" });
        Host.Run();
        Assert.Null(Editor<SfNumericEntry>(form, "Name").Value);
    }

    [Fact]
    public void EditsReachTheObjectWhenTheCommitModeSays()
    {
        var account = new Account();
        var form = Show(account);
        Entry password = Editor<Entry>(form, "Password");
        // Under the default commit mode the typed text stays in the editor until Unfocus writes
        // it.
        Type(password, "secret1");
        Assert.Equal(string.Empty, account.Password);
        password.Unfocus();
        Assert.Equal("secret1", account.Password);

        // PropertyChanged writes each change at once, with no Unfocus.
        form.CommitMode = DataFormCommitMode.PropertyChanged;
        Editor<SfNumericEntry>(form, "Age").Type("45");
        Assert.Equal(45, account.Age);

        // Under Manual neither the tap nor the selection reaches the object; only Commit writes,
        // as the next test shows.
        form.CommitMode = DataFormCommitMode.Manual;
        Tap(Editor<SfCheckBox>(form, "Subscribe"));
        Editor<SfComboBox>(form, "Plan").SelectedItem = Plan.Pro;
        Assert.Equal((false, Plan.Plus), (account.Subscribe, account.Plan));
    }

    [Fact]
    public void ConverterShowsTheValueInTheEditorAndConvertsItBack()
    {
        var account = new Account();
        var form = Show(account, form =>
        {
            form.AutoGenerateItems = false;
            // The assertions show the converter's effect: Age 30 is shown as 360, and 480 typed in
            // the editor goes back as 40.
            form.Items = new ObservableCollection<DataFormViewItem> { new DataFormNumericItem { FieldName = "Age", Converter = new MonthsConverter() } };
        });
        SfNumericEntry age = Editor<SfNumericEntry>(form, "Age");
        Assert.Equal(360, age.Value);
        age.Focus();
        age.Type("480");
        age.Unfocus();
        Assert.Equal(40, account.Age);
    }

    [Fact]
    public void ValidationModeDecidesWhenAnEditIsValidatedAndTheMessageShowsUnderTheEditor()
    {
        var form = Show(new Account());
        Entry password = Editor<Entry>(form, "Password");
        DataFormItem item = form.GetDataFormItem("Password");
        // Short text stays valid while the editor is focused; under the default validation mode
        // only Unfocus checks it.
        Type(password, "abc");
        Assert.True(item.IsValid);
        password.Unfocus();
        // Host.Run lets the layout take in the error, after which the row is taller than 56 and
        // the message is drawn in the error colour.
        Host.Run();
        Assert.False(item.IsValid);
        Assert.Contains("minimum length of 6", item.ErrorMessage);
        View view = ItemView(form, "Password");
        Assert.True(view.Height > 56);
        Assert.Equal(form.ErrorLabelTextStyle.TextColor, DrawnText(view, item.ErrorMessage!).Color);

        form.ValidationMode = DataFormValidationMode.PropertyChanged;
        password.Text = "secret1";
        Assert.True(item.IsValid);

        // Under Manual validation neither typing nor Unfocus checks the edit, so the one-letter
        // password leaves the item valid.
        form.ValidationMode = DataFormValidationMode.Manual;
        Type(password, "x");
        password.Unfocus();
        Assert.True(item.IsValid);
    }

    [Fact]
    public void ValidateChecksTheFormOrTheNamedPropertiesAndRaisesItsEvents()
    {
        var form = Show(new Account());
        IDictionary<string, string>? errors = null;
        var validated = new List<string>();
        form.ValidateForm += (sender, e) => errors = e.ErrorMessage;
        form.ValidateProperty += (sender, e) =>
        {
            validated.Add(e.PropertyName);
            e.ValidMessage = e.PropertyName == "Age" ? "Looks right" : string.Empty;
        };

        // Validate with names checks only Age, so the handler sees only Age and errors stays null;
        // the ValidMessage set in the handler reaches the item.
        Assert.True(form.Validate(new List<string> { "Age" }));
        Assert.Equal(new[] { "Age" }, validated);
        Assert.Null(errors);
        Assert.Equal("Looks right", form.GetDataFormItem("Age").ValidMessage);

        // Checking the whole form fails on Password alone, the only key, because the empty
        // password breaks its required rule.
        Assert.False(form.Validate());
        Assert.Equal(new[] { "Password" }, errors!.Keys);
        Assert.Contains("required", errors["Password"]);

        // This second handler runs after the first and marks every property valid, so Validate
        // passes and the errors it reports are empty.
        form.ValidateProperty += (sender, e) => e.IsValid = true;
        Assert.True(form.Validate());
        Assert.Empty(errors);
    }

    [Fact]
    public void CommitValidatesAndWritesEveryEditorBack()
    {
        var account = new Account();
        // Manual commit is set in setup, so no edit below reaches the account until Commit.
        var form = Show(account, form => form.CommitMode = DataFormCommitMode.Manual);
        bool validated = false;
        form.ValidateForm += (sender, e) => validated = true;
        Type(Editor<Entry>(form, "Password"), "secret1");
        Editor<SfNumericEntry>(form, "Age").Type("40");
        Editor<SfComboBox>(form, "Plan").SelectedItem = Plan.Pro;
        Tap(Editor<SfCheckBox>(form, "Subscribe"));
        // Even Unfocus writes nothing under Manual; the tuple shows all four values still at their
        // defaults.
        Editor<Entry>(form, "Password").Unfocus();
        Assert.Equal((string.Empty, 30, Plan.Plus, false), (account.Password, account.Age, account.Plan, account.Subscribe));

        // Commit raises ValidateForm and writes the value of every editor, including the combo box
        // and checkbox.
        form.Commit();
        Assert.True(validated);
        Assert.Equal(("secret1", 40, Plan.Pro, true), (account.Password, account.Age, account.Plan, account.Subscribe));
    }

    [Fact]
    public void EditorsShowChangesOfTheObjectThatItTellsOfOrThatUpdateEditorNames()
    {
        var account = new Account();
        var form = Show(account);
        // These three changes of Account show in the editors with no further call.
        account.Age = 50;
        account.Plan = Plan.Pro;
        account.Subscribe = true;
        Assert.Equal(50, Editor<SfNumericEntry>(form, "Age").Value);
        Assert.Equal(Plan.Pro, Editor<SfComboBox>(form, "Plan").SelectedItem);
        Assert.True(Editor<SfCheckBox>(form, "Subscribe").IsChecked);

        var note = new Note { Stars = 1 };
        var noteForm = Show(note);
        // This change of Stars does not show by itself; the editor keeps 1 until
        // UpdateEditor("Stars") reloads it.
        note.Stars = 4;
        Assert.Equal(1, Editor<SfNumericEntry>(noteForm, "Stars").Value);
        noteForm.UpdateEditor("Stars");
        Assert.Equal(4, Editor<SfNumericEntry>(noteForm, "Stars").Value);
    }

    [Fact]
    public void RegisteredEditorsTakeThePlaceOfTheGeneratedOnes()
    {
        // Registering by type replaces the editor of every property of type Plan, here the combo
        // box, with an autocomplete that keeps the selection Plus.
        var accountForm = Show(new Account(), form => form.RegisterEditor(typeof(Plan), DataFormEditorType.AutoComplete));
        Assert.Equal(Plan.Plus, Editor<SfAutocomplete>(accountForm, "Plan").SelectedItem);

        var note = new Note { Title = "Hello", Stars = 2 };
        var noteForm = Show(note, form =>
        {
            // Registering by name affects only that property; a custom editor object may be
            // registered the same way.
            form.RegisterEditor("Title", DataFormEditorType.AutoComplete);
            form.RegisterEditor("Stars", new StarsEditor(note));
        });
        Assert.Equal("Hello", Editor<SfAutocomplete>(noteForm, "Title").Text);
        Entry stars = Editor<Entry>(noteForm, "Stars");
        Assert.Equal("2", stars.Text);
        // Setting the text of the custom editor's Entry changes nothing on its own; Commit then
        // writes 5 back to the note.
        stars.Text = "5";
        noteForm.Commit();
        Assert.Equal(5, note.Stars);
    }

    [Fact]
    public void GenerateDataFormItemChangesOrDropsItems()
    {
        var form = Show(new Account(), form => form.GenerateDataFormItem += (sender, e) =>
        {
            if (e.DataFormItem!.FieldName == "Id")
            {
                // Setting DataFormItem to null drops the item, so nine generated items become
                // eight and Id cannot be found.
                e.DataFormItem = null;
            }
            else if (e.DataFormItem.FieldName == "Age")
            {
                e.DataFormItem.LabelText = "Age in years";
            }
        });
        Assert.Null(form.GetDataFormItem("Id"));
        Assert.Equal(8, form.Items.Count);
        Assert.Equal("Age in years", form.GetDataFormItem("Age").LabelView!.Text);
    }

    [Fact]
    public void FindsItemsAndGroupsByNameAndScrollsToAnItem()
    {
        // Only Plan gets the group More, every other item none; the height of 150 leaves Plan out
        // of view at first.
        var form = Show(new Account(), form => form.GenerateDataFormItem += (sender, e) => e.DataFormItem!.GroupName = e.DataFormItem.FieldName == "Plan" ? "More" : null, height: 150);
        Assert.Same(form.GetDataFormItem("Plan"), form.GetDataFormGroupItem("More").Items.Single());
        ScrollView scrollView = form.Children.OfType<ScrollViewExt>().Single();
        // Before scrolling, Plan's view is not among the layout's placed children.
        Assert.DoesNotContain(ItemView(form, "Plan"), Layout(form).Children);

        form.ScrollTo("Plan");
        Host.Run();
        View plan = ItemView(form, "Plan");
        Assert.Contains(plan, Layout(form).Children);
        // ScrollTo brings the item just into view at the bottom edge: scroll offset plus viewport
        // height equals the item's bottom, to three decimal places.
        Assert.Equal(scrollView.ScrollY + scrollView.Height, plan.Y + plan.Height, 3);

        // Id is the first item, so scrolling to it puts the offset back to 0, read here without
        // running Host.
        form.ScrollTo("Id");
        Assert.Equal(0, scrollView.ScrollY);
    }

    [Fact]
    public void GroupHeadersExpandAndCollapseOnTapHoverAndFollowTheTemplate()
    {
        // Subscribe and Plan go to Preferences and every other item to Login, so the form's items
        // are two groups.
        Action<SfDataForm> grouped = form => form.GenerateDataFormItem += (sender, e) => e.DataFormItem!.GroupName = e.DataFormItem.FieldName is "Subscribe" or "Plan" ? "Preferences" : "Login";
        var form = Show(new Account(), grouped);
        Assert.Equal(new[] { "Login", "Preferences" }, form.Items.Cast<DataFormGroupItem>().Select(group => group.Name));
        DataFormGroupItem preferences = form.GetDataFormGroupItem("Preferences");
        View header = Header(form, "Preferences");
        View plan = ItemView(form, "Plan");
        Assert.Equal("Preferences", DrawnText(header, "Preferences").Text);

        // A tap on the header collapses the group and removes Plan's view from the placed
        // children; a second tap expands it and places the view again.
        Tap(header);
        Assert.False(preferences.IsExpanded);
        Assert.DoesNotContain(plan, Layout(form).Children);
        Tap(header);
        Assert.True(preferences.IsExpanded);
        Assert.Contains(plan, Layout(form).Children);

        // Touch events go straight to the header's one ITouchListener: Hover sets the group's
        // hover background and Exited restores HeaderBackground.
        ITouchListener touch = header.GetListeners<ITouchListener>().Single();
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Hover, new Point(5, 5)));
        Assert.Same(preferences.HoverGroupHeaderBackground, header.Background);
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Exited, new Point(5, 5)));
        Assert.Same(preferences.HeaderBackground, header.Background);

        var templated = Show(new Account(), form =>
        {
            grouped(form);
            // With a template, the header holds the template's Label, bound to the group's Name.
            form.GroupHeaderTemplate = new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "Name");
                return label;
            });
        });
        Assert.Equal("Login", ((SfView)Header(templated, "Login")).Children.OfType<Label>().Single().Text);
    }

    [Fact]
    public void TabShiftTabAndEnterMoveTheFocusBetweenEditorsAndATapFocusesTheEditor()
    {
        var account = new Account();
        var form = Show(account);
        Entry password = Editor<Entry>(form, "Password");
        SfNumericEntry age = Editor<SfNumericEntry>(form, "Age");
        // A tap on the item view, not the editor itself, focuses that item's editor.
        Tap(ItemView(form, "Password"));
        Assert.True(password.IsFocused);
        password.Text = "secret1";

        // Tab is handled, moves the focus to Age, and the focus leaving Password writes it under
        // the default commit mode.
        Assert.True(Key(ItemView(form, "Password"), KeyboardKey.Tab));
        Assert.True(age.IsFocused);
        Assert.False(password.IsFocused);
        Assert.Equal("secret1", account.Password);

        // Shift+Tab moves the focus back; Enter in a single-line editor moves it forward like Tab.
        Key(ItemView(form, "Age"), KeyboardKey.Tab, shift: true);
        Assert.True(password.IsFocused);
        Key(ItemView(form, "Password"), KeyboardKey.Enter);
        Assert.True(age.IsFocused);
        // Tab on StartTime, the last item, is not handled.
        Assert.False(Key(ItemView(form, "StartTime"), KeyboardKey.Tab));
    }

    [Fact]
    public void TabScrollsTheNextEditorIntoView()
    {
        // With rows of 56, Subscribe spans 168 to 224 and lies below the 150-high viewport; Tab
        // from Age must scroll to offset 224 − 150 = 74 so its bottom meets the viewport's bottom.
        var form = Show(new Account(), height: 150);
        Key(ItemView(form, "Age"), KeyboardKey.Tab);
        ScrollView scrollView = form.Children.OfType<ScrollViewExt>().Single();
        View subscribe = ItemView(form, "Subscribe");
        Assert.True(Editor<SfCheckBox>(form, "Subscribe").IsFocused);
        Assert.Equal(scrollView.ScrollY + scrollView.Height, subscribe.Y + subscribe.Height, 3);
    }

    [Fact]
    public void TextStylesReachTheEditorsLabelsAndMessages()
    {
        var form = Show(new Account());
        // Changing the existing style object reaches the editors, and so does replacing the style
        // as a whole.
        form.EditorTextStyle.TextColor = Colors.Red;
        Assert.Equal(Colors.Red, Editor<Entry>(form, "Password").TextColor);
        Assert.Equal(Colors.Red, Editor<SfComboBox>(form, "Plan").TextColor);

        form.EditorTextStyle = new DataFormTextStyle { TextColor = Colors.Blue, FontSize = 20 };
        // Only FontSize and TextColor of the new style are checked.
        Assert.Equal(20, Editor<Entry>(form, "Password").FontSize);
        Assert.Equal(Colors.Blue, Editor<SfNumericEntry>(form, "Age").TextColor);

        form.LabelTextStyle = new DataFormTextStyle { FontSize = 18 };
        Assert.Equal(18, form.GetDataFormItem("Age").LabelView!.FontSize);

        form.ErrorLabelTextStyle = new DataFormTextStyle { TextColor = Colors.Orange };
        form.ValidMessageLabelTextStyle = new DataFormTextStyle { TextColor = Colors.Teal };
        // Every property gets the valid message "Fine", while Password still fails its required
        // rule, so one form shows both kinds of message.
        form.ValidateProperty += (sender, e) => e.ValidMessage = "Fine";
        form.Validate();
        Host.Run();
        Assert.Equal(Colors.Orange, DrawnText(ItemView(form, "Password"), form.GetDataFormItem("Password").ErrorMessage!).Color);
        Assert.Equal(Colors.Teal, DrawnText(ItemView(form, "Age"), "Fine").Color);
    }

    [Fact]
    public void LayoutFollowsTheColumnsTheLabelPositionAndWidthsAndTheLayoutType()
    {
        var form = Show(new Account());
        Entry password = Editor<Entry>(form, "Password");
        // With one column the editor starts at 160, 40% of the 400-wide item.
        Assert.Equal(160, password.X);
        form.ColumnCount = 2;
        Host.Run();
        Assert.Equal(ItemView(form, "Id").Y, ItemView(form, "Password").Y);
        // Two columns place items in pairs, Id with Password and Age with Subscribe; each item is
        // 200 wide, so Password starts at 200 and its editor at 80, again 40%.
        Assert.Equal(200, ItemView(form, "Password").X);
        Assert.Equal(ItemView(form, "Subscribe").Y, ItemView(form, "Age").Y);
        Assert.Equal(80, password.X);

        form.DefaultLayoutSettings.LabelPosition = DataFormLabelPosition.Top;
        Host.Run();
        // With the label on top the editor moves to X 12 and sits below the label's bottom.
        Assert.Equal(12, password.X);
        Assert.True(password.Y >= form.GetDataFormItem("Password").LabelView!.Bounds.Bottom);

        // A label to editor ratio of 1 to 3 gives the label 200 × 1/4 = 50.
        form.DefaultLayoutSettings = new DataFormDefaultLayoutSettings { LabelWidth = 1, EditorWidth = 3 };
        Host.Run();
        Assert.Equal(50, password.X);

        var textInputForm = Show(new Account(), form => form.LayoutType = DataFormLayoutType.TextInputLayout);
        var passwordLayout = (DataFormItemTextInputLayout)ItemView(textInputForm, "Password");
        Assert.Same(Editor<Entry>(textInputForm, "Password"), passwordLayout.Content);
        // The text input layout takes the label as Hint and the placeholder as HelperText,
        // outlined by default, and the Entry's own placeholder is cleared.
        Assert.Equal(("Password", "6 to 20 characters", ContainerType.Outlined), (passwordLayout.Hint, passwordLayout.HelperText, passwordLayout.ContainerType));
        Assert.Null(Editor<Entry>(textInputForm, "Password").Placeholder);
        // The form's TextInputLayoutSettings reach existing layouts without a rebuild.
        textInputForm.TextInputLayoutSettings.ContainerType = TextInputLayoutContainerType.Filled;
        Assert.Equal(ContainerType.Filled, passwordLayout.ContainerType);
    }

    [Fact]
    public void ReadOnlyFormLocksEveryEditor()
    {
        var account = new Account();
        var form = Show(account);
        // Read-only makes the Entry read-only and disables the combo box; typing into Age and
        // tapping Subscribe then change neither editor.
        form.IsReadOnly = true;
        Assert.True(Editor<Entry>(form, "Password").IsReadOnly);
        Assert.False(Editor<SfComboBox>(form, "Plan").IsEnabled);
        SfNumericEntry age = Editor<SfNumericEntry>(form, "Age");
        age.Type("99");
        Tap(Editor<SfCheckBox>(form, "Subscribe"));
        Assert.Equal((30d, false), (age.Value!.Value, Editor<SfCheckBox>(form, "Subscribe").IsChecked!.Value));

        form.IsReadOnly = false;
        Assert.True(Editor<SfNumericEntry>(form, "Age").IsEditable);
        // Clearing read-only makes Age editable again but leaves Id not editable.
        Assert.False(Editor<SfNumericEntry>(form, "Id").IsEditable);
    }

    [Fact]
    public void DropDownEditorsTakeTheirItemsFromTheProviderOrTheItem()
    {
        // The provider supplies Basic and Pro for Plan in place of the enum's three values.
        var form = Show(new Account(), form => form.ItemsSourceProvider = new PlanProvider());
        SfComboBox plan = Editor<SfComboBox>(form, "Plan");
        Assert.Equal(new object[] { Plan.Basic, Plan.Pro }, plan.ItemsSource!.Cast<object>());

        ((DataFormComboBoxItem)form.GetDataFormItem("Plan")).ItemsSource = new[] { Plan.Plus, Plan.Pro };
        Assert.Equal(new object[] { Plan.Plus, Plan.Pro }, plan.ItemsSource!.Cast<object>());
        Assert.Null(plan.SelectedItem);
    }

    [Fact]
    public void EditableComboBoxSelectsTheItemTypedAndLeavesTextThatNamesNoneUnwritten()
    {
        var account = new Account();
        var form = Show(account, form =>
        {
            form.AutoGenerateItems = false;
            // Only one item is given, an editable combo box bound to Plan.
            form.Items = new ObservableCollection<DataFormViewItem> { new DataFormComboBoxItem { FieldName = "Plan", IsEditable = true } };
        });
        SfComboBox plan = Editor<SfComboBox>(form, "Plan");
        // Typed text that names an item selects it, whatever its case, and is written at once;
        // text naming none, here Gold, is not written even when the focus leaves.
        plan.Text = "pro";
        Assert.Equal(Plan.Pro, account.Plan);
        plan.Text = "Gold";
        plan.Unfocus();
        Assert.Equal(Plan.Pro, account.Plan);
    }

    [Fact]
    public void TheFormAndItsEditorsTakeTheirStylesFromTheThemeDictionary()
    {
        var form = new SfDataForm { DataObject = new Account() };
        // The resources are set before Host.Show; their keys give the form's and the editors'
        // backgrounds.
        form.Resources["SfDataFormNormalBackground"] = Colors.Ivory;
        form.Resources["SfDataFormNormalEditorBackground"] = Colors.Beige;
        Host.Show(form);
        Assert.Equal(Colors.Ivory, form.BackgroundColor);
        Entry password = Editor<Entry>(form, "Password");
        Assert.Equal(Colors.Beige, password.BackgroundColor);
        // Each Entry gets exactly one visual state group whose single state is Disabled with two
        // setters.
        VisualState disabled = VisualStateManager.GetVisualStateGroups(password).Single().States.Single();
        Assert.Equal(("Disabled", 2), (disabled.Name, disabled.Setters.Count));
    }

    [Fact]
    public void TextMultilineDateAndTimeEditorsShowTheLoadedValuesAndWriteEditsBackPerCommitMode()
    {
        var account = new Account();
        var form = Show(account);
        Entry name = Editor<Entry>(form, "Name");
        Editor note = Editor<Editor>(form, "Note");
        DatePicker birthDate = Editor<DatePicker>(form, "BirthDate");
        TimePicker startTime = Editor<TimePicker>(form, "StartTime");
        // The name, its placeholder, the note, the birth date and the start time are the defaults
        // of Account.
        Assert.Equal(("Ann", "First and last name", "Met at the fair"), (name.Text, name.Placeholder, note.Text));
        Assert.Equal((new DateTime(1990, 5, 17), new TimeSpan(9, 0, 0)), (birthDate.Date, startTime.Time));

        Type(name, "Ann Lee");
        // Focusing another editor takes the focus from Name, which writes it; the new date waits
        // until the date picker itself loses the focus.
        birthDate.Focus();
        birthDate.Date = new DateTime(1991, 2, 3);
        Assert.Equal(("Ann Lee", new DateTime(1990, 5, 17)), (account.Name, account.BirthDate));
        birthDate.Unfocus();
        Assert.Equal(new DateTime(1991, 2, 3), account.BirthDate);

        form.CommitMode = DataFormCommitMode.PropertyChanged;
        Type(note, "Likes tea");
        // Enter in the multiline Note is not handled and the focus stays, so the editor can take a
        // new line.
        Assert.False(Key(ItemView(form, "Note"), KeyboardKey.Enter));
        Assert.True(note.IsFocused);
        note.Text += "\nand cake";
        startTime.Time = new TimeSpan(8, 30, 0);
        Assert.Equal(("Likes tea\nand cake", new TimeSpan(8, 30, 0)), (account.Note, account.StartTime));

        form.CommitMode = DataFormCommitMode.Manual;
        name.Text = "Bo";
        startTime.Time = new TimeSpan(7, 0, 0);
        Assert.Equal(("Ann Lee", new TimeSpan(8, 30, 0)), (account.Name, account.StartTime));
        // Under Manual both changes wait for Commit.
        form.Commit();
        Assert.Equal(("Bo", new TimeSpan(7, 0, 0)), (account.Name, account.StartTime));
    }

    [Fact]
    public void RequiredNameLeftEmptyShowsItsErrorAndAValidOneClearsIt()
    {
        var form = Show(new Account());
        Entry name = Editor<Entry>(form, "Name");
        DataFormItem item = form.GetDataFormItem("Name");
        // Emptying the required Name fails it on Unfocus with this message, drawn in the error
        // colour.
        Type(name, string.Empty);
        name.Unfocus();
        Host.Run();
        Assert.Equal((false, "The Name field is required."), (item.IsValid, item.ErrorMessage));
        Assert.Equal(form.ErrorLabelTextStyle.TextColor, DrawnText(ItemView(form, "Name"), item.ErrorMessage!).Color);

        Type(name, "Ann Lee");
        name.Unfocus();
        Host.Run();
        Assert.Equal((true, string.Empty), (item.IsValid, item.ErrorMessage));
        // Valid text clears the message and the row returns to its height of 56.
        Assert.Equal(56, ItemView(form, "Name").Height);
    }

    [Fact]
    public void RegisteredPickerTakesItsItemsFromTheProviderAndWritesThePickBack()
    {
        var account = new Account { Plan = Plan.Basic };
        var form = Show(account, form =>
        {
            // The picker is registered by name and fed by the provider, so it lists Basic and Pro
            // and selects the account's Basic.
            form.RegisterEditor("Plan", DataFormEditorType.Picker);
            form.ItemsSourceProvider = new PlanProvider();
        });
        Picker plan = Editor<Picker>(form, "Plan");
        Assert.Equal(new object[] { Plan.Basic, Plan.Pro }, plan.ItemsSource!.Cast<object>());
        Assert.Equal(Plan.Basic, plan.SelectedItem);
        plan.Focus();
        // The picked index 1 is Pro, written when the focus leaves under the default commit mode.
        plan.SelectedIndex = 1;
        plan.Unfocus();
        Assert.Equal(Plan.Pro, account.Plan);

        ((DataFormListItem)form.GetDataFormItem("Plan")!).ItemsSource = new[] { Plan.Plus, Plan.Pro };
        Assert.Equal(new object[] { Plan.Plus, Plan.Pro }, plan.ItemsSource!.Cast<object>());
        Assert.Equal(Plan.Pro, plan.SelectedItem);
    }

    [Fact]
    public void ReadOnlyFormLocksTheNewEditorsWhichTakeTheirKeyedStylesFromTheTheme()
    {
        var form = new SfDataForm { DataObject = new Account() };
        form.RegisterEditor("Plan", DataFormEditorType.Picker);
        form.Resources["SfDataFormNormalEditorBackground"] = Colors.Beige;
        form.Resources["SfDataFormDisabledEditorBackground"] = Colors.LightGray;
        Host.Show(form);
        // Read-only is set after showing; the text editors become read-only, and the pickers
        // refuse focus and take a style for their own type with the disabled background from the
        // resources.
        form.IsReadOnly = true;
        Assert.True(Editor<Entry>(form, "Name").IsReadOnly);
        Assert.True(Editor<Editor>(form, "Note").IsReadOnly);
        foreach (View picker in new View[] { Editor<DatePicker>(form, "BirthDate"), Editor<TimePicker>(form, "StartTime"), Editor<Picker>(form, "Plan") })
        {
            Assert.False(picker.Focus());
            Assert.Equal((picker.GetType(), Colors.LightGray), (picker.Style!.TargetType, picker.BackgroundColor));
        }

        form.IsReadOnly = false;
        // Clearing read-only enables the pickers again with the normal background.
        Assert.Equal((true, Colors.Beige), (Editor<DatePicker>(form, "BirthDate").IsEnabled, Editor<DatePicker>(form, "BirthDate").BackgroundColor));
    }

    [Fact]
    public void DateOnlyAndTimeOnlyPropertiesArePickedAndWrittenBackInTheirTypes()
    {
        var day = new Day();
        // PropertyChanged commit writes each pick at once.
        var form = Show(day, form => form.CommitMode = DataFormCommitMode.PropertyChanged);
        DatePicker date = Editor<DatePicker>(form, "Date");
        TimePicker time = Editor<TimePicker>(form, "Time");
        // DateOnly and TimeOnly values are shown as DateTime and TimeSpan, and the picks are
        // written back in the property's own types.
        Assert.Equal((new DateTime(2024, 1, 2), new TimeSpan(10, 15, 0)), (date.Date, time.Time));
        date.Date = new DateTime(2024, 3, 4);
        time.Time = new TimeSpan(18, 45, 0);
        Assert.Equal((new DateOnly(2024, 3, 4), new TimeOnly(18, 45)), (day.Date, day.Time));
    }

    [Fact]
    public void NullDatesAndTimesStayNullWhenTheFocusPassesThroughUntilOneIsPicked()
    {
        var booking = new Booking();
        var form = Show(booking);
        DatePicker arrival = Editor<DatePicker>(form, "Arrival");
        TimePicker checkIn = Editor<TimePicker>(form, "CheckIn");
        arrival.Focus();
        // Tab moves the focus from Arrival to CheckIn; neither editor is picked, so both nullable
        // values stay null.
        Key(ItemView(form, "Arrival"), KeyboardKey.Tab);
        Assert.True(checkIn.IsFocused);
        checkIn.Unfocus();
        Assert.Equal((null, null), (booking.Arrival, booking.CheckIn));

        checkIn.Focus();
        // Picking midnight writes TimeOnly.MinValue, so a pick of zero is told apart from no pick.
        checkIn.Time = TimeSpan.Zero;
        checkIn.Unfocus();
        Assert.Equal((null, TimeOnly.MinValue), (booking.Arrival, booking.CheckIn));

        booking.CheckIn = null;
        // After the value is set back to null, UpdateEditor reloads the editor so that focus
        // passing through again leaves it null.
        form.UpdateEditor("CheckIn");
        checkIn.Focus();
        checkIn.Unfocus();
        Assert.Null(booking.CheckIn);
    }

    /// <summary>
    /// Both properties are nullable with no initial value, so the form opens with nothing picked.
    /// </summary>
    private sealed class Booking
    {
        public DateTime? Arrival { get; set; }

        public TimeOnly? CheckIn { get; set; }
    }

    /// <summary>
    /// The initial values are the ones the DateOnly and TimeOnly test expects to see in the
    /// pickers.
    /// </summary>
    private sealed class Day
    {
        public DateOnly Date { get; set; } = new DateOnly(2024, 1, 2);

        public TimeOnly Time { get; set; } = new TimeOnly(10, 15);
    }
}
