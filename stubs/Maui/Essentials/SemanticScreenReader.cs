// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Accessibility.SemanticScreenReader: it records what it announces.
namespace Microsoft.Maui.Accessibility
{
    /// <summary>The screen reader.</summary>
    public static class SemanticScreenReader
    {
        private sealed class Recorder : ISemanticScreenReader
        {
            public List<string> Announced { get; } = new List<string>();

            /// <summary>
            /// Only records the text; MAUI speaks it aloud.
            /// </summary>
            public void Announce(string text) => this.Announced.Add(text);
        }

        private static readonly Recorder Instance = new Recorder();

        /// <summary>Gets the screen reader.</summary>
        public static ISemanticScreenReader Default => Instance;

        /// <summary>Gets what was announced so far, for the host.</summary>
        public static IReadOnlyList<string> Announced => Instance.Announced;
    }
}
