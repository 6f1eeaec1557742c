// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Line.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A straight line between two points, in the view's coordinates.</summary>
    public class Line : Shape
    {
        public static readonly BindableProperty X1Property = BindableProperty.Create(nameof(X1), typeof(double), typeof(Line), 0d);
        public static readonly BindableProperty Y1Property = BindableProperty.Create(nameof(Y1), typeof(double), typeof(Line), 0d);
        public static readonly BindableProperty X2Property = BindableProperty.Create(nameof(X2), typeof(double), typeof(Line), 0d);
        public static readonly BindableProperty Y2Property = BindableProperty.Create(nameof(Y2), typeof(double), typeof(Line), 0d);

        /// <summary>Gets or sets the x of the start.</summary>
        public double X1 { get => (double)this.GetValue(X1Property); set => this.SetValue(X1Property, value); }

        /// <summary>Gets or sets the y of the start.</summary>
        public double Y1 { get => (double)this.GetValue(Y1Property); set => this.SetValue(Y1Property, value); }

        /// <summary>Gets or sets the x of the end.</summary>
        public double X2 { get => (double)this.GetValue(X2Property); set => this.SetValue(X2Property, value); }

        /// <summary>Gets or sets the y of the end.</summary>
        public double Y2 { get => (double)this.GetValue(Y2Property); set => this.SetValue(Y2Property, value); }
    }
}
