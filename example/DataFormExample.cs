// The host part for SfDataForm: a form over a small account (a password, a number, a bool and a choice),
// edited through the editors as a user would, validated, committed, grouped, laid out and themed.
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.DataForm;
using Syncfusion.Maui.Inputs;

namespace Example;

/// <summary>Shows an SfDataForm.</summary>
internal static class DataFormExample
{
    /// <summary>Runs the example.</summary>
    internal static int Run(string[] args)
    {
        var account = new Account();
        var form = new SfDataForm { DataObject = account };
        Program.Show(form, 400, 600);
        Console.WriteLine($"form {form.Bounds}: {Describe(form)}");
        return 0;
    }

    private static string Describe(SfDataForm form)
    {
        return string.Join(", ", Items(form).Select(item => $"{item.FieldName} ({item.DataFormEditorView?.GetType().Name ?? "no editor"}) {item.DataFormEditorView?.Bounds}"));
    }

    private static IEnumerable<DataFormItem> Items(SfDataForm form)
    {
        foreach (DataFormViewItem item in form.Items)
        {
            if (item is DataFormGroupItem group)
            {
                foreach (DataFormItem child in group.Items.OfType<DataFormItem>())
                {
                    yield return child;
                }
            }
            else if (item is DataFormItem dataFormItem)
            {
                yield return dataFormItem;
            }
        }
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
        private string password = string.Empty;
        private int age = 30;
        private bool subscribe;
        private Plan plan = Plan.Plus;

        public event PropertyChangedEventHandler? PropertyChanged;

        [Display(Name = "Password", Prompt = "6 to 20 characters")]
        [DataType(DataType.Password)]
        [Required]
        [StringLength(20, MinimumLength = 6)]
        public string Password { get => this.password; set => this.Set(ref this.password, value); }

        [Range(18, 120)]
        public int Age { get => this.age; set => this.Set(ref this.age, value); }

        public bool Subscribe { get => this.subscribe; set => this.Set(ref this.subscribe, value); }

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
}
