// Stand-in for the Android implementations of MAUI Essentials: what this phone answers when the app asks
// Preferences, FileSystem, DeviceInfo, DeviceDisplay, Connectivity, AppInfo, Launcher, Browser, Email, Vibration.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using PhoneStandIn;

namespace Microsoft.Maui;

static class PhoneEssentials
{
    // Hands each Essentials entry point its implementation, through the internal setter the platform uses.
    internal static void Install()
    {
        var preferences = new FilePreferences(Path.Combine(PhoneState.DataDirectory, "preferences.json"));
        var appInfo = new PhoneAppInfo();
        Set(typeof(Preferences), "SetDefault", preferences);
        Set(typeof(FileSystem), "SetCurrent", new PhoneFileSystem());
        Set(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new PhoneDeviceDisplay());
        Set(typeof(Connectivity), "SetCurrent", new PhoneConnectivity());
        Set(typeof(AppInfo), "SetCurrent", appInfo);
        // MAUI's own version tracking, kept in these preferences.
        var tracking = Activator.CreateInstance(typeof(VersionTracking).Assembly.GetType("Microsoft.Maui.ApplicationModel.VersionTrackingImplementation")!,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [preferences, appInfo], null)!;
        Set(typeof(VersionTracking), "SetDefault", tracking);
        Set(typeof(Launcher), "SetDefault", new PhoneLauncher());
        Set(typeof(Browser), "SetDefault", new PhoneBrowser());
        Set(typeof(Email), "SetDefault", new PhoneEmail());
        Set(typeof(Vibration), "SetDefault", new PhoneVibration());
        var dispatcher = PhoneState.Dispatcher;
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [() => !dispatcher.IsDispatchRequired, (Action<Action>)(action => dispatcher.Dispatch(action))]);
    }

    static void Set(Type entry, string setter, object implementation)
        => entry.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [implementation]);
}

// The app's preferences, kept as JSON in one file of its data directory.
sealed class FilePreferences(string file) : IPreferences
{
    readonly object gate = new();

    public bool ContainsKey(string key, string? sharedName) => Update(sharedName, values => values.ContainsKey(key), false);

    public void Remove(string key, string? sharedName) => Update(sharedName, values => values.Remove(key), true);

    public void Clear(string? sharedName) => Update(sharedName, values => { values.Clear(); return true; }, true);

    public void Set<T>(string key, T value, string? sharedName)
        => Update(sharedName, values => values[key] = JsonSerializer.SerializeToElement(value), true);

    /// <summary>
    /// This stub stores any type System.Text.Json can serialize, whereas MAUI's Preferences accept
    /// only primitives, strings and dates and throw NotSupportedException for other types.
    /// </summary>
    public T Get<T>(string key, T defaultValue, string? sharedName)
        => Update(sharedName, values => values.TryGetValue(key, out var value) ? value.Deserialize<T>()! : defaultValue, false);

    TResult Update<TResult>(string? sharedName, Func<Dictionary<string, JsonElement>, TResult> change, bool save)
    {
        lock (gate)
        {
            var all = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file))!
                : new Dictionary<string, Dictionary<string, JsonElement>>();
            string name = sharedName ?? "";
            if (!all.TryGetValue(name, out var values))
                all[name] = values = new Dictionary<string, JsonElement>();
            var result = change(values);
            if (save)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file)!);
                File.WriteAllText(file, JsonSerializer.Serialize(all));
            }
            return result;
        }
    }
}

sealed class PhoneFileSystem : IFileSystem
{
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(PhoneState.DataDirectory, "files")).FullName;

    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(PhoneState.DataDirectory, "cache")).FullName;

    // The app package's files are those copied beside the app's assembly.
    public Task<Stream> OpenAppPackageFileAsync(string filename)
        => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename)
        => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

sealed class PhoneDeviceInfo : IDeviceInfo
{
    public string Model => "Pixel 7";
    public string Manufacturer => "Google";
    public string Name => "Pixel 7";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Physical;
}

sealed class PhoneDeviceDisplay : IDeviceDisplay
{
    /// <summary>
    /// In this stub the setting is only stored, whereas on Android MAUI setting it keeps the screen
    /// from turning off.
    /// </summary>
    public bool KeepScreenOn { get; set; }

    public DisplayInfo MainDisplayInfo { get; } = new(1080, 2400, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

    // The phone is never turned, so the display never changes.
    public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged { add { } remove { } }
}

sealed class PhoneConnectivity : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];

    public NetworkAccess NetworkAccess => NetworkAccess.Internet;

    // The phone stays online, so the connection never changes.
    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
}

sealed class PhoneAppInfo : IAppInfo
{
    public string PackageName => "com.companyname.vorbestellapp";
    public string Name => "VorbestellAPP";
    public string VersionString => "1.0.0";
    public Version Version => new(1, 0, 0);
    public string BuildString => "1";
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

    /// <summary>
    /// This stub prints a line instead of opening the system settings page for the app as Android
    /// does.
    /// </summary>
    public void ShowSettingsUI() => PhoneState.Print("SETTINGS " + PackageName);
}

sealed class PhoneLauncher : ILauncher
{
    /// <summary>
    /// This stub always answers true, whereas Android checks whether an installed app can handle
    /// the uri.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    /// <summary>
    /// This stub prints the uri and reports success without starting any activity.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri)
    {
        PhoneState.Print("OPEN " + uri);
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        PhoneState.Print("OPEN " + request.File?.FullPath);
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}

sealed class PhoneBrowser : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        PhoneState.Print("OPEN " + uri);
        return Task.FromResult(true);
    }
}

sealed class PhoneEmail : IEmail
{
    public bool IsComposeSupported => true;

    public Task ComposeAsync(EmailMessage? message)
    {
        PhoneState.Print($"EMAIL {string.Join(",", message?.To ?? [])}: {message?.Subject}");
        return Task.CompletedTask;
    }
}

sealed class PhoneVibration : IVibration
{
    public bool IsSupported => true;

    public void Vibrate() => PhoneState.Print("VIBRATE");

    /// <summary>
    /// This stub ignores the duration and prints the same line as a plain vibration.
    /// </summary>
    public void Vibrate(TimeSpan duration) => PhoneState.Print("VIBRATE");

    public void Cancel()
    {
    }
}
