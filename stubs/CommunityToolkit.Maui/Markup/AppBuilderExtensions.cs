// Stand-in for CommunityToolkit.Maui.Markup's UseMauiCommunityToolkitMarkup (the markup helpers need no registration).
namespace CommunityToolkit.Maui.Markup;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkitMarkup(this MauiAppBuilder builder) => builder;
}
