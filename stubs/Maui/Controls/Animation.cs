// Stand-in for .NET MAUI's animations (AnimationExtensions, ViewExtensions): each animation steps on the
// dispatcher's timer and ends at its end value.
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls
{
    /// <summary>An object that can be animated.</summary>
    public interface IAnimatable
    {
        void BatchBegin();

        void BatchCommit();
    }

    /// <summary>Runs named animations on an <see cref="IAnimatable"/>.</summary>
    public static class AnimationExtensions
    {
        private static readonly Dictionary<(IAnimatable, string), IDispatcherTimer> Running = new Dictionary<(IAnimatable, string), IDispatcherTimer>();

        /// <summary>Animates a value from 0 to 1 and beyond through a callback.</summary>
        public static void Animate(this IAnimatable self, string name, Action<double> callback, uint rate = 16, uint length = 250, Easing? easing = null, Action<double, bool>? finished = null, Func<bool>? repeat = null)
        {
            Animate(self, name, x => x, callback, rate, length, easing, finished, repeat);
        }

        /// <summary>Animates a value from a start to an end value through a callback.</summary>
        public static void Animate(this IAnimatable self, string name, Action<double> callback, double start, double end, uint rate = 16, uint length = 250, Easing? easing = null, Action<double, bool>? finished = null, Func<bool>? repeat = null)
        {
            Animate(self, name, x => start + ((end - start) * x), callback, rate, length, easing, finished, repeat);
        }

        /// <summary>Animates a transformed value through a callback.</summary>
        public static void Animate<T>(this IAnimatable self, string name, Func<double, T> transform, Action<T> callback, uint rate = 16, uint length = 250, Easing? easing = null, Action<T, bool>? finished = null, Func<bool>? repeat = null)
        {
            self.AbortAnimation(name);
            easing ??= Easing.Linear;
            IDispatcher dispatcher = (self as BindableObject)?.Dispatcher ?? Dispatcher.GetForCurrentThread()!;
            if (length == 0)
            {
                T end = transform(1);
                callback(end);
                finished?.Invoke(end, false);
                return;
            }

            IDispatcherTimer timer = dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromMilliseconds(Math.Max(1, rate));
            double elapsed = 0;
            Running[(self, name)] = timer;
            timer.Tick += (s, e) =>
            {
                elapsed += timer.Interval.TotalMilliseconds;
                double fraction = Math.Min(1, elapsed / length);
                T value = transform(easing.Ease(fraction));
                callback(value);
                if (fraction >= 1)
                {
                    timer.Stop();
                    Running.Remove((self, name));
                    finished?.Invoke(value, false);
                    if (repeat != null && repeat())
                    {
                        self.Animate(name, transform, callback, rate, length, easing, finished, repeat);
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Stops a named animation.</summary>
        public static bool AbortAnimation(this IAnimatable self, string handle)
        {
            if (Running.Remove((self, handle), out IDispatcherTimer? timer))
            {
                timer.Stop();
                return true;
            }

            return false;
        }

        /// <summary>Gets a value indicating whether a named animation runs.</summary>
        public static bool AnimationIsRunning(this IAnimatable self, string handle)
        {
            return Running.ContainsKey((self, handle));
        }
    }
}
