// The sample of the SfDataForm example, which the tests compile too: an account (a read-only id, a password, a
// number, a bool, a choice, a name, a multi-line note, a date and a time), a note that does not tell of its changes, a converter, a source provider, a custom
// editor, and the host's ways to find a form's item views and to send them taps and keys.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.DataForm;

namespace Example;

/// <summary>The data, converter, provider and custom editor of the SfDataForm sample, and the host's access to the form.</summary>
internal static class DataFormSample
{
    /// <summary>Gets the editor view of a property's item.</summary>
    internal static T Editor<T>(SfDataForm form, string name)
        where T : View => (T)form.GetDataFormItem(name).DataFormEditorView!;

    /// <summary>Gets the item views of a form: those of the default layout and group headers, then those of the text input layout.</summary>
    internal static IEnumerable<IDataFormItemView> ItemViews(SfDataForm form)
    {
        IDataFormItemInfo info = form;
        // The views are read through IDataFormItemInfo; if either list is null, Cast or Concat
        // throws instead of giving an empty result.
        return info.DataFormItemsView!.Cast<IDataFormItemView>().Concat(info.TextInputLayoutsView!);
    }

    /// <summary>Gets the item view of a property.</summary>
    internal static View ItemView(SfDataForm form, string name) => (View)ItemViews(form).First(view => (view.DataFormItemBase as DataFormItem)?.FieldName == name);

    /// <summary>Gets the header view of a group.</summary>
    internal static View Header(SfDataForm form, string group) => (View)ItemViews(form).First(view => view.DataFormItemBase == form.GetDataFormGroupItem(group));

    /// <summary>Gets the items of a form that edit properties, in groups too.</summary>
    internal static IEnumerable<DataFormItem> Items(SfDataForm form) => form.Items.SelectMany(item => item is DataFormGroupItem group ? group.Items : new ObservableCollection<DataFormViewItem> { item }).OfType<DataFormItem>();

    /// <summary>Sends a tap to a view's tap listeners, as the platform does.</summary>
    internal static void SendTap(View view)
    {
        foreach (ITapGestureListener listener in view.GetListeners<ITapGestureListener>())
        {
            // One tap, with a count of 1, at the fixed point (5, 5) of the view.
            listener.OnTap(new TapEventArgs(new Point(5, 5), 1));
        }
    }

    /// <summary>Sends a key press to a view's keyboard listeners, as the platform does.</summary>
    /// <returns>True when a listener handled the key.</returns>
    internal static bool SendKey(View view, KeyboardKey key, bool shift = false)
    {
        // Every listener gets these same args and still runs after another has set Handled, so the
        // result is Handled as the last listener left it.
        var args = new KeyEventArgs(key) { IsShiftKeyPressed = shift };
        foreach (IKeyboardListener listener in view.GetListeners<IKeyboardListener>())
        {
            listener.OnKeyDown(args);
        }

        return args.Handled;
    }

    /// <summary>The plan of an account.</summary>
    internal enum Plan
    {
        Basic,
        Plus,
        Pro,
    }

    /// <summary>The edited object.</summary>
    internal sealed class Account : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty, so Required fails until a password of 6 to 20 characters is set.
        /// </summary>
        private string password = string.Empty;
        /// <summary>
        /// 30 lies within the Range of 18 to 120.
        /// </summary>
        private int age = 30;
        private bool subscribe;
        /// <summary>
        /// Plus is not among the plans PlanProvider gives, which are Basic and Pro.
        /// </summary>
        private Plan plan = Plan.Plus;
        private string name = "Ann";
        private string note = "Met at the fair";
        private DateTime birthDate = new DateTime(1990, 5, 17);
        private TimeSpan startTime = new TimeSpan(9, 0, 0);

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// It has no setter, so it cannot be edited and never raises PropertyChanged.
        /// </summary>
        public int Id { get; } = 7;

        [Display(Name = "Password", Prompt = "6 to 20 characters")]
        [DataType(DataType.Password)]
        [Required]
        [StringLength(20, MinimumLength = 6)]
        public string Password { get => this.password; set => this.Set(ref this.password, value); }

        [Display(Name = "Age")]
        [Range(18, 120)]
        public int Age { get => this.age; set => this.Set(ref this.age, value); }

        [Display(Name = "Subscribe")]
        public bool Subscribe { get => this.subscribe; set => this.Set(ref this.subscribe, value); }

        [Display(Name = "Plan")]
        public Plan Plan { get => this.plan; set => this.Set(ref this.plan, value); }

        [Display(Name = "Name", Prompt = "First and last name")]
        [Required]
        public string Name { get => this.name; set => this.Set(ref this.name, value); }

        [Display(Name = "Note")]
        [DataType(DataType.MultilineText)]
        public string Note { get => this.note; set => this.Set(ref this.note, value); }

        [Display(Name = "Birth date")]
        public DateTime BirthDate { get => this.birthDate; set => this.Set(ref this.birthDate, value); }

        [Display(Name = "Start time")]
        public TimeSpan StartTime { get => this.startTime; set => this.Set(ref this.startTime, value); }

        /// <summary>
        /// CallerMemberName fills name with the calling property, so each setter raises
        /// PropertyChanged under its own name.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
        {
            // Setting an equal value raises nothing; strings compare by value, so assigning "Ann"
            // to Name again is silent.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>An object that does not tell of its changes.</summary>
    internal sealed class Note
    {
        /// <summary>
        /// Without INotifyPropertyChanged, a form is not told when Title or Stars change in code.
        /// </summary>
        public string? Title { get; set; }

        public int Stars { get; set; }
    }

    /// <summary>Shows years as months.</summary>
    internal sealed class MonthsConverter : IValueConverter
    {
        /// <summary>
        /// Years become months as a double: 30 gives 360.0, null gives 0, and text that is not a
        /// number throws.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => System.Convert.ToDouble(value) * 12;

        /// <summary>
        /// Months go back to whole years, cut toward zero: 365 gives 30, 359 gives 29 and -13 gives
        /// -1.
        /// </summary>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => (int)(System.Convert.ToDouble(value) / 12);
    }

    /// <summary>Gives the plans a form offers.</summary>
    internal sealed class PlanProvider : IDataFormSourceProvider
    {
        /// <summary>
        /// Only the source named Plan gets a list; any other name gets null.
        /// </summary>
        public object GetSource(string sourceName) => sourceName == "Plan" ? new[] { Plan.Basic, Plan.Pro } : null!;
    }

    /// <summary>A custom editor: an entry with the stars of a note, written back as a number.</summary>
    internal sealed class StarsEditor : IDataFormEditor
    {
        private readonly Note note;

        public StarsEditor(Note note)
        {
            this.note = note;
        }

        /// <summary>
        /// The entry shows Stars as read when the view is made; later changes to Stars in code do
        /// not reach it.
        /// </summary>
        public View CreateEditorView(DataFormItem dataFormItem) => new Entry { Text = this.note.Stars.ToString(CultureInfo.InvariantCulture) };

        /// <summary>
        /// Text that does not parse as an invariant integer keeps the old stars.
        /// NumberStyles.Integer allows a sign and surrounding spaces, so " -3 " gives -3.
        /// </summary>
        public void CommitValue(DataFormItem dataFormItem) => this.note.Stars = int.TryParse(((Entry)dataFormItem.DataFormEditorView!).Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int stars) ? stars : this.note.Stars;

        /// <summary>
        /// The entry follows the item's read-only state each time the form calls this.
        /// </summary>
        public void UpdateReadOnly(DataFormItem dataFormItem) => ((Entry)dataFormItem.DataFormEditorView!).IsReadOnly = dataFormItem.IsReadOnly;
    }
}
