// Stand-in for CommunityToolkit.Maui's Options: whether toolkit converters, behaviors and animations swallow their exceptions.
namespace CommunityToolkit.Maui;

public class Options
{
    internal static bool ShouldSuppressExceptionsInConverters { get; private set; }
    internal static bool ShouldSuppressExceptionsInBehaviors { get; private set; }
    internal static bool ShouldSuppressExceptionsInAnimations { get; private set; }

    public void SetShouldSuppressExceptionsInConverters(bool value) => ShouldSuppressExceptionsInConverters = value;
    public void SetShouldSuppressExceptionsInBehaviors(bool value) => ShouldSuppressExceptionsInBehaviors = value;
    public void SetShouldSuppressExceptionsInAnimations(bool value) => ShouldSuppressExceptionsInAnimations = value;
}
