/*
 * Android application class that builds the MAUI app from MauiProgram.
 */
using Android.App;

namespace VorbestellAPP
{
    [Application]
    public class MainApplication : MauiApplication
    {
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
