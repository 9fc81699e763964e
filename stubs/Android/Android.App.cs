// Stand-in for Android.App, Android.OS and Android.Manifest of .NET for Android: the application, activities and
// the attributes that declare them.
using Android.Content;
using Android.Content.PM;

namespace Android.App
{
    public class Application : Context
    {
        static Application? current;

        public Application()
        {
            current = this;
        }

        // The application context of this process.
        public static Context Context => current ?? throw new InvalidOperationException("No application was created.");

        public virtual void OnCreate()
        {
        }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Activity : Context
    {
        protected internal virtual void OnCreate(OS.Bundle? savedInstanceState)
        {
        }

        // The phone starts the activity the intent names; the host completes it with PhoneState.CompleteActivityRequest.
        public void StartActivityForResult(Intent intent, int requestCode)
            => PhoneStandIn.PhoneState.PendingActivityRequest = new PhoneStandIn.ActivityRequest(this, requestCode, intent);

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent? data)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute(string[] actions) : Attribute
    {
        public string[] Actions { get; } = actions;
        public string[]? Categories { get; set; }
        public string? DataScheme { get; set; }
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        // The phone's user has granted the app the permissions its manifest asks for.
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission)
            => Android.Content.PM.Permission.Granted;
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    // What the Android build generates for the app's resources; the app has none of its own on this phone.
    public class ResourceConstant
    {
    }
}
