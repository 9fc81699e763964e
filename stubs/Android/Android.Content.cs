// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Net of .NET for Android.
using Microsoft.Maui.ApplicationModel;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string WindowService = "window";

        public Res.Resources Resources { get; } = new();

        public PM.PackageManager PackageManager { get; } = new();

        public ContentResolver ContentResolver { get; } = new();

        /// <summary>
        /// Only the window service is answered in this stub; any other name gives null, whereas
        /// Android returns the matching system service for names such as connectivity or vibrator.
        /// </summary>
        public Java.Lang.Object? GetSystemService(string name)
            => name == WindowService ? new Views.WindowManager() : null;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public string? Action { get; private set; }
        public string? Type { get; private set; }
        // A chooser carries the intent it offers and its title (Android's EXTRA_INTENT and EXTRA_TITLE).
        public Intent? Target { get; private set; }
        public string? Title { get; private set; }
        public Net.Uri? Data { get; set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
            => new() { Action = ActionChooser, Target = target, Title = title };
    }

    public class ContentResolver : Java.Lang.Object
    {
        // Content on this phone is a file, named by a file:// uri.
        public Stream? OpenInputStream(Net.Uri uri) => File.OpenRead(new System.Uri(uri.ToString()).LocalPath);
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        // The metrics of the phone's display, in pixels.
        public Util.DisplayMetrics DisplayMetrics
        {
            get
            {
                var metrics = new Util.DisplayMetrics();
                Views.Display.Fill(metrics);
                return metrics;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchAll = 0x20000,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string? PackageName { get; init; }
        public string? VersionName { get; init; }
    }

    public class PackageManager : Java.Lang.Object
    {
        // The one package installed for the app is the app itself.
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // The flags argument is ignored here; on Android it selects which extra package
            // details are filled in, while this stub sets only the name and version.
            if (packageName != AppInfo.Current.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AppInfo.Current.VersionString };
        }

        public class NameNotFoundException(string name) : Exception(name);
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new(uriString);

        public override string ToString() => text;
    }
}
