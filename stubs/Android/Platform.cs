// Stand-in for the Android-only member of MAUI Essentials' Platform class: Platform.AppContext.
namespace Microsoft.Maui.ApplicationModel;

public static class PlatformAndroid
{
    extension(Platform)
    {
        // On Android the application context, the same object as Android.App.Application.Context.
        public static Android.Content.Context AppContext => Android.App.Application.Context;
    }
}
