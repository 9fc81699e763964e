// Stands in for the phone (host): launches the app as Android does, runs it on one UI thread,
// shows its screen as text and takes the user's input.
using System.Collections.Concurrent;
using System.Net;
using Microsoft.Maui.Devices;
using PhoneStandIn;

namespace PhoneHost;

/// <summary>A command the phone cannot carry out (nothing to tap, no dialog to answer, ...).</summary>
public sealed class CommandException(string message) : Exception(message);

public sealed class Phone : IDisposable
{
    /// <summary>The app counts as settled after this long with nothing run and no request in flight.</summary>
    public TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(300);
    /// <summary>Settling never waits longer than this.</summary>
    public TimeSpan SettleLimit { get; set; } = TimeSpan.FromSeconds(20);

    readonly ConcurrentQueue<Action> inbox = new();
    readonly AutoResetEvent wake = new(false);
    readonly Thread ui;
    readonly HttpClient browser = new(new HttpClientHandler { CookieContainer = new CookieContainer() });
    readonly List<string> output = new(); // lines of the last command (UI thread only)
    readonly ScreenReader reader = new();
    InputView? focused;
    volatile bool stopped;
    long lastActivity = Environment.TickCount64;
    long nextDueMs = -1;
    int openDialogs;
    int openOperations;

    Phone()
    {
        ui = new Thread(Loop) { IsBackground = true, Name = "Phone UI" };
        ui.Start();
    }

    /// <summary>Points the app at the server, launches it as Android does and waits until it has settled.</summary>
    public static Phone Start(string serverUrl, string dataDir)
    {
        HttpWatch.Install();
        Directory.CreateDirectory(dataDir);
        PhoneState.DataDirectory = Path.GetFullPath(dataDir);
        var server = serverUrl.TrimEnd('/');
        var phone = new Phone();
        phone.Invoke(() =>
        {
            VorbestellAPP.App.MTCnterUrl = server + "/CenterService/Zentrale/Rest/Api";
            VorbestellAPP.App.EbonUrl = server + "/Publish/BON/BON_VIEW.aspx";
            var app = new VorbestellAPP.MainApplication();
            VorbestellAPP.Constants.MTCnterUrl = VorbestellAPP.App.MTCnterUrl;
            app.OnCreate();
            var activity = new VorbestellAPP.MainActivity();
            activity.OnCreate(null);
        });
        phone.Settle();
        return phone;
    }

    /// <summary>Executes one command, waits until the app has settled and returns the screen.</summary>
    public string Run(string command)
    {
        command = command.Trim();
        var verb = command.Split(' ', 2)[0].ToLowerInvariant();
        var rest = command.Length > verb.Length ? command[verb.Length..].Trim() : "";
        double seconds = 0;
        if (verb == "wait" && !double.TryParse(rest, System.Globalization.CultureInfo.InvariantCulture, out seconds))
            throw new CommandException("wait SECONDS");
        Invoke(() =>
        {
            output.Clear();
            try
            {
                Execute(verb, rest);
            }
            catch (Exception e) when (e is not CommandException)
            {
                Crash(e);
            }
        });
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
        Settle();
        return Screen();
    }

    /// <summary>The current screen as text.</summary>
    public string Screen() => Invoke(() => reader.Read(output));

    public void Dispose()
    {
        stopped = true;
        wake.Set();
        ui.Join(TimeSpan.FromSeconds(5));
        browser.Dispose();
    }

    // ---- the UI thread ----

    void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(new UiContext(this));
        while (!stopped)
        {
            bool ran = false;
            while (inbox.TryDequeue(out var action))
            {
                action();
                ran = true;
            }
            try
            {
                ran |= PhoneState.Dispatcher.RunPending();
            }
            catch (Exception e)
            {
                Crash(e);
                ran = true;
            }
            ran |= ShowShellContent();
            if (ran)
                Interlocked.Exchange(ref lastActivity, Environment.TickCount64);
            var due = PhoneState.Dispatcher.NextDue;
            Interlocked.Exchange(ref nextDueMs, due is { } d ? (long)d.TotalMilliseconds : -1);
            Volatile.Write(ref openDialogs, PhoneState.Dialogs.Count);
            if (!ran)
                wake.WaitOne(due is { } w && w < TimeSpan.FromMilliseconds(10) ? w : TimeSpan.FromMilliseconds(10));
        }
    }

    /// <summary>As the shell's platform view does when it shows a section: creates the page of its current content.</summary>
    static bool ShowShellContent()
    {
        if (PhoneState.Window?.Page is not Shell { CurrentItem.CurrentItem.CurrentItem: IShellContentController content } || content.Page != null)
            return false;
        content.GetOrCreateContent();
        return true;
    }

    void Crash(Exception e)
    {
        output.Add($"CRASH {e.GetType().FullName}: {e.Message}");
        Console.Error.WriteLine(e);
    }

    /// <summary>Runs work on the UI thread and waits for it; exceptions are rethrown to the caller.
    /// A UI thread that stays blocked is what Android reports as "app not responding".</summary>
    T Invoke<T>(Func<T> work)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        inbox.Enqueue(() =>
        {
            try { done.SetResult(work()); }
            catch (Exception e) { done.SetException(e); }
        });
        wake.Set();
        if (Task.WaitAny(new Task[] { done.Task }, SettleLimit + TimeSpan.FromSeconds(10)) < 0)
            throw new TimeoutException("the app is not responding: its UI thread is blocked");
        return done.Task.GetAwaiter().GetResult();
    }

    void Invoke(Action work) => Invoke(() => { work(); return 0; });

    /// <summary>Waits until nothing has run for QuietPeriod and no request is in flight, or a dialog is open.</summary>
    void Settle()
    {
        var quiet = (long)QuietPeriod.TotalMilliseconds;
        var end = Environment.TickCount64 + (long)SettleLimit.TotalMilliseconds;
        while (Environment.TickCount64 < end)
        {
            Thread.Sleep(20);
            var now = Environment.TickCount64;
            var idle = now - Math.Max(Interlocked.Read(ref lastActivity), HttpWatch.LastChange);
            var due = Interlocked.Read(ref nextDueMs);
            if (idle >= quiet && Volatile.Read(ref openDialogs) > 0)
                return;
            if (idle >= quiet && PhoneState.PendingActivityRequest != null)
                return;
            if (idle >= quiet && HttpWatch.InFlight == 0 && Volatile.Read(ref openOperations) == 0 && (due < 0 || due > quiet))
                return;
        }
    }

    /// <summary>Await continuations of the app come back to the UI thread, as on Android's main looper.</summary>
    sealed class UiContext(Phone phone) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state)
        {
            PhoneState.Dispatcher.Dispatch(() => d(state));
            phone.wake.Set();
        }

        public override void Send(SendOrPostCallback d, object? state)
        {
            if (Thread.CurrentThread == phone.ui)
                d(state);
            else
                phone.Invoke(() => d(state));
        }

        // Async void work of the app (a tap handler waiting for the server) counts as not settled.
        public override void OperationStarted() => Interlocked.Increment(ref phone.openOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref phone.openOperations);

        public override SynchronizationContext CreateCopy() => this;
    }

    // ---- commands (UI thread) ----

    void Execute(string verb, string rest)
    {
        if (verb is "tap" or "type" or "enter" or "scan" or "web" or "refresh" or "back" && PhoneState.Dialogs.Count > 0)
            throw new CommandException("a dialog is open: answer it first");
        switch (verb)
        {
            case "" or "screen" or "quit" or "wait": break;
            case "tap": Tap(Unquote(rest)); break;
            case "type": Type(rest); break;
            case "enter": Enter(); break;
            case "answer": Answer(Unquote(rest)); break;
            case "scan": Scan(rest); break;
            case "push": Watch(Push(rest)); break;
            case "web": Watch(Web(Unquote(rest))); break;
            case "refresh": Refresh(); break;
            case "pick": Pick(Unquote(rest)); break;
            case "back": Back(); break;
            default: throw new CommandException($"unknown command '{verb}'");
        }
    }

    /// <summary>Reports a failure of an asynchronous command once it has finished.</summary>
    void Watch(Task task) => task.ContinueWith(t => output.Add("! " + t.Exception!.GetBaseException().Message),
        CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());

    void Tap(string target)
    {
        var popups = Mopups.Services.MopupService.Instance.PopupStack;
        if (target == "background")
        {
            if (popups.Count == 0)
                throw new CommandException("no popup is open");
            Watch(popups[^1].SendBackgroundClick());
            return;
        }
        var (name, nth) = SplitIndex(target);
        var found = reader.Find(e => e.Name == name || e.Text == name, nth)
            ?? throw new CommandException($"nothing named or showing '{target}' on the screen");
        for (Element? e = found; e != null && e is not Page; e = e.Parent)
        {
            if (e is VisualElement { IsEnabled: false } and (Button or ImageButton or Switch or CheckBox))
                throw new CommandException($"'{target}' is disabled");
            switch (e)
            {
                case InputView input:
                    Focus(input);
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
                case Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendPressed();
                    imageButton.SendReleased();
                    imageButton.SendClicked();
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        SendTapped.Invoke(tap, new object?[] { view, null });
                    return;
            }
        }
        throw new CommandException($"'{target}' cannot be tapped");
    }

    // TapGestureRecognizer.SendTapped is internal: the platform's gesture layer calls it.
    static readonly System.Reflection.MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped",
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!;

    /// <summary>type X TEXT: focuses the entry X (name or placeholder) and types TEXT into it key by key.</summary>
    void Type(string rest)
    {
        var (target, text) = FirstWord(rest);
        var (name, nth) = SplitIndex(target);
        var input = (InputView)(reader.Find(e => e.Element is InputView input && (e.Name == name || input.Placeholder == name), nth)
            ?? throw new CommandException($"no entry '{target}' on the screen"));
        if (!input.IsEnabled || input.IsReadOnly)
            throw new CommandException($"'{target}' cannot be edited");
        Focus(input);
        if (!string.IsNullOrEmpty(input.Text))
            input.Text = "";
        input.CursorPosition = 0;
        foreach (var c in Unquote(text))
        {
            input.Text += c;
            input.CursorPosition = input.Text.Length;
        }
    }

    /// <summary>enter: the keyboard's Enter key on the focused entry raises its Completed.</summary>
    void Enter()
    {
        if (focused is not Entry entry)
            throw new CommandException("no entry has the keyboard's focus");
        entry.SendCompleted();
    }

    /// <summary>The entry gets the keyboard's focus; the one that had it loses it.</summary>
    void Focus(InputView input)
    {
        if (focused == input)
            return;
        if (focused != null)
            ((IView)focused).IsFocused = false;
        focused = input;
        ((IView)input).IsFocused = true;
    }

    void Answer(string button)
    {
        if (PhoneState.Dialogs.Count == 0)
            throw new CommandException("no dialog is open");
        var dialog = PhoneState.Dialogs[^1];
        if (dialog.Kind != "prompt" && !dialog.Buttons.Contains(button))
            throw new CommandException($"the dialog has no button '{button}'");
        PhoneState.Answer(button);
    }

    void Pick(string file)
    {
        if (PhoneState.PendingActivityRequest == null)
            throw new CommandException("no picker is open");
        PhoneState.CompleteActivityRequest(file.Length == 0 ? null : Path.GetFullPath(file));
    }

    void Scan(string text)
    {
        var camera = (ZXing.Net.Maui.Controls.CameraBarcodeReaderView)(reader.Find(e => e.Element is ZXing.Net.Maui.Controls.CameraBarcodeReaderView, 1)
            ?? throw new CommandException("no camera view on the screen"));
        camera.SeeBarcode(Unquote(text));
    }

    async Task Push(string rest)
    {
        var data = new Dictionary<string, string>();
        foreach (var pair in Words(rest))
        {
            var i = pair.IndexOf('=');
            if (i < 0)
                throw new CommandException($"push: '{pair}' is not key=value");
            data[pair[..i]] = pair[(i + 1)..];
        }
        var push = (Shiny.Push.PushManager)Shiny.Hosting.Host.Current.Services.GetService(typeof(Shiny.Push.IPushManager))!;
        await push.ReceiveAsync(data);
    }

    /// <summary>web URL: the visible WebView loads URL (Navigating, fetch, Navigated); no URL loads its current source.</summary>
    /// <remarks>The WebView's Source stays as the app set it, as on the phone when the user follows a link
    /// (setting it here would also cut the app's binding to it).</remarks>
    async Task Web(string url)
    {
        var webView = (WebView)(reader.Find(e => e.Element is WebView, 1)
            ?? throw new CommandException("no web view on the screen"));
        if (url.Length == 0)
            url = (webView.Source as UrlWebViewSource)?.Url ?? "";
        else if (!url.Contains("://") && Uri.TryCreate((webView.Source as UrlWebViewSource)?.Url, UriKind.Absolute, out var page))
            url = new Uri(page, url).ToString();
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Scheme.StartsWith("http"))
            throw new CommandException($"'{url}' is no web address");
        var part = WebViewPart.Of(webView);
        var source = new UrlWebViewSource { Url = url };
        var controller = (IWebViewController)webView;
        var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
        controller.SendNavigating(navigating);
        if (navigating.Cancel)
        {
            output.Add($"WEB {url} cancelled");
            return;
        }
        var result = WebNavigationResult.Success;
        try
        {
            using var response = await browser.GetAsync(uri);
            var html = await response.Content.ReadAsStringAsync();
            var final = response.RequestMessage?.RequestUri ?? uri;
            output.Add($"WEB {final} {(int)response.StatusCode}");
            output.AddRange(HtmlText.Lines(html, final));
            if (!response.IsSuccessStatusCode)
                result = WebNavigationResult.Failure;
            part.Location = final.ToString();
        }
        catch (HttpRequestException e)
        {
            output.Add($"WEB {url} failed: {e.Message}");
            result = WebNavigationResult.Failure;
        }
        controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
    }

    void Refresh()
    {
        var refreshView = (RefreshView)(reader.Find(e => e.Element is RefreshView, 1)
            ?? throw new CommandException("no pull-to-refresh on the screen"));
        if (!refreshView.IsEnabled)
            throw new CommandException("pull-to-refresh is disabled");
        refreshView.IsRefreshing = true;
    }

    void Back()
    {
        var mopups = Mopups.Services.MopupService.Instance;
        if (mopups.PopupStack.Count > 0)
        {
            Watch(mopups.PopAsync());
            return;
        }
        var window = PhoneState.Window ?? throw new CommandException("no window");
        if (!((IWindow)window).BackButtonClicked())
            output.Add("BACK not handled: the app would close");
    }

    // ---- command text ----

    /// <summary>"Name#2" means the second match on the screen.</summary>
    static (string name, int nth) SplitIndex(string target)
    {
        var i = target.LastIndexOf('#');
        if (i > 0 && int.TryParse(target[(i + 1)..], out var n) && n > 0)
            return (target[..i], n);
        return (target, 1);
    }

    static (string first, string rest) FirstWord(string text)
    {
        text = text.Trim();
        if (text.StartsWith('"'))
        {
            var end = text.IndexOf('"', 1);
            if (end > 0)
                return (text[1..end], text[(end + 1)..].Trim());
        }
        var space = text.IndexOf(' ');
        return space < 0 ? (text, "") : (text[..space], text[(space + 1)..].Trim());
    }

    static string Unquote(string text) =>
        text.Length >= 2 && text[0] == '"' && text[^1] == '"' ? text[1..^1] : text;

    /// <summary>Splits on spaces outside quotes ("..." or '...', the other kind is kept inside) and drops the quotes.</summary>
    static List<string> Words(string text)
    {
        var words = new List<string>();
        var word = new System.Text.StringBuilder();
        char quote = '\0';
        bool any = false;
        foreach (var c in text)
        {
            if (quote == '\0' && (c == '"' || c == '\'')) { quote = c; any = true; }
            else if (c == quote) quote = '\0';
            else if (c == ' ' && quote == '\0')
            {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }
}
