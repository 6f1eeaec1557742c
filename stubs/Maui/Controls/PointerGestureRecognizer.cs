// Stand-in for .NET MAUI's Microsoft.Maui.Controls.PointerGestureRecognizer: the host raises pointer entry and exit, as a platform would.
namespace Microsoft.Maui.Controls
{
    /// <summary>Recognizes the pointer entering and leaving an element.</summary>
    public sealed class PointerGestureRecognizer : GestureRecognizer
    {
        public event EventHandler? PointerEntered;

        public event EventHandler? PointerExited;

        /// <summary>Raises <see cref="PointerEntered"/>, as the platform does.</summary>
        public void SendPointerEntered(View sender) => this.PointerEntered?.Invoke(sender, EventArgs.Empty);

        /// <summary>Raises <see cref="PointerExited"/>, as the platform does.</summary>
        public void SendPointerExited(View sender) => this.PointerExited?.Invoke(sender, EventArgs.Empty);
    }
}
