// Stand-in for .NET MAUI's Microsoft.Maui.Easing: transfer functions of animations.
namespace Microsoft.Maui
{
    /// <summary>An easing function.</summary>
    public class Easing
    {
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1, 3) + 1);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? 4 * x * x * x : Math.Pow((2 * x) - 2, 3) / 2 + 1);
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));
        public static readonly Easing SinInOut = new Easing(x => -(Math.Cos(Math.PI * x) - 1) / 2);

        private readonly Func<double, double> function;

        public Easing(Func<double, double> easingFunc)
        {
            // Unlike MAUI, which throws ArgumentNullException here, a null function is kept and
            // fails only when Ease runs.
            this.function = easingFunc;
        }

        /// <summary>Maps a time fraction to a progress fraction.</summary>
        public double Ease(double v)
        {
            return this.function(v);
        }
    }
}
