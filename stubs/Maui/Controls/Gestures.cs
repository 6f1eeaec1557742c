// Stand-in for .NET MAUI's gesture recognizers. The host raises a tap through SendTapped, as a platform would.
namespace Microsoft.Maui.Controls
{
    /// <summary>A gesture recognizer.</summary>
    public interface IGestureRecognizer
    {
    }

    /// <summary>The base of gesture recognizers.</summary>
    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    /// <summary>Event data of a tap.</summary>
    public class TappedEventArgs : EventArgs
    {
        private readonly Point? position;

        public TappedEventArgs(object? parameter)
            : this(parameter, null)
        {
        }

        internal TappedEventArgs(object? parameter, Point? position)
        {
            this.Parameter = parameter;
            this.position = position;
        }

        public object? Parameter { get; }

        /// <summary>Gets the position of the tap relative to an element.</summary>
        public Point? GetPosition(Element? relativeTo) => this.position;
    }

    /// <summary>Recognizes taps.</summary>
    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<TappedEventArgs>? Tapped;

        public int NumberOfTapsRequired { get; set; } = 1;

        public object? CommandParameter { get; set; }

        public System.Windows.Input.ICommand? Command { get; set; }

        /// <summary>Raises a tap, as the platform does, and runs the command.</summary>
        public void SendTapped(View sender, Point? position = null)
        {
            this.Tapped?.Invoke(sender, new TappedEventArgs(this.CommandParameter, position));
            if (this.Command?.CanExecute(this.CommandParameter) == true)
            {
                this.Command.Execute(this.CommandParameter);
            }
        }
    }
}
