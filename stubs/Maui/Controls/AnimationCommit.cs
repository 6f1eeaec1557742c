// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Animation: a value from start to end handed to a callback, run by
// Commit on the dispatcher as AnimationExtensions.Animate does.
namespace Microsoft.Maui.Controls
{
    /// <summary>An animation of one value.</summary>
    public class Animation
    {
        private readonly Action<double> callback;
        private readonly double start;
        private readonly double end;
        private readonly Easing? easing;

        public Animation(Action<double> callback, double start = 0, double end = 1, Easing? easing = null)
        {
            this.callback = callback;
            this.start = start;
            this.end = end;
            this.easing = easing;
        }

        /// <summary>Runs the animation under a name on its owner.</summary>
        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing? easing = null, Action<double, bool>? finished = null, Func<bool>? repeat = null)
        {
            owner.Animate(name, fraction => this.start + ((this.end - this.start) * fraction), this.callback, rate, length, easing ?? this.easing, finished, repeat);
        }
    }
}
