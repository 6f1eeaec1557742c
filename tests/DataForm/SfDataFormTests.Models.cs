using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.DataForm;

namespace Tests;

/// <summary>The models, converter, provider and custom editor of the SfDataForm tests.</summary>
public partial class SfDataFormTests
{
    /// <summary>The plan of an account.</summary>
    public enum Plan
    {
        Basic,
        Plus,
        Pro,
    }

    /// <summary>The object the tests' forms edit: a read-only id, a password, a number, a bool and a choice.</summary>
    public sealed class Account : INotifyPropertyChanged
    {
        private string password = string.Empty;
        private int age = 30;
        private bool subscribe;
        private Plan plan = Plan.Plus;

        public event PropertyChangedEventHandler? PropertyChanged;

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

        private void Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>An object that does not tell of its changes.</summary>
    public sealed class Note
    {
        public string? Title { get; set; }

        public int Stars { get; set; }
    }

    /// <summary>Shows years as months.</summary>
    public sealed class MonthsConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => System.Convert.ToDouble(value) * 12;

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => (int)(System.Convert.ToDouble(value) / 12);
    }

    /// <summary>Gives the plans a form offers.</summary>
    public sealed class PlanProvider : IDataFormSourceProvider
    {
        public object GetSource(string sourceName) => sourceName == "Plan" ? new[] { Plan.Basic, Plan.Pro } : null!;
    }

    /// <summary>A custom editor: an entry with the stars of a note, written back as a number.</summary>
    public sealed class StarsEditor : IDataFormEditor
    {
        private readonly Note note;

        public StarsEditor(Note note)
        {
            this.note = note;
        }

        public View CreateEditorView(DataFormItem dataFormItem) => new Entry { Text = this.note.Stars.ToString(CultureInfo.InvariantCulture) };

        public void CommitValue(DataFormItem dataFormItem) => this.note.Stars = int.Parse(((Entry)dataFormItem.DataFormEditorView!).Text, CultureInfo.InvariantCulture);

        public void UpdateReadOnly(DataFormItem dataFormItem) => ((Entry)dataFormItem.DataFormEditorView!).IsReadOnly = dataFormItem.IsReadOnly;
    }
}
