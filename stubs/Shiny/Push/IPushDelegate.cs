// Stand-in for Shiny.Push's IPushDelegate: the app's receiver of push events.
namespace Shiny.Push;

public interface IPushDelegate
{
    /// <summary>The user opened a notification.</summary>
    Task OnEntry(PushNotification notification);

    /// <summary>A push message arrived.</summary>
    Task OnReceived(PushNotification notification);

    /// <summary>The device got a new registration token.</summary>
    Task OnNewToken(string token);

    /// <summary>The device's registration was removed.</summary>
    Task OnUnRegistered(string token);
}
