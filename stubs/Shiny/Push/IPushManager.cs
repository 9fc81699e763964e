// Stand-in for Shiny.Push's IPushManager and PushAccessState: permission and registration token for push messages.
namespace Shiny.Push;

public interface IPushManager
{
    Task<PushAccessState> RequestAccess();
}

public sealed record PushAccessState(AccessState Status, string? RegistrationToken);
