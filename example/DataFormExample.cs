// The host part for SfDataForm: a form over a small account (a password, a number, a bool, a choice, a name, a
// multi-line note, a date and a time, and a read-only id), edited through the editors as a user would (typing, focus, Tab, taps), validated, committed,
// grouped, laid out, styled and themed; it prints what the form then shows.
using System.Collections.ObjectModel;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.DataForm;
using Syncfusion.Maui.Inputs;
using static Example.DataFormSample;

namespace Example;

/// <summary>Shows an SfDataForm.</summary>
internal static class DataFormExample
{
    /// <summary>Runs the example.</summary>
    internal static int Run(string[] args)
    {
        // Each step builds its own forms over a fresh Account or Note, so no state carries from
        // one step to the next; the order here only sets the order of the printed lines.
        Generate();
        EditAndCommit();
        Validate();
        Refresh();
        Register();
        GroupsAndScroll();
        Keys();
        StylesAndLayout();
        ReadOnlySourcesAndTheme();
        TextDateAndTimeEditors();
        RequiredName();
        PickerFromProvider();
        NewEditorsReadOnlyAndThemed();
        // Run always returns 0.
        return 0;
    }

    /// <summary>The generated form, a handler changing and dropping items, and hand-made items.</summary>
    private static void Generate()
    {
        // A fresh Account with no setup shows what the form generates on its own, before any
        // handler, registration or style is involved.
        var account = new Account();
        SfDataForm form = Show(account);
        // Each generated item prints its field name, its editor description and the Y of its row
        // view, so both the order of the rows and their vertical placement show.
        Console.WriteLine($"generated from {nameof(Account)}: " + string.Join(", ", Items(form).Select(item => $"{item.FieldName} {Describe(item.DataFormEditorView)} at y {ItemView(form, item.FieldName).Y}")));

        // Show runs this setup before the form is displayed, so the handler is attached in time to
        // see each item as it is generated; replacing the item with null is how Id is left out of
        // the form.
        form = Show(account, form => form.GenerateDataFormItem += (sender, e) =>
        {
            // The null-forgiving operator assumes every raised event carries an item; after the Id
            // branch nulls it, the handler touches the item only in the other branch.
            if (e.DataFormItem!.FieldName == "Id")
            {
                e.DataFormItem = null;
            }
            else if (e.DataFormItem.FieldName == "Age")
            {
                e.DataFormItem.LabelText = "Age in years";
            }
        });
        // LabelView! assumes every remaining item has a label view; Age prints with the label text
        // set in the handler.
        Console.WriteLine($"GenerateDataFormItem: {string.Join(", ", Items(form).Select(item => item.LabelView!.Text))} (Id dropped)");

        form = Show(account, form =>
        {
            // Turning AutoGenerateItems off before Show leaves the Items collection set on the
            // next line as the form's items, so only Age and Subscribe get rows here.
            form.AutoGenerateItems = false;
            // The Age item's Converter sits between the numeric editor and account.Age, so the
            // number typed into the editor and the value the account receives can differ.
            form.Items = new ObservableCollection<DataFormViewItem> { new DataFormNumericItem { FieldName = "Age", LabelText = "Age in months", Converter = new MonthsConverter() }, new DataFormCheckBoxItem { FieldName = "Subscribe" } };
        });
        // Focus, Type and Unfocus mimic a user so the form's starting commit mode writes the typed
        // value when focus leaves the editor.
        SfNumericEntry months = Editor<SfNumericEntry>(form, "Age");
        months.Focus();
        months.Type("480");
        months.Unfocus();
        Console.WriteLine($"hand-made items: {string.Join(", ", Items(form).Select(item => $"{item.LabelView!.Text} {Describe(item.DataFormEditorView)}"))}; typed 480 months -> account.Age = {account.Age}");
    }

    /// <summary>Edits reach the object on focus loss, at once, or on Commit.</summary>
    private static void EditAndCommit()
    {
        var account = new Account();
        SfDataForm form = Show(account);
        Entry password = Editor<Entry>(form, "Password");
        password.Focus();
        password.Text = "secret1";
        // Read after the text change but before Unfocus, so the line shows the account still
        // holding its old password until focus leaves.
        string before = account.Password;
        password.Unfocus();
        Console.WriteLine($"LostFocus: typed \"secret1\" -> account.Password \"{before}\", after focus loss \"{account.Password}\"");

        // From here the same form commits as values change, which is why Type below is not wrapped
        // in Focus and Unfocus.
        form.CommitMode = DataFormCommitMode.PropertyChanged;
        Editor<SfNumericEntry>(form, "Age").Type("45");
        Console.WriteLine($"PropertyChanged: typed 45 -> account.Age = {account.Age}");

        // Under Manual mode Subscribe and Plan are printed before and after Commit; Console.Write
        // keeps both halves on one output line.
        form.CommitMode = DataFormCommitMode.Manual;
        Tap(Editor<SfCheckBox>(form, "Subscribe"));
        Editor<SfComboBox>(form, "Plan").SelectedItem = Plan.Pro;
        Console.Write($"Manual: ticked Subscribe, chose Pro -> account {account.Subscribe}, {account.Plan}; ");
        form.Commit();
        Console.WriteLine($"Commit() -> {account.Subscribe}, {account.Plan}");
    }

    /// <summary>Validation on focus loss, Validate, Validate(names) and the events, with the messages under the editors.</summary>
    private static void Validate()
    {
        var account = new Account();
        SfDataForm form = Show(account);
        // Other properties get an empty valid message, so only Age shows one when it passes.
        form.ValidateProperty += (sender, e) => e.ValidMessage = e.PropertyName == "Age" ? "Age looks right" : string.Empty;
        // This prints the error messages keyed by property name each time the whole form is
        // validated.
        form.ValidateForm += (sender, e) => Console.WriteLine($"  ValidateForm: {string.Join("; ", e.ErrorMessage.Select(pair => $"{pair.Key}: {pair.Value}"))}");
        Entry password = Editor<Entry>(form, "Password");
        password.Focus();
        password.Text = "abc";
        password.Unfocus();
        // Running the dispatcher lets queued work finish before the item and its row height are
        // read, so the height reflects the error message shown under the editor.
        Program.RunDispatcher();
        DataFormItem item = form.GetDataFormItem("Password");
        Console.WriteLine($"typed \"abc\": valid {item.IsValid}, under the editor: \"{item.ErrorMessage}\" (item height {ItemView(form, "Password").Height})");
        // Validate with a list checks only the named properties; the valid message read afterwards
        // is the one the handler assigns to Age.
        Console.WriteLine($"Validate([Age]) = {form.Validate(new List<string> { "Age" })}, message \"{form.GetDataFormItem("Age").ValidMessage}\"");
        Console.WriteLine($"Validate() = {form.Validate()}");
    }

    /// <summary>The editors follow the object's changes, and UpdateEditor.</summary>
    private static void Refresh()
    {
        var account = new Account();
        SfDataForm form = Show(account);
        // These changes are made on the account only, with no call into the form; the printed
        // editor values show whether the form picked them up by itself.
        account.Age = 50;
        account.Plan = Plan.Pro;
        Console.Write($"account changed -> editors {Editor<SfNumericEntry>(form, "Age").Value}, {Editor<SfComboBox>(form, "Plan").SelectedItem}; ");
        var note = new Note { Stars = 1 };
        form = Show(note);
        // The note's change is read from the editor before UpdateEditor and again after it, so the
        // line shows what UpdateEditor("Stars") pulls in.
        note.Stars = 4;
        double? before = Editor<SfNumericEntry>(form, "Stars").Value;
        form.UpdateEditor("Stars");
        Console.WriteLine($"silent change of a note: {before}, after UpdateEditor(\"Stars\") {Editor<SfNumericEntry>(form, "Stars").Value}");
    }

    /// <summary>Editors registered for a type, a name, and a custom editor.</summary>
    private static void Register()
    {
        // Registering by type before Show gives every Plan-typed property an autocomplete editor
        // instead of the generated one.
        SfDataForm form = Show(new Account(), form => form.RegisterEditor(typeof(Plan), DataFormEditorType.AutoComplete));
        var note = new Note { Title = "Hello", Stars = 2 };
        SfDataForm noteForm = Show(note, form =>
        {
            // A registration by name affects only that property; Stars gets a custom editor built
            // around the same note the form edits.
            form.RegisterEditor("Title", DataFormEditorType.AutoComplete);
            form.RegisterEditor("Stars", new StarsEditor(note));
        });
        // The custom Stars editor is expected to produce an Entry, so the lookup asks for that
        // type.
        Entry stars = Editor<Entry>(noteForm, "Stars");
        // The text is set without focus; Commit then carries it through the custom editor into
        // note.Stars.
        stars.Text = "5";
        noteForm.Commit();
        Console.WriteLine($"RegisterEditor: Plan (by type) {Describe(form.GetDataFormItem("Plan").DataFormEditorView)}, Title (by name) {Describe(noteForm.GetDataFormItem("Title").DataFormEditorView)}, Stars (custom) Entry; typed 5, Commit() -> note.Stars = {note.Stars}");
    }

    /// <summary>Groups by name, lookups, scrolling, expand and collapse, hover and the header template.</summary>
    private static void GroupsAndScroll()
    {
        // The same handler is reused by the templated form below; it assigns every item a group,
        // for example Subscribe and Plan to "Preferences" and Id, Password or Age to "Login".
        Action<SfDataForm> grouped = form => form.GenerateDataFormItem += (sender, e) => e.DataFormItem!.GroupName = e.DataFormItem.FieldName is "Subscribe" or "Plan" ? "Preferences" : "Login";
        // A 200-high window is shorter than the form, so ScrollTo has room to scroll.
        SfDataForm form = Show(new Account(), grouped, 200);
        DataFormGroupItem preferences = form.GetDataFormGroupItem("Preferences");
        // Casting Items to DataFormGroupItem assumes that, with group names set, every top-level
        // item is a group.
        Console.WriteLine($"groups: {string.Join(", ", form.Items.Cast<DataFormGroupItem>().Select(group => $"{group.Name} [{string.Join(", ", group.Items.Cast<DataFormItem>().Select(item => item.FieldName))}]"))}; GetDataFormItem(\"Plan\") in {form.GetDataFormItem("Plan").GroupName}");

        // Single throws unless the form has exactly one ScrollView child.
        ScrollView scrollView = form.Children.OfType<ScrollView>().Single();
        form.ScrollTo("Plan");
        // Running the dispatcher lets the scroll and layout settle before ScrollY and Plan's
        // position are read.
        Program.RunDispatcher();
        View plan = ItemView(form, "Plan");
        Console.WriteLine($"ScrollTo(\"Plan\") in a 200 high window: scrolled to {scrollView.ScrollY}, Plan at y {plan.Y}..{plan.Y + plan.Height}");
        form.ScrollTo("Id");

        View header = Header(form, "Preferences");
        Tap(header);
        // The row indexes are captured while the group is collapsed; the second tap expands it
        // again before IsExpanded is read.
        string collapsed = $"rows of Subscribe, Plan {form.GetDataFormItem("Subscribe").RowIndex}, {form.GetDataFormItem("Plan").RowIndex}";
        Tap(header);
        Console.Write($"tapped the Preferences header: collapsed ({collapsed}), tapped again: expanded {preferences.IsExpanded}; ");
        // The hover and exit events go straight to the header's only touch listener, with pointer
        // id 1 at a point inside the header; the background is printed after each.
        ITouchListener touch = header.GetListeners<ITouchListener>().Single();
        touch.OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, PointerActions.Hover, new Point(5, 5)));
        Console.Write($"hover {header.Background}, ");
        touch.OnTouch(new Syncfusion.Maui.Core.Internals.PointerEventArgs(1, PointerActions.Exited, new Point(5, 5)));
        Console.WriteLine($"exit {header.Background}");

        SfDataForm templated = Show(new Account(), form =>
        {
            grouped(form);
            form.GroupHeaderTemplate = new DataTemplate(() =>
            {
                var label = new Label();
                // The string format wraps the bound group name, so a group named "Login" shows "==
                // Login ==".
                label.SetBinding(Label.TextProperty, "Name", stringFormat: "== {0} ==");
                return label;
            });
        });
        // The cast and Single assume the templated header is an SfView whose only Label child is
        // the one from the template.
        Console.WriteLine($"GroupHeaderTemplate: header shows \"{((SfView)Header(templated, "Login")).Children.OfType<Label>().Single().Text}\"");
    }

    /// <summary>Tab, Shift+Tab and Enter move between editors, and a tap focuses an item's editor.</summary>
    private static void Keys()
    {
        var account = new Account();
        SfDataForm form = Show(account);
        // The tap goes to the Password row view rather than the editor, to show that tapping an
        // item focuses its editor.
        Tap(ItemView(form, "Password"));
        Entry password = Editor<Entry>(form, "Password");
        password.Text = "secret1";
        var moves = new List<string> { $"tap on Password: focused {password.IsFocused}" };
        // Each tuple names the row that receives the key, the key and whether Shift is held: Tab
        // on Password, Shift+Tab on Age, then Enter on Password.
        foreach ((string from, KeyboardKey key, bool shift) in new[] { ("Password", KeyboardKey.Tab, false), ("Age", KeyboardKey.Tab, true), ("Password", KeyboardKey.Enter, false) })
        {
            Key(ItemView(form, from), key, shift);
            // First throws if no editor holds focus after the key, and DataFormEditorView! assumes
            // every item has an editor view.
            moves.Add($"{(shift ? "Shift+" : string.Empty)}{key} on {from} -> {Items(form).First(item => item.DataFormEditorView!.IsFocused).FieldName}");
        }

        // Password is read only after the Tab moved focus away from it, which is when the starting
        // commit mode writes it.
        Console.WriteLine($"keys: {string.Join(", ", moves)}; account.Password = \"{account.Password}\" (committed on focus loss)");
    }

    /// <summary>Text styles, columns, the label position and widths, and the text input layout.</summary>
    private static void StylesAndLayout()
    {
        SfDataForm form = Show(new Account());
        // EditorTextStyle is changed in place, while the other styles are replaced by new
        // DataFormTextStyle objects; both routes are printed.
        form.EditorTextStyle.TextColor = Colors.Red;
        form.LabelTextStyle = new DataFormTextStyle { FontSize = 18 };
        form.ErrorLabelTextStyle = new DataFormTextStyle { TextColor = Colors.Orange, FontSize = 11 };
        form.ValidMessageLabelTextStyle = new DataFormTextStyle { TextColor = Colors.Teal };
        // Validating a fresh account produces error messages, so the style returned for the
        // Password item is the error one.
        form.Validate();
        DataFormTextStyle error = DataFormViewHelper.GetValidationLabelTextStyle(form.GetDataFormItem("Password"));
        Console.WriteLine($"styles: editor text {Editor<Entry>(form, "Password").TextColor.ToArgbHex()}, label font {form.GetDataFormItem("Age").LabelView!.FontSize}, error message in {error.TextColor.ToArgbHex()} at {error.FontSize}");

        Entry password = Editor<Entry>(form, "Password");
        form.ColumnCount = 2;
        // The dispatcher runs after each layout change so the positions read afterwards come from
        // the new layout.
        Program.RunDispatcher();
        string columns = $"Id and Password at ({ItemView(form, "Id").X}, {ItemView(form, "Id").Y}) and ({ItemView(form, "Password").X}, {ItemView(form, "Password").Y}), password editor x {password.X}";
        form.DefaultLayoutSettings.LabelPosition = DataFormLabelPosition.Top;
        Program.RunDispatcher();
        string top = $"label on top: editor at ({password.X}, {password.Y})";
        // A new settings object replaces the one changed above, so the Top label position set
        // there is not part of it.
        form.DefaultLayoutSettings = new DataFormDefaultLayoutSettings { LabelWidth = 1, EditorWidth = 3 };
        Program.RunDispatcher();
        Console.WriteLine($"layout: ColumnCount 2: {columns}; {top}; LabelWidth 1 : EditorWidth 3: editor x {password.X}");

        form = Show(new Account(), form => form.LayoutType = DataFormLayoutType.TextInputLayout);
        // The cast only holds because this form uses TextInputLayout; with the default layout it
        // would throw.
        var layout = (DataFormItemTextInputLayout)ItemView(form, "Password");
        // ContainerType is captured as text before the shared settings change, so the line prints
        // it before and after.
        string before = layout.ContainerType.ToString();
        form.TextInputLayoutSettings.ContainerType = TextInputLayoutContainerType.Filled;
        Console.WriteLine($"TextInputLayout: Password hint \"{layout.Hint}\", helper \"{layout.HelperText}\", {before} -> {layout.ContainerType}, height {layout.Height:0.#}");
    }

    /// <summary>The read-only form, the drop-down items from the provider and the item, and the theme.</summary>
    private static void ReadOnlySourcesAndTheme()
    {
        SfDataForm form = Show(new Account());
        // Read-only is switched on after the form is shown; the four editor types report it
        // through different properties, which the line prints side by side.
        form.IsReadOnly = true;
        Console.WriteLine($"IsReadOnly: password read-only {Editor<Entry>(form, "Password").IsReadOnly}, age editable {Editor<SfNumericEntry>(form, "Age").IsEditable}, check box enabled {Editor<SfCheckBox>(form, "Subscribe").IsEnabled}, combo box enabled {Editor<SfComboBox>(form, "Plan").IsEnabled}");

        form = Show(new Account(), form => form.ItemsSourceProvider = new PlanProvider());
        SfComboBox plan = Editor<SfComboBox>(form, "Plan");
        // Items from the provider are captured first; then the item's own ItemsSource is set and
        // the same combo box is read again.
        string fromProvider = string.Join(", ", plan.ItemsSource!.Cast<object>());
        ((DataFormComboBoxItem)form.GetDataFormItem("Plan")).ItemsSource = new[] { Plan.Plus, Plan.Pro };
        Console.WriteLine($"Plan items from ItemsSourceProvider: {fromProvider}; from the item's ItemsSource: {string.Join(", ", plan.ItemsSource!.Cast<object>())}");

        // The form is built here rather than through Show so its resource keys can be set before
        // Program.Show displays it.
        form = new SfDataForm { DataObject = new Account() };
        form.Resources["SfDataFormNormalBackground"] = Colors.Ivory;
        form.Resources["SfDataFormNormalEditorBackground"] = Colors.Beige;
        Program.Show(form, 400, 600);
        Entry password = Editor<Entry>(form, "Password");
        // The style's target type and setter count, and the editor background, show what the
        // themed resources applied to the password editor.
        Console.WriteLine($"theme: from SfDataFormStyles, form background {form.BackgroundColor.ToArgbHex()}; password editor styled as {password.Style?.TargetType.Name} with {password.Style?.Setters.Count} setters, background {password.BackgroundColor?.ToArgbHex()}");
    }

    /// <summary>The text, multi-line, date and time editors show the loaded values; edits reach the account per commit mode.</summary>
    private static void TextDateAndTimeEditors()
    {
        var account = new Account();
        SfDataForm form = Show(account);
        Console.WriteLine("new editors: " + string.Join(", ", new[] { "Name", "Note", "BirthDate", "StartTime" }.Select(name => $"{name} {Describe(form.GetDataFormItem(name).DataFormEditorView)}")));
        Entry name = Editor<Entry>(form, "Name");
        DatePicker birthDate = Editor<DatePicker>(form, "BirthDate");
        name.Focus();
        name.Text = "Ann Lee";
        // The name is read right after typing and again after focus moves to the date picker, so
        // the line shows the commit that happens when focus leaves.
        string typed = account.Name;
        birthDate.Focus();
        string moved = account.Name;
        birthDate.Date = new DateTime(1991, 2, 3);
        // Read while the date picker still holds focus, before Unfocus commits the pick.
        string picked = $"{account.BirthDate:yyyy-MM-dd}";
        birthDate.Unfocus();
        Console.WriteLine($"LostFocus: typed \"Ann Lee\" -> account.Name \"{typed}\", after the focus moved to the date picker \"{moved}\"; picked 1991-02-03 -> account.BirthDate {picked}, after focus loss {account.BirthDate:yyyy-MM-dd}");

        form.CommitMode = DataFormCommitMode.PropertyChanged;
        Editor note = Editor<Editor>(form, "Note");
        note.Focus();
        note.Text = "Likes tea";
        // SendKey reports whether the form handled Enter in the multi-line editor; focus is
        // printed to show whether Enter moved it.
        bool handled = SendKey(ItemView(form, "Note"), KeyboardKey.Enter);
        // The second line is appended with a newline, which the print below escapes so the output
        // stays on one line.
        note.Text += "\nand cake";
        Editor<TimePicker>(form, "StartTime").Time = new TimeSpan(8, 30, 0);
        Console.WriteLine($"PropertyChanged: Enter in the note handled by the form {handled}, focus stays {note.IsFocused}; typed two lines, picked 08:30 -> account \"{account.Note.Replace("\n", "\\n")}\", {account.StartTime:hh\\:mm}");

        form.CommitMode = DataFormCommitMode.Manual;
        // Under Manual mode the name and date are set without any focus change and printed before
        // and after Commit.
        name.Text = "Bo";
        birthDate.Date = new DateTime(1992, 4, 5);
        Console.Write($"Manual: typed \"Bo\", picked 1992-04-05 -> account \"{account.Name}\", {account.BirthDate:yyyy-MM-dd}; ");
        form.Commit();
        Console.WriteLine($"Commit() -> \"{account.Name}\", {account.BirthDate:yyyy-MM-dd}");
    }

    /// <summary>A required name left empty shows its error message under the editor; a valid one clears it.</summary>
    private static void RequiredName()
    {
        SfDataForm form = Show(new Account());
        Entry name = Editor<Entry>(form, "Name");
        DataFormItem item = form.GetDataFormItem("Name");
        name.Focus();
        // Clearing the name and then leaving it is what triggers validation of the required field.
        name.Text = string.Empty;
        name.Unfocus();
        // Running the dispatcher lets the error message and the row height settle before they are
        // read; the same is repeated after the valid name.
        Program.RunDispatcher();
        string empty = $"valid {item.IsValid}, under the editor: \"{item.ErrorMessage}\" (item height {ItemView(form, "Name").Height})";
        name.Focus();
        name.Text = "Ann Lee";
        name.Unfocus();
        Program.RunDispatcher();
        Console.WriteLine($"Name left empty: {empty}; typed \"Ann Lee\": valid {item.IsValid}, message \"{item.ErrorMessage}\" (item height {ItemView(form, "Name").Height})");
    }

    /// <summary>A picker registered for Plan takes its items from the provider and writes the pick back.</summary>
    private static void PickerFromProvider()
    {
        var account = new Account();
        SfDataForm form = Show(account, form =>
        {
            // A Picker registered by name and the provider are both set before Show, so the
            // picker's items come from the provider.
            form.RegisterEditor("Plan", DataFormEditorType.Picker);
            form.ItemsSourceProvider = new PlanProvider();
        });
        Picker plan = Editor<Picker>(form, "Plan");
        string shown = Describe(plan);
        plan.Focus();
        // Index 1 is the second entry of whatever list the provider supplies, so the chosen plan
        // depends on that list.
        plan.SelectedIndex = 1;
        plan.Unfocus();
        Console.WriteLine($"RegisterEditor(\"Plan\", Picker) with ItemsSourceProvider: {shown} (Plus is not offered); picked {plan.SelectedItem} -> account.Plan = {account.Plan}");
    }

    /// <summary>On a read-only form the new editors take no input; their styles come from SfDataFormStyles.</summary>
    private static void NewEditorsReadOnlyAndThemed()
    {
        var form = new SfDataForm { DataObject = new Account() };
        form.RegisterEditor("Plan", DataFormEditorType.Picker);
        form.Resources["SfDataFormNormalEditorBackground"] = Colors.Beige;
        form.Resources["SfDataFormDisabledEditorBackground"] = Colors.LightGray;
        // Read-only is switched on after the form is displayed, so the editors change state on a
        // form already shown.
        Program.Show(form, 400, 600);
        form.IsReadOnly = true;
        DatePicker birthDate = Editor<DatePicker>(form, "BirthDate");
        // birthDate.Focus() returns whether the date picker accepted focus while read-only.
        Console.WriteLine($"IsReadOnly: name read-only {Editor<Entry>(form, "Name").IsReadOnly}, note read-only {Editor<Editor>(form, "Note").IsReadOnly}, date, time and plan pickers enabled {birthDate.IsEnabled}, {Editor<TimePicker>(form, "StartTime").IsEnabled}, {Editor<Picker>(form, "Plan").IsEnabled}; the date picker takes focus {birthDate.Focus()}");
        // The ! assumes each named item has an editor view; each editor prints its type, its
        // style's setter count and its background.
        Console.WriteLine("theme, read-only: " + string.Join(", ", new[] { "Name", "Note", "BirthDate", "StartTime", "Plan" }.Select(name => form.GetDataFormItem(name).DataFormEditorView!).Select(view => $"{view.GetType().Name} style with {view.Style?.Setters.Count} setters, background {view.BackgroundColor?.ToArgbHex()}")) + " (the pickers disabled)");
        // Turning read-only off again and rereading the date picker's background shows whether it
        // leaves the disabled look.
        form.IsReadOnly = false;
        Console.WriteLine($"editable again: the date picker's background {birthDate.BackgroundColor?.ToArgbHex()}");
    }

    /// <summary>
    /// The setup runs before Program.Show so handlers, registrations and settings are in place
    /// before the form is displayed; the width is always 400 and the height defaults to 600.
    /// </summary>
    private static SfDataForm Show(object dataObject, Action<SfDataForm>? setup = null, double height = 600)
    {
        var form = new SfDataForm { DataObject = dataObject };
        setup?.Invoke(form);
        Program.Show(form, 400, height);
        return form;
    }

    /// <summary>
    /// Tap and Key both run the dispatcher after sending, so queued work finishes before the caller
    /// reads any state.
    /// </summary>
    private static void Tap(View view)
    {
        SendTap(view);
        Program.RunDispatcher();
    }

    private static void Key(View view, KeyboardKey key, bool shift)
    {
        SendKey(view, key, shift);
        Program.RunDispatcher();
    }

    /// <summary>
    /// Type patterns never match null, so a null editor falls through to "no editor"; the picker
    /// and combo box cases assume an items source is set.
    /// </summary>
    private static string Describe(View? editor)
    {
        return editor switch
        {
            Entry entry => $"{(entry.IsPassword ? "password entry" : "entry")} \"{entry.Text}\"",
            Editor multiline => $"editor \"{multiline.Text}\"",
            DatePicker datePicker => $"date picker {datePicker.Date:yyyy-MM-dd}",
            TimePicker timePicker => $"time picker {timePicker.Time:hh\\:mm}",
            Picker picker => $"picker {picker.SelectedItem ?? "(none)"} of {string.Join("/", picker.ItemsSource!.Cast<object>())}",
            SfNumericEntry numeric => $"numeric entry {numeric.Text}{(numeric.IsEditable ? string.Empty : " (read-only)")}",
            SfCheckBox checkBox => $"check box {(checkBox.IsChecked == true ? "on" : "off")}",
            SfComboBox comboBox => $"combo box {comboBox.SelectedItem} of {string.Join("/", comboBox.ItemsSource!.Cast<object>())}",
            SfAutocomplete autocomplete => $"autocomplete \"{autocomplete.Text}\"",
            _ => "no editor",
        };
    }
}
