// Stands in for the phone's network activity (host): counts the HTTP requests in flight.
using System.Diagnostics;

namespace PhoneHost;

/// <summary>
/// Counts only HttpClient requests seen through the HttpHandlerDiagnosticListener's start and stop
/// events, not every network use a phone would show.
/// </summary>
sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>
{
    static int inFlight;
    static long lastChange;
    static readonly IDisposable Subscription = DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

    public static int InFlight => Volatile.Read(ref inFlight);
    /// <summary>Environment.TickCount64 when a request last started or ended.</summary>
    public static long LastChange => Interlocked.Read(ref lastChange);

    public static void Install() => GC.KeepAlive(Subscription);

    public void OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener")
            listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
    }

    public void OnNext(KeyValuePair<string, object?> e)
    {
        if (e.Key.EndsWith(".Start"))
            Interlocked.Increment(ref inFlight);
        else if (e.Key.EndsWith(".Stop"))
            Interlocked.Decrement(ref inFlight);
        else
            return;
        Interlocked.Exchange(ref lastChange, Environment.TickCount64);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }
}
