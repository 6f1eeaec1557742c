// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Command.
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    /// <summary>A command made of delegates.</summary>
    public class Command : ICommand
    {
        private readonly Action<object?> execute;
        private readonly Func<object?, bool>? canExecute;

        /// <summary>
        /// A null execute is accepted here and fails only when Execute is called; MAUI's
        /// constructor throws ArgumentNullException instead.
        /// </summary>
        public Command(Action<object?> execute, Func<object?, bool>? canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public Command(Action execute)
            : this(parameter => execute())
        {
        }

        public Command(Action execute, Func<bool> canExecute)
            : this(parameter => execute(), parameter => canExecute())
        {
        }

        /// <inheritdoc/>
        public event EventHandler? CanExecuteChanged;

        /// <inheritdoc/>
        public bool CanExecute(object? parameter) => this.canExecute?.Invoke(parameter) ?? true;

        /// <inheritdoc/>
        public void Execute(object? parameter) => this.execute(parameter);

        /// <summary>Tells listeners that CanExecute may give another answer.</summary>
        public void ChangeCanExecute() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
