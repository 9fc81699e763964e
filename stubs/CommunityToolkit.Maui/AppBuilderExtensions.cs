// Stand-in for CommunityToolkit.Maui's UseMauiCommunityToolkit: applies the toolkit options (the app uses no toolkit view, so no handlers).
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder, Action<Options>? options = null)
    {
        options?.Invoke(new Options());
        return builder;
    }
}
