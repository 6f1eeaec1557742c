// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Trigger: setters that a style applies while a property has a value.
namespace Microsoft.Maui.Controls
{
    /// <summary>Setters applied while a property of the target has a value.</summary>
    public sealed class Trigger
    {
        public Trigger(Type targetType)
        {
            this.TargetType = targetType;
        }

        public Type TargetType { get; }

        public BindableProperty? Property { get; set; }

        public object? Value { get; set; }

        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
