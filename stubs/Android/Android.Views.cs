// Stand-in for Android.Views and Android.Util of .NET for Android: the window manager and the display's metrics.
using Microsoft.Maui.Devices;

namespace Android.Views
{
    public interface IWindowManager
    {
        Display? DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display? DefaultDisplay { get; } = new();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Util.DisplayMetrics outMetrics) => Fill(outMetrics);

        // The phone's one display, as MAUI's DeviceDisplay reports it.
        internal static void Fill(Util.DisplayMetrics metrics)
        {
            var info = DeviceDisplay.Current.MainDisplayInfo;
            metrics.WidthPixels = (int)info.Width;
            metrics.HeightPixels = (int)info.Height;
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}
