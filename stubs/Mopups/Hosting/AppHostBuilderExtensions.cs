// Stand-in for Mopups' hosting extension (on Android it hooks the back button and the popup renderer).
namespace Mopups.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>Nothing to hook here: the phone host has no native views, and it pops the top popup itself on "back".</summary>
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder) => builder;
}
