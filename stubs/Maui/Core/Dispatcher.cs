// Stand-in for .NET MAUI's Microsoft.Maui.Dispatching: a dispatcher queue that the host runs. Time on it is
// virtual: delayed work and timers run when the host's run reaches their due time. A host whose control works on other
// threads makes its dispatcher the UI thread's (BecomeMain): work from other threads then queues to it, threads of the
// pool without a dispatcher use it, and awaits on the UI thread come back through it, as on a platform's UI thread.
namespace Microsoft.Maui.Dispatching
{
    /// <summary>Queues work for the UI thread.</summary>
    public interface IDispatcher
    {
        bool IsDispatchRequired { get; }

        bool Dispatch(Action action);

        bool DispatchDelayed(TimeSpan delay, Action action);

        IDispatcherTimer CreateTimer();
    }

    /// <summary>A repeating timer on a dispatcher.</summary>
    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }

        bool IsRepeating { get; set; }

        bool IsRunning { get; }

        event EventHandler Tick;

        void Start();

        void Stop();
    }

    /// <summary>The dispatcher of one thread; the host runs it.</summary>
    public sealed class Dispatcher : IDispatcher
    {
        [ThreadStatic]
        private static Dispatcher? current;

        private static Dispatcher? main;

        private readonly List<(TimeSpan Due, long Order, Action Action)> queue = new List<(TimeSpan, long, Action)>();
        private readonly int ownerThreadId = Environment.CurrentManagedThreadId;
        private long order;
        private bool isMain;

        /// <summary>Gets the virtual time of the dispatcher.</summary>
        public TimeSpan Now { get; private set; }

        /// <inheritdoc/>
        public bool IsDispatchRequired => this.isMain && Environment.CurrentManagedThreadId != this.ownerThreadId;

        /// <summary>Gets the dispatcher of the calling thread; a thread of the pool gets the UI thread's while a host made one.</summary>
        public static IDispatcher? GetForCurrentThread()
        {
            Dispatcher? ui = main;
            return ui != null && Thread.CurrentThread.IsThreadPoolThread && Environment.CurrentManagedThreadId != ui.ownerThreadId ? ui : current ??= new Dispatcher();
        }

        /// <summary>Runs the dispatcher until the condition holds or the real time is up, while other threads work; returns whether it held.</summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.Elapsed < timeout)
            {
                this.Run();
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(10);
            }

            return false;
        }

        /// <summary>Makes this (the calling thread's) dispatcher the UI thread's until the returned scope is disposed.</summary>
        public IDisposable BecomeMain()
        {
            SynchronizationContext? previous = SynchronizationContext.Current;
            main = this;
            this.isMain = true;
            SynchronizationContext.SetSynchronizationContext(new DispatcherContext(this));
            return new MainScope(this, previous);
        }

        /// <inheritdoc/>
        public bool Dispatch(Action action)
        {
            return this.DispatchDelayed(TimeSpan.Zero, action);
        }

        /// <inheritdoc/>
        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            lock (this.queue)
            {
                this.queue.Add((this.Now + delay, this.order++, action));
            }

            return true;
        }

        /// <inheritdoc/>
        public IDispatcherTimer CreateTimer()
        {
            return new DispatcherTimer(this);
        }

        /// <summary>Runs the queued work, moving virtual time on, until nothing is left or the time limit is reached.</summary>
        /// <returns>The number of work items that ran.</returns>
        public int Run(TimeSpan? limit = null)
        {
            TimeSpan end = this.Now + (limit ?? TimeSpan.FromMinutes(10));
            int count = 0;
            while (true)
            {
                (TimeSpan Due, long Order, Action Action) next;
                lock (this.queue)
                {
                    if (this.queue.Count == 0)
                    {
                        break;
                    }

                    next = this.queue.MinBy(item => (item.Due, item.Order));
                    if (next.Due > end)
                    {
                        break;
                    }

                    this.queue.Remove(next);
                }

                if (next.Due > this.Now)
                {
                    this.Now = next.Due;
                }

                next.Action();
                count++;
            }

            if (limit != null && this.Now < end)
            {
                this.Now = end;
            }

            return count;
        }

        /// <summary>Posts the continuations of awaits on the UI thread to the dispatcher.</summary>
        private sealed class DispatcherContext : SynchronizationContext
        {
            private readonly Dispatcher dispatcher;

            public DispatcherContext(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback d, object? state) => this.dispatcher.Dispatch(() => d(state));

            public override void Send(SendOrPostCallback d, object? state) => d(state);

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Ends the UI thread's role of a dispatcher.</summary>
        private sealed class MainScope : IDisposable
        {
            private readonly Dispatcher dispatcher;
            private readonly SynchronizationContext? previous;

            public MainScope(Dispatcher dispatcher, SynchronizationContext? previous)
            {
                this.dispatcher = dispatcher;
                this.previous = previous;
            }

            public void Dispose()
            {
                this.dispatcher.isMain = false;
                if (main == this.dispatcher)
                {
                    main = null;
                }

                SynchronizationContext.SetSynchronizationContext(this.previous);
            }
        }

        private sealed class DispatcherTimer : IDispatcherTimer
        {
            private readonly Dispatcher dispatcher;
            private int generation;

            public DispatcherTimer(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public event EventHandler? Tick;

            public TimeSpan Interval { get; set; } = TimeSpan.FromMilliseconds(16);

            public bool IsRepeating { get; set; } = true;

            public bool IsRunning { get; private set; }

            public void Start()
            {
                this.IsRunning = true;
                this.Schedule(++this.generation);
            }

            public void Stop()
            {
                this.IsRunning = false;
                this.generation++;
            }

            private void Schedule(int run)
            {
                this.dispatcher.DispatchDelayed(this.Interval, () =>
                {
                    if (!this.IsRunning || run != this.generation)
                    {
                        return;
                    }

                    this.Tick?.Invoke(this, EventArgs.Empty);
                    if (this.IsRepeating && this.IsRunning && run == this.generation)
                    {
                        this.Schedule(run);
                    }
                    else if (!this.IsRepeating)
                    {
                        this.IsRunning = false;
                    }
                });
            }
        }
    }
}
