// Stand-in for ZXing.Net.Maui's UseBarcodeReader (on a phone it registers the camera and generator renderers).
namespace ZXing.Net.Maui.Controls;

public static class AppHostBuilderExtensions
{
    /// <summary>Nothing to register here: the views need no native renderer on the phone host.</summary>
    public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
}
