// Stand-in for .NET MAUI's Microsoft.Maui.Controls.TextChangedEventArgs.
namespace Microsoft.Maui.Controls
{
    /// <summary>Event data of a text change.</summary>
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string? oldTextValue, string? newTextValue)
        {
            this.OldTextValue = oldTextValue;
            this.NewTextValue = newTextValue;
        }

        public string? OldTextValue { get; }

        public string? NewTextValue { get; }
    }
}
