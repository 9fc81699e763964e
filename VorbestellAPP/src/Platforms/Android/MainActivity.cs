/*
 * Android launcher activity: it publishes itself as Instance, initializes two platform services
 * with itself, and completes the pending photo pick when the picker returns.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using VorbestellAPP.Android;

namespace VorbestellAPP
{
    /// <summary>
    /// The listed configuration changes are handled without recreating the activity, so Instance
    /// and a pending pick survive rotation and resizing.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        public static MainActivity? Instance { get; private set; }

        // Request code of the photo picker (PhotoPickerService).
        public static readonly int PickImageId = 1000;

        /// <summary>
        /// A completed source cannot be completed again, so a fresh one must be set before each
        /// pick.
        /// </summary>
        public TaskCompletionSource<Stream?> PickImageTaskCompletionSource { get; set; } = new();

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            Instance = this;
            ImeiService.Init(this);
            HasCameraRightsService.Init(this);
            base.OnCreate(savedInstanceState);
        }

        // The picked image's stream, or null when the user picked none.
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results for other request codes pass through untouched.
            if (requestCode == PickImageId)
            {
                if (resultCode == Result.Ok && data?.Data != null)
                    PickImageTaskCompletionSource.SetResult(ContentResolver.OpenInputStream(data.Data));
                else
                    PickImageTaskCompletionSource.SetResult(null);
            }
        }
    }
}
