// Stand-in for the phone itself (not Android API): the state the phone host reads and drives — the UI thread's
// dispatcher, the platform's printed output, open dialogs, a pending activity request and the app's window.
using Microsoft.Maui.Dispatching;

namespace PhoneStandIn;

public static class PhoneState
{
    static readonly object gate = new();
    static readonly List<string> output = new();
    static readonly List<Dialog> dialogs = new();

    public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "phone-data");

    public static PhoneDispatcher Dispatcher { get; } = new();

    public static void Print(string line)
    {
        lock (gate) output.Add(line);
    }

    public static List<string> TakeOutput()
    {
        lock (gate)
        {
            var lines = output.ToList();
            output.Clear();
            return lines;
        }
    }

    public static IReadOnlyList<Dialog> Dialogs
    {
        get { lock (gate) return dialogs.ToList(); }
    }

    internal static void AddDialog(Dialog dialog)
    {
        lock (gate) dialogs.Add(dialog);
    }

    // The user taps a button (or enters a prompt's text); the app hears of it on the UI thread, as on the phone.
    public static void Answer(string buttonOrText)
    {
        Dialog dialog;
        lock (gate)
        {
            if (dialogs.Count == 0)
                throw new InvalidOperationException("No dialog is open.");
            dialog = dialogs[^1];
            dialogs.RemoveAt(dialogs.Count - 1);
        }
        Dispatcher.Dispatch(() => dialog.Result.SetResult(buttonOrText));
    }

    public static ActivityRequest? PendingActivityRequest { get; internal set; }

    // The started activity (the picker) returns: with a file it is Ok and the intent's Data is the file's uri.
    public static void CompleteActivityRequest(string? filePath)
    {
        var request = PendingActivityRequest ?? throw new InvalidOperationException("No activity was started for a result.");
        PendingActivityRequest = null;
        var data = new Android.Content.Intent();
        if (filePath != null)
            data.Data = Android.Net.Uri.Parse(new Uri(Path.GetFullPath(filePath)).AbsoluteUri);
        var result = filePath != null ? Android.App.Result.Ok : Android.App.Result.Canceled;
        Dispatcher.Dispatch(() => request.Activity.OnActivityResult(request.RequestCode, result, data));
    }

    public static Microsoft.Maui.Controls.Window? Window { get; internal set; }

    // A new app process starts: nothing of the previous one is left on the phone's screen.
    internal static void Reset()
    {
        lock (gate)
        {
            output.Clear();
            dialogs.Clear();
        }
        PendingActivityRequest = null;
        Window = null;
        Dispatcher.Clear();
    }
}

public sealed record Dialog(string Kind, string? Title, string? Message, string[] Buttons, TaskCompletionSource<string?> Result);

public sealed record ActivityRequest(Android.App.Activity Activity, int RequestCode, Android.Content.Intent Intent);

// The UI thread's looper: work and timer ticks wait in one queue until the host runs them on its thread.
public sealed class PhoneDispatcher : IDispatcher
{
    sealed record Item(long Due, long Seq, Action Action);

    readonly object gate = new();
    readonly List<Item> queue = new();
    readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    UiSynchronizationContext context;
    long seq;
    Thread uiThread = Thread.CurrentThread;

    public PhoneDispatcher()
    {
        context = new UiSynchronizationContext(this);
    }

    public bool IsDispatchRequired => Thread.CurrentThread != uiThread;

    public bool Dispatch(Action action) => DispatchDelayed(TimeSpan.Zero, action);

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        lock (gate)
            queue.Add(new Item(clock.ElapsedTicks + (long)(delay.TotalSeconds * System.Diagnostics.Stopwatch.Frequency), seq++, action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new PhoneTimer(this);

    public bool RunPending()
    {
        bool ran = false;
        while (TakeDue() is { } item)
        {
            RunOnUiThread(item.Action);
            ran = true;
        }
        return ran;
    }

    // Async void work begun on the UI thread (a tap's handler awaiting the server, a shown alert) that has not ended.
    public int OpenOperations => context.Open;

    public TimeSpan? NextDue
    {
        get
        {
            lock (gate)
            {
                if (queue.Count == 0)
                    return null;
                long ticks = Math.Max(0, queue.Min(i => i.Due) - clock.ElapsedTicks);
                return TimeSpan.FromSeconds((double)ticks / System.Diagnostics.Stopwatch.Frequency);
            }
        }
    }

    // Runs on the calling thread as the UI thread: awaits inside continue through this dispatcher, as on the phone.
    internal void RunOnUiThread(Action action)
    {
        uiThread = Thread.CurrentThread;
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(context);
        try
        {
            action();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }

    internal void Clear()
    {
        lock (gate) queue.Clear();
        context = new UiSynchronizationContext(this);
    }

    Item? TakeDue()
    {
        lock (gate)
        {
            long now = clock.ElapsedTicks;
            Item? next = null;
            foreach (var item in queue)
                if (item.Due <= now && (next == null || item.Due < next.Due || (item.Due == next.Due && item.Seq < next.Seq)))
                    next = item;
            if (next != null)
                queue.Remove(next);
            return next;
        }
    }

    sealed class UiSynchronizationContext(PhoneDispatcher dispatcher) : SynchronizationContext
    {
        int open;

        public int Open => open;

        public override void Post(SendOrPostCallback d, object? state) => dispatcher.Dispatch(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref open);

        public override void OperationCompleted() => Interlocked.Decrement(ref open);
    }

    sealed class PhoneTimer(PhoneDispatcher dispatcher) : IDispatcherTimer
    {
        int generation;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            Schedule(++generation);
        }

        public void Stop()
        {
            IsRunning = false;
            generation++;
        }

        void Schedule(int run)
        {
            dispatcher.DispatchDelayed(Interval, () =>
            {
                if (run != generation)
                    return;
                if (!IsRepeating)
                    IsRunning = false;
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsRunning && run == generation)
                    Schedule(run);
            });
        }
    }
}
