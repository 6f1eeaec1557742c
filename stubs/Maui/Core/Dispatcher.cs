// Stand-in for .NET MAUI's Microsoft.Maui.Dispatching: a dispatcher queue that the host runs. Time on it is
// virtual: delayed work and timers run when the host's run reaches their due time. While it runs it is the thread's
// synchronization context, as the UI thread's is: an await in work it runs comes back to the queue, and the run waits
// for the async void methods begun in it to end. A host whose control works on other threads makes its dispatcher the
// UI thread's (BecomeMain) and runs it until its own condition holds (RunUntil): work from other threads then queues to
// it, threads of the pool use it, and awaits on the UI thread come back through it, as on a platform's UI thread.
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
        private readonly AutoResetEvent posted = new AutoResetEvent(false);
        private readonly DispatcherSynchronizationContext context;
        private readonly int ownerThreadId = Environment.CurrentManagedThreadId;
        private long order;
        private int operations;
        private bool isMain;

        private Dispatcher()
        {
            this.context = new DispatcherSynchronizationContext(this);
        }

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
            SynchronizationContext.SetSynchronizationContext(this.context);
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

            this.posted.Set();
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
            SynchronizationContext? previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(this.context);
            try
            {
                while (true)
                {
                    (TimeSpan Due, long Order, Action Action) next;
                    lock (this.queue)
                    {
                        next = this.queue.Count > 0 ? this.queue.MinBy(item => (item.Due, item.Order)) : default;
                        if (next.Action != null && next.Due <= end)
                        {
                            this.queue.Remove(next);
                        }
                    }

                    if (next.Action == null || next.Due > end)
                    {
                        // Work awaited in an async void method comes back from another thread; wait for it a while (the UI
                        // thread's dispatcher is run until the host's condition instead).
                        if (!this.isMain && Volatile.Read(ref this.operations) > 0 && this.posted.WaitOne(TimeSpan.FromSeconds(10)))
                        {
                            continue;
                        }

                        break;
                    }

                    if (next.Due > this.Now)
                    {
                        this.Now = next.Due;
                    }

                    next.Action();
                    count++;
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            if (limit != null && this.Now < end)
            {
                this.Now = end;
            }

            return count;
        }

        /// <summary>The synchronization context of the dispatcher's thread while it runs.</summary>
        private sealed class DispatcherSynchronizationContext : SynchronizationContext
        {
            private readonly Dispatcher dispatcher;

            public DispatcherSynchronizationContext(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback d, object? state)
            {
                this.dispatcher.Dispatch(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object? state) => d(state);

            public override void OperationStarted()
            {
                Interlocked.Increment(ref this.dispatcher.operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref this.dispatcher.operations);
                this.dispatcher.posted.Set();
            }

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
