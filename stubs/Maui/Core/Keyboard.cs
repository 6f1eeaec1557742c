// Stand-in for .NET MAUI's Microsoft.Maui.Keyboard: the kind of soft keyboard a text input asks for.
namespace Microsoft.Maui
{
    /// <summary>The kind of keyboard of a text input.</summary>
    public class Keyboard
    {
        private readonly string name;

        private Keyboard(string name)
        {
            this.name = name;
        }

        /// <summary>Gets the default keyboard.</summary>
        public static Keyboard Default { get; } = new Keyboard(nameof(Default));

        /// <summary>Gets the keyboard of numbers.</summary>
        public static Keyboard Numeric { get; } = new Keyboard(nameof(Numeric));

        public override string ToString() => this.name;
    }
}
